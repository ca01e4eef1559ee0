/*
 * On creation, moves itself under the controller's bullet parent; it can destroy itself.
 */
using UnityEngine;

public class bullets : MonoBehaviour
{
	private void Awake()
	{
		this.transform.parent = its_controller.instance.t_bullets_parent ;
	}
	
	public void v_destroy_self()
	{
		Destroy(gameObject);
	}
}
