/*
 * Picks which symbol the player must click next, separately for each ring. Awake gathers the
 * symbols by tag, and Start hides the middle and bigger rings and begins picking from the smaller
 * ring. MessageShow calls StartMiddle and StartBigger to add the other rings as the level
 * advances. Each picker runs through InvokeRepeating 0.1 s after it starts and every 3 s after
 * that, until GameManager.FinishLevel cancels them.
 */
using UnityEngine;

public class SortSymbols : MonoBehaviour
{
    public GameObject circleBigger;
    public GameObject circleMiddle;
    public GameObject circleSmaller;

    public GameObject[] symbolsBigger;
    public GameObject[] symbolsMiddle;
    public GameObject[] symbolsSmaller;

    /// <summary>
    /// Shared with MessageShow, which shows the grade only while this is set. It holds the last
    /// symbol picked from any ring.
    /// </summary>
    public static Symbol activeSymbol;

    void Awake()
    {
        symbolsBigger = GameObject.FindGameObjectsWithTag("SymbolsBigger");
        symbolsMiddle = GameObject.FindGameObjectsWithTag("SymbolsMiddle");
        symbolsSmaller = GameObject.FindGameObjectsWithTag("SymbolsSmaller");
    }

    void Start()
    {
        circleBigger.SetActive(false);
        circleMiddle.SetActive(false);

        // A ring with no tagged symbols gets no picker, which also keeps Random.Range from
        // producing an index into an empty array.
        if (symbolsSmaller.Length > 0)
        {
            foreach (GameObject s in symbolsSmaller)
            {
                s.GetComponent<SpriteRenderer>().color = GameManager.color;
            }
            InvokeRepeating("SortSmaller", .1f, 3f);
        }
    }

    public void StartMiddle()
    {
        circleMiddle.SetActive(true);

        if (symbolsMiddle.Length > 0)
        {
            foreach (GameObject s in symbolsMiddle)
            {
                s.GetComponent<SpriteRenderer>().color = GameManager.color;
            }
            InvokeRepeating("SortMiddle", .1f, 3f);
        }
    }

    public void StartBigger()
    {
        circleBigger.SetActive(true);

        if (symbolsBigger.Length > 0)
        {
            foreach (GameObject s in symbolsBigger)
            {
                s.GetComponent<SpriteRenderer>().color = GameManager.color;
            }
            InvokeRepeating("SortBigger", .1f, 3f);
        }
    }

    public void SortBigger()
    {
        int i = Random.Range(0, symbolsBigger.Length);
        GameObject symbol = symbolsBigger[i].gameObject;
        activeSymbol = symbol.GetComponent<Symbol>();

        // A ring's timing circle can live up to 9.5 s while picks come every 3 s, so several
        // symbols can be active at once. The loop redraws until it lands on one that is not
        // active, leaving activeSymbol on that symbol.
        while (symbol.GetComponent<Symbol>().isActiveSymbol == true)
        {
            i = Random.Range(0, symbolsBigger.Length);
            symbol = symbolsBigger[i].gameObject;
            activeSymbol = symbol.GetComponent<Symbol>();
        }

        symbol.GetComponent<Symbol>().Chosen();
    }

    public void SortMiddle()
    {
        int i = Random.Range(0, symbolsMiddle.Length);
        GameObject symbol = symbolsMiddle[i].gameObject;
        activeSymbol = symbol.GetComponent<Symbol>();

        while (symbol.GetComponent<Symbol>().isActiveSymbol == true)
        {
            i = Random.Range(0, symbolsMiddle.Length);
            symbol = symbolsMiddle[i].gameObject;
            activeSymbol = symbol.GetComponent<Symbol>();
        }

        symbol.GetComponent<Symbol>().Chosen();
    }

    public void SortSmaller()
    {
        int i = Random.Range(0, symbolsSmaller.Length);
        GameObject symbol = symbolsSmaller[i].gameObject;
        activeSymbol = symbol.GetComponent<Symbol>();

        while (symbol.GetComponent<Symbol>().isActiveSymbol == true)
        {
            i = Random.Range(0, symbolsSmaller.Length);
            symbol = symbolsSmaller[i].gameObject;
            activeSymbol = symbol.GetComponent<Symbol>();
        }

        symbol.GetComponent<Symbol>().Chosen();
    }
}
