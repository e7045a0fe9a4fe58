/*
 * Runs the shrinking timing ring placed under a Symbol. Each frame the ring shrinks and tints its
 * parent symbol white while the scale is inside the perfect window and gray otherwise. Once the
 * ring gets too small it scores a miss and destroys itself. Symbol.OnMouseDown calls
 * FinishMovement to grade the click by the current scale.
 */
using UnityEngine;

public class CircleTimer : MonoBehaviour
{
    public Vector3 initialScale = new Vector3(2f, 2f, 1f);

    private bool clicked;
    public AudioSource miss;
    private float perfectScale = 1f;
    private float perfectModifier = 0.1f;
    private float goodModifier = 0.3f;
    public float updateFactor = 0.2f;
    private float minScale = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = initialScale;
    }

    // Update is called once per frame
    void Update()
    {
        SizeUpdate();

        if (transform.localScale.x <= minScale)
        {
            GameManager.enCurrent = GameManager.status.miss;
            transform.parent.GetComponent<Symbol>().isActiveSymbol = false;

            miss.Play();
            GameManager.UpdatePoints();
            // Destroy takes effect at the end of the frame, so the tint check below still runs
            // once this frame.
            Destroy(gameObject);
        }

        if (!clicked)
        {
            if (transform.localScale.x >= perfectScale - perfectModifier && 
                transform.localScale.x <= perfectScale + perfectModifier)
            {
                transform.parent.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else
            {
                transform.parent.GetComponent<SpriteRenderer>().color = Color.gray;
            }
        }
    }

    void SizeUpdate()
    {
         // With updateFactor 0.2 and a start scale of 2, x reaches the perfect window [0.9, 1.1]
         // after 4.5 to 5.5 seconds and reaches minScale 0.1 after 9.5 seconds.
         transform.localScale -= new Vector3(updateFactor * Time.deltaTime, updateFactor * Time.deltaTime, 0f);
    }

    public GameManager.status FinishMovement()
    {
        clicked = true;
        transform.parent.GetComponent<SpriteRenderer>().color = GameManager.color;

        // Perfect is tested first, so it takes [0.9, 1.1]. Good then covers [0.7, 0.9) and (1.1,
        // 1.3], anything above 1.3 is early, and what is left, below 0.7, is late. Example: x =
        // 1.2 returns good.
        if (transform.localScale.x >= perfectScale - perfectModifier && transform.localScale.x <= perfectScale + perfectModifier)
        {
            Destroy(gameObject, 0.2f);
            return GameManager.status.perfect;
        }

        if (transform.localScale.x >= perfectScale - goodModifier && transform.localScale.x < perfectScale)
        {
            Destroy(gameObject, 0.2f);
            return GameManager.status.good;
        }

        if (transform.localScale.x <= perfectScale + goodModifier && transform.localScale.x > perfectScale)
        {
            Destroy(gameObject, 0.2f);
            return GameManager.status.good;
        }

        if (transform.localScale.x > perfectScale + goodModifier) { 
            miss.Play();
            Destroy(gameObject, 0.2f);
            return GameManager.status.early;
        }

        miss.Play();
        Destroy(gameObject, 0.2f);
        return GameManager.status.late;
    }
}
