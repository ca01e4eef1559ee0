/*
 * Hides or destroys its own GameObject when one of its methods is called.
 */
using UnityEngine;

public class SelfCleaner : MonoBehaviour
{
    public void v_ae_deactiveself()
    {
        gameObject.SetActive(false);
    }

    public void v_ae_destroyself()
    {
        Destroy(gameObject);
    }
}
