/*
 * A panel for editing the player's name. The field is prefilled with the current name, line breaks
 * are removed as they arrive and drop the field's focus, and OK passes the text to
 * Player.SetPlayerName before the panel destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NameInputPanel : MonoBehaviour {
	public InputField inputField;

	// Use this for initialization
	void Start () {
		this.inputField.text = GameObject.FindObjectOfType<Player> ().GetPlayerName ();
	}
	public void OnTextChange() {
		if (inputField.text.Contains ("\r") || inputField.text.Contains ("\n") ) {
			inputField.text = inputField.text.Replace ("\r", string.Empty).Replace ("\n", string.Empty);
			StartCoroutine(DeselectInputField());
		}
	}
	private IEnumerator DeselectInputField() {
		yield return null;
		inputField.gameObject.SetActive(false);
		yield return null;
		inputField.gameObject.SetActive(true);
	}

	public void OnButtonClick(string buttonName) {
		// Any button name other than ok or cancel does nothing.
		switch (buttonName) {
		case "ok" :
			GameObject.FindObjectOfType<Player> ().SetPlayerName (inputField.text);
			Destroy (this.gameObject);
			break;
		case "cancel" :
			Destroy (this.gameObject);
			break;
		}
	}
}
