/*
 * Loads the scene named "default" after a 0.1 second coroutine delay.
 */
using UnityEngine;
using System.Collections;

public class PushSceneManager : MonoBehaviour
{
	void Start()
	{
        StartCoroutine(delay(() => {
            Application.LoadLevel("default");
        }));
	}

	IEnumerator delay(System.Action callback)
	{
		yield return new WaitForSeconds(0.1f);

		callback();
	}
}
