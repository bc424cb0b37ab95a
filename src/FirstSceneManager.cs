/*
 * Routes each launch: the first start under a given BUNDLE_VERSION records that start and loads
 * the push scene, and later starts load the default scene.
 */
using UnityEngine;

public class FirstSceneManager : MonoBehaviour {

	const string INIT_BOOT_SAVE_KEY = "INIT_BOOT_SAVE_KEY";

	// Use this for initialization
	void Start () {
		string bootSaveKey = INIT_BOOT_SAVE_KEY + Define.BUNDLE_VERSION;
		if (PlayerPrefs.GetInt (bootSaveKey, 0) == 0) {
			PlayerPrefs.SetInt (bootSaveKey, 1);
			PlayerPrefs.Save ();
			Application.LoadLevel ("push");
		} else {
			Application.LoadLevel ("default");
		}

	}
}
