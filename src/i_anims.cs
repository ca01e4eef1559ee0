/*
 * Randomizes the assigned Animator on each call: breathing speed, an occasional eye-movement index
 * while its_moveable holds, and a one-in-ten blink.
 */
using UnityEngine;

public class i_anims : MonoBehaviour
{
    public Animator anim;



    public void v_ae_i_breath()
    {
        anim.SetFloat("f_speed", Random.Range(0.5f, 1.5f));
    }
    public void v_ae_i_cornea_movement()
    {
        if (anim.GetBool("its_moveable"))
        {
            if (Random.Range(0, 3) == 0)
            {
                // Integer Random.Range excludes its maximum, so i_anim gets 0 to 8.
                anim.SetInteger("i_anim", Random.Range(0, 9));
            }
        }
    }
    public void v_ae_i_cornea_blink()
    {
        if (Random.Range(0, 10) == 0)
        {
            anim.Play("i_cornea_blink");
        }
    }
}
