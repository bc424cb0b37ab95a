/*
 * Destroys the GameObject it is attached to whenever ExecDestroy is called.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	public void ExecDestroy(){
		Destroy(gameObject);
	}
}
