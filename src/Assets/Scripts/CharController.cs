using UnityEngine;

public class CharController : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag drives every instance; GameManager sets it on every third perfect in a
    /// row.
    /// </summary>
    public static bool isAttacking { get; set; }
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetAnimation()
    {
        anim.SetBool("isAttacking", isAttacking);
    }
}
