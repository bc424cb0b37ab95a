/*
 * Keeps on/off settings in PlayerPrefs, one key per TYPE value, and applies them to AudioManager:
 * Start applies every stored flag, and ToggleConfigFlag flips, saves and reapplies one.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour {

	public enum TYPE {
		SOUND
	};

	const string CONFIG_SAVE_KEY = "CONFIG_SAVE_KEY";

	// Use this for initialization
	void Start () {
		foreach (TYPE type in System.Enum.GetValues(typeof(TYPE))) {
			onConfigFlagChange(type);
		}
	}

	public bool GetConfigFlag(TYPE type) {
		return PlayerPrefs.GetInt (getConfigSaveKey (type), 0) == 1;
	}
	public void ToggleConfigFlag(TYPE type) {
		int newConfigFlag = GetConfigFlag (type) ? 0 : 1;
		PlayerPrefs.SetInt (getConfigSaveKey (type), newConfigFlag);
		PlayerPrefs.Save ();
		onConfigFlagChange (type);
	}
	string getConfigSaveKey(TYPE type) {
		// The key is the prefix plus the enum member name, so renaming a member changes its key
		// and drops its saved value.
		return CONFIG_SAVE_KEY + type.ToString ();
	}

	void onConfigFlagChange(TYPE type) {
		switch (type) {
		case TYPE.SOUND :
			// A set SOUND flag means muted; clearing it unmutes without restarting the music.
			if (GetConfigFlag (type)) {
				AudioManager.Instance.MuteMode = true;
				AudioManager.Instance.StopBgmImmediately ();
			} else {
				AudioManager.Instance.MuteMode = false;
			}
			break;
		}
	}
}
