/*
 * Each frame, copies the shared life, grade and perfect streak into the HUD, advances the level as
 * life reaches the slider's limits and counts the match clock down. Every ending goes through
 * GameManager.GM.FinishLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageShow : MonoBehaviour
{
    public Text status;
    public Slider life;
    public Text perfSeq;
    public Text matchClock;
    private int control = 1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Update di poteri
        if (life)
        {
            life.value = GameManager.lifeValue;
        }

        // Messaggio on screen
        if (SortSymbols.activeSymbol)
        {
            // Current state message
            status.text = GameManager.enCurrent.ToString();           
        }

        // Change level
        if (GameManager.lifeValue <= life.minValue)
        {
            status.text = "GAME OVER";
            GameManager.GM.FinishLevel();
        }
        if (GameManager.lifeValue >= life.maxValue) {
            // control counts how often life has reached the maximum. The first time doubles the
            // maximum and adds the middle ring, the second doubles it again and adds the bigger
            // ring, and the third wins. If the maximum starts at M, the thresholds are M, 2M and
            // 4M.
            control++;
            if (control == 2)
            {
                life.maxValue *= 2;
                gameObject.GetComponent<SortSymbols>().StartMiddle();
            }
            else if (control == 3)
            {
                life.maxValue *= 2;
                gameObject.GetComponent<SortSymbols>().StartBigger();
            }
            else
            {
                status.text = "WIN";
                GameManager.GM.FinishLevel();
            }
        }

        // Sequenza perfetta
        if (perfSeq)
        {
            perfSeq.text = GameManager.perfectSeq.ToString();
        }

        if (matchClock)
        {
            if ((GameManager.matchTime > 0) && (!GameManager.endGame))
            {
                GameManager.matchTime -= Time.deltaTime;
            }
            else
            {
                // This branch runs every frame once time is up or the game has ended.
                GameManager.GM.FinishLevel();
            }
            matchClock.text = GameManager.matchTime.ToString("n2");
        }
    }
}
