/*
 * Holds the round's shared state in static fields (current grade, life, streaks, timer, end flag
 * and idle symbol color) and turns each grade into life and streak changes. Symbol and CircleTimer
 * set enCurrent and then call UpdatePoints, and BattleManager reads the streaks that UpdatePoints
 * changes. MessageShow reads life and the timer and calls FinishLevel through GM. The remaining
 * public methods load scenes or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public enum status
    {
        stand,
        early, 
        good,
        perfect,
        late,
        miss,
        wrong
    };

    /// <summary>
    /// Grade of the latest click or timeout. UpdatePoints reads it, so it must be set before each
    /// call.
    /// </summary>
    public static status enCurrent;
    public static int lifeValue { get; set; }
    private static GameManager instanceGM;

    private string gameplayScene = "gameplay";

    public static int perfectSeq;
    public static int goodSeq;
    public static bool endGame;
    public GameObject endGamePanel;

    public string nextScene;

    public static Color color;
    private Color colorToFadeTo;
    private float fadeTime = 1f;
    public static float matchTime = 150f;

    public static GameManager GM
    {
        get
        {
            if (!instanceGM)
            {
                // The instance is looked up on first use and then cached, and the getter returns
                // null if the scene has no GameManager.
                instanceGM = FindObjectOfType(typeof(GameManager)) as GameManager;
            }

            return instanceGM;
        }
    }


    void Awake()
    {
        // Static fields keep their values across scene loads, so each scene's Awake resets them
        // before play.
        enCurrent = GameManager.status.stand;
        lifeValue = 100;
        perfectSeq = 0;
        matchTime = 150f;
        endGame = false;
        if (endGamePanel)
        {
            endGamePanel.SetActive(false);
        }

        // Half-transparent black, used to dim symbols that are not active.
        color = new Color(0f, 0f, 0f, 0.5f);
    }

    void Start()
    {
        
    }

    public static void UpdatePoints()
    {
        // stand changes nothing, and early breaks the hit and perfect streaks without a penalty.
        // Each fail result adds to failSequence and costs 5 life (late, wrong) or 10 life (miss).
        switch (enCurrent)
        {
            case GameManager.status.early:
                BattleManager.hitSequence = 0;
                BattleManager.perfectSequence = 0;
                break;
            case GameManager.status.good:
                BattleManager.hitSequence++;
                BattleManager.perfectSequence = 0;
                BattleManager.failSequence = 0;
                lifeValue += 5;
                break;
            case GameManager.status.perfect:
                BattleManager.hitSequence++;
                BattleManager.perfectSequence++;
                BattleManager.failSequence = 0;
                perfectSeq++;
                lifeValue += 10;

                // Example: three perfects in a row add 10, 10, then 10 + 15, for 45 life in total.
                // perfectSeq then returns to 0, while BattleManager.perfectSequence keeps
                // counting.
                if (perfectSeq == 3)
                {
                    CharController.isAttacking = true;
                    lifeValue += 15;
                    perfectSeq = 0;
                }
                break;
            case GameManager.status.late:
                BattleManager.failSequence++;
                BattleManager.hitSequence = 0;
                BattleManager.perfectSequence = 0;
                lifeValue -= 5;
                break;
            case GameManager.status.miss:
                BattleManager.failSequence++;
                BattleManager.hitSequence = 0;
                BattleManager.perfectSequence = 0;
                lifeValue -= 10;
                break;
            case GameManager.status.wrong:
                BattleManager.failSequence++;
                BattleManager.hitSequence = 0;
                BattleManager.perfectSequence = 0;
                lifeValue -= 5;
                break;
        }

        if (enCurrent != GameManager.status.perfect)
        {
            perfectSeq = 0;
        }
    }

    public void FinishLevel()
    {
        endGame = true;
        // Stops the repeating symbol picks, which requires SortSymbols to be on the same
        // GameObject.
        gameObject.GetComponent<SortSymbols>().CancelInvoke();
        if (endGamePanel)
        {
            endGamePanel.SetActive(true);
        }
    }

    public void NextScene(string next)
    {
        SceneManager.LoadScene(next);   
    }

    public void TitleScene()
    {
        SceneManager.LoadScene("Title");
    }

    public void CreditScene()
    {
        SceneManager.LoadScene("Credits");
    }

    public void EndScene()
    {
        SceneManager.LoadScene("End");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void Again()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void RunMatch() {
        SceneManager.LoadScene(gameplayScene);
    }
}
