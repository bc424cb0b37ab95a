/*
 * Transfers a player's name and first-save date between devices through a server. AddData uploads
 * them after a confirm dialog and shows the returned code. GetData is fed by the panel that
 * StartGetData opens; it downloads the data, applies it and then reloads the scene. Both requests
 * go through GetJson, which reports every failure as an empty string.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class DataTransferManager : MonoBehaviour {

	const string USER_ID_SAVE_KEY = "USER_ID_SAVE_KEY";

	public GameObject codeInputPanelPrefab;

	public void AddData() {
		string title = StringMasterManager.Instance.Get ("DIALOG_DATA_UP_BODY");
		Dialog.ShowSelectDialog (title, (bool dialogResult) => {
			if (dialogResult) {
				string url = Define.DATA_TRANSFER_ADD_URL;
				url += "&name=" + WWW.EscapeURL (GameObject.FindObjectOfType<Player> ().GetPlayerName ());
				url += "&date_text=" + GameObject.FindObjectOfType<TimeManager> ().getFirstSaveDateString ();
				url += "&user_id=" + getUserId ();

				Debug.Log(url);
				StartCoroutine(GetJson(url, (string resultText) => {
					if (resultText != string.Empty) {
						DataTransferAddResult result = JsonMapper.ToObject<DataTransferAddResult>(resultText);
						Dialog.ShowNormalDialog(StringMasterManager.Instance.Get("DIALOG_TRASFER_CODE_GET_SUCCESS_TITLE"), StringMasterManager.Instance.Get("DIALOG_TRASFER_CODE_GET_SUCCESS_BODY", result.code));
					} else {
						Dialog.ShowTitleDialog (StringMasterManager.Instance.Get("DIALOG_ERROR"));
					}
				}));
			}
		});
	}

	public void StartGetData() {
		// The panel is parented under the object named Canvas, so the scene needs one.
		GameObject obj = Instantiate (codeInputPanelPrefab);
		// 親を設定
		obj.transform.SetParent (GameObject.Find ("Canvas").transform, false);
	}

	public void GetData(string code) {
		string url = Define.DATA_TRANSFER_GET_URL;
		url += "&code=" + WWW.EscapeURL (code);
		StartCoroutine(GetJson(url, (string resultText) => {
			if (resultText != string.Empty) {
				DataTransferGetResult result = JsonMapper.ToObject<DataTransferGetResult>(resultText);
				string dialogText = result.name + "\n" + result.date_text;
				GameObject.FindObjectOfType<Player> ().SetPlayerName(result.name);
				GameObject.FindObjectOfType<TimeManager> ().forceSetFirstSaveDate(result.date_text);
				GameObject.FindObjectOfType<AppManager> ().SetDialogNomralLabel ();

				DialogManager.Instance.ShowSubmitDialog( StringMasterManager.Instance.Get("DIALOG_DATA_INPUT_SUCCESS") , (bool dialogResult) => {
					// This runs once the dialog is answered, whatever the answer, and reloads the
					// current scene after the new name and date have been applied.
					UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevelName);					
				});
			} else {
				Dialog.ShowTitleDialog (StringMasterManager.Instance.Get("DIALOG_DATA_INPUT_ERROR"));
			}
		}));
	}





	IEnumerator GetJson(string url, System.Action<string> callback) {
		string serverNoticeUrl = url;
		var www = new WWW(serverNoticeUrl);
		yield return www;
		// A response counts only if there was no network error and its trimmed body is wrapped in
		// braces or brackets; anything else reaches the callback as an empty string.
		if (www.error == null && this.IsJson(www.text)) {
			callback(www.text);
		} else {
			Debug.Log(www.error);
			callback(string.Empty);
		}
	}
	bool IsJson(string input){
		input = input.Trim();
		// && binds tighter than ||, so this reads as (starts with { and ends with }) or (starts
		// with [ and ends with ]).
		return input.StartsWith("{") && input.EndsWith("}")
				|| input.StartsWith("[") && input.EndsWith("]");
	}
	string getUserId() {
		string userId = PlayerPrefs.GetString (USER_ID_SAVE_KEY, string.Empty);
		if (userId == string.Empty) {
			// On first use this creates a five-character id from the hex digits of a new GUID and
			// stores it, so later uploads reuse the same id.
			userId = System.Guid.NewGuid ().ToString ("N").Substring (0, 5);
			PlayerPrefs.SetString (USER_ID_SAVE_KEY, userId);
		}

		return userId;
	}
}

[System.Serializable]
public class DataTransferAddResult {
	public string title;
	public string text;
	public string code;
}
[System.Serializable]
public class DataTransferGetResult {
	/// <summary>
	/// Field names must match the JSON keys, since JsonMapper maps members by name.
	/// </summary>
	public string date_text;
	public string name;
}
