/*
 * Destroys its own GameObject whenever OnAnimationFinish is invoked on it.
 */
using UnityEngine;

public class Animation : MonoBehaviour {
	
	void OnAnimationFinish() {
		Destroy(gameObject);
	}
}
