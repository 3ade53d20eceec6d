/*
 * Turns an integer body type code into Animator bool flags; UniCheck forwards the code to
 * BodyCheckNew, which relies on the Animator fetched in Awake.
 */
using UnityEngine;
public class uniset : MonoBehaviour
{
    protected Animator animator;//アニメーター
    private void Awake()
    {
        animator = GetComponent<Animator>();//アニメーターコンポーネントを自動で取得
    }
    public void UniCheck(int z_bodytype)
    {
        BodyCheckNew(z_bodytype);
    }
    void BodyCheckNew(int z_bodytype)
    {
        // Every branch writes all three flags, so at most one stays true: 12 sets HIMA and clears
        // a Uni left by an earlier 10.
        switch (z_bodytype)
        {
            case 10:
                animator.SetBool("Uni", true);
                animator.SetBool("HIMA", false);
                animator.SetBool("GOLD", false);
                break;
            case 12:

                animator.SetBool("HIMA", true);
                animator.SetBool("Uni", false);
                animator.SetBool("GOLD", false);
                break;
            case 16:

                animator.SetBool("HIMA", false);
                animator.SetBool("Uni", false);
                animator.SetBool("GOLD", true);
                break;
            default:
                animator.SetBool("Uni", false);
                animator.SetBool("HIMA", false);
                animator.SetBool("GOLD", false);
                break;
        }
    }
    /// <summary>
    /// Writes only Uni (true for 5), leaving HIMA and GOLD as they were.
    /// </summary>
    void BodyCheckSteam(int z_bodytype)
    {
        switch (z_bodytype)
        {
            case 5:
                animator.SetBool("Uni", true);
                break;
            default:
                animator.SetBool("Uni", false);
                break;
        }
    }
}
