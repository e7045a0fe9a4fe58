/*
 * Turns the hit, perfect and fail streak counters that GameManager.UpdatePoints maintains into
 * attack animations by polling them every frame. Start caches the four Animators. Update then sets
 * the player's and the monster's attack bools from the current counts, so an animation stays on
 * for as long as a counter rests on a triggering value.
 */
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    public GameObject player;
    public GameObject monster;
    public GameObject monsterAttack;
    public GameObject playerAttack;
    private Animator playerAnim;
    private Animator monsterAnim;
    private Animator playerAttackAnim;
    private Animator monsterAttackAnim;

    public static int hitSequence;
    public static int perfectSequence;
    public static int failSequence;

    // Start is called before the first frame update
    void Start()
    {
        playerAnim = player.GetComponent<Animator>();
        monsterAnim = monster.GetComponent<Animator>();
        playerAttackAnim = playerAttack.GetComponent<Animator>();
        monsterAttackAnim = monsterAttack.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // BasicHit runs before PerfectHit because it can clear the player bools while PerfectHit
        // only sets them. A perfect streak of 3, 6, ... therefore turns the attack on even when
        // the hit streak is not a multiple of 5.
        BasicHit();
        PerfectHit();
        MonsterHit();
    }

    void BasicHit()
    {
        if (hitSequence % 5 == 0 && hitSequence != 0)
        {
            playerAnim.SetBool("isAttacking", true);
            playerAttackAnim.SetBool("Attack", true);
        }
        else
        {
            playerAnim.SetBool("isAttacking", false);
            playerAttackAnim.SetBool("Attack", false);
        }
    }

    void PerfectHit()
    {
        if (perfectSequence % 3 == 0 && perfectSequence != 0)
        {
            playerAnim.SetBool("isAttacking", true);
            playerAttackAnim.SetBool("Attack", true);
        }
    }

    void MonsterHit()
    {
        // The monster attacks on the first fail of a streak and again at 5, 10, ...; a streak of 2
        // to 4 clears the bools.
        if ((failSequence % 5 == 0 && failSequence != 0) || failSequence == 1)
        {
            monsterAnim.SetBool("isAttacking", true);
            monsterAttackAnim.SetBool("Attack", true);
        }
        else
        {
            monsterAnim.SetBool("isAttacking", false);
            monsterAttackAnim.SetBool("Attack", false);
        }
    }
}
