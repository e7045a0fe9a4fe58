/*
 * A clickable symbol that owns one timing ring at a time. Chosen spawns the ring as a child. A
 * click either hands grading to that ring or, when no ring is live, scores a wrong click.
 */
using UnityEngine;

public class Symbol : MonoBehaviour
{
    private Vector3 initialScale;
    private CircleTimer circleTimer;
    public CircleTimer cTModel;

    private GameObject circle;

    public bool isActiveSymbol { get; set; }

    public AudioSource miss;
    public AudioSource spawn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActiveSymbol)
        {
            // While the symbol is active, the child CircleTimer sets this color instead, tinting
            // it white in the perfect window.
            GetComponent<SpriteRenderer>().color = GameManager.color;
        }
    }

    void OnMouseDown()
    {
        if (isActiveSymbol)
        {
            GameManager.enCurrent = circleTimer.FinishMovement();
            GameManager.UpdatePoints();

            isActiveSymbol = false;
        }
        else
        {
            miss.Play();
            GameManager.enCurrent = GameManager.status.wrong;
            GameManager.UpdatePoints();
        }
    }

    public void Chosen()
    {
        spawn.Play();
        isActiveSymbol = true;
        circle = Instantiate(cTModel.gameObject, transform.position, transform.rotation);
        // Parenting lets CircleTimer reach this Symbol through transform.parent.
        circle.transform.SetParent(transform);
        circleTimer = circle.GetComponent<CircleTimer>();
        circleTimer.miss = miss;
    }
}
