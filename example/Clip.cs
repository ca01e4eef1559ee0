/*
 * Stands in for the animation clips that Unity would play on an object: moves it along its up
 * and sends the clips' events to its scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Clip : MonoBehaviour
{
    public float f_fly;         // speed along the object's up
    public float f_every;       // the repeated events come each f_every seconds
    public List<string> s_list_every = new List<string>();
    public float f_end;         // the end event comes after f_end seconds, where not 0,
    public bool its_end_on_death;   // or once the animator's its_death is set
    public string s_end;
    float f_time;
    float f_next;

    void Update()
    {
        f_time += Time.deltaTime;
        transform.position += transform.up * (f_fly * Time.deltaTime);
        if (f_every > 0f && f_time >= f_next + f_every)
        {
            f_next += f_every;
            s_list_every.ForEach(s => gameObject.SendMessage(s));
        }
        if ((f_end > 0f && f_time >= f_end) || (its_end_on_death && GetComponent<Animator>().GetBool("its_death")))
        {
            enabled = false;
            gameObject.SendMessage(s_end);
        }
    }
}
