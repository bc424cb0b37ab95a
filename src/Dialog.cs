/*
 * Offers static shortcuts for showing dialogs through DialogManager.Instance. Before each dialog
 * is shown, its button captions are set from StringMasterManager entries for OK, Cancel and Close,
 * and the title is logged. Select dialogs pass the user's bool choice on to the caller's callback.
 * SetReviewLabel sets a different pair of captions under the same Close label.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {

	public static void ShowTitleDialog(string title){
		SetNormalLabel();
		// The result is ignored, since a submit dialog gives the caller nothing to act on.
		DialogManager.Instance.ShowSubmitDialog(title, result => {});
		Debug.Log("ダイアログ: " + title);
	}
	
	public static void ShowNormalDialog(string title, string message){
		SetNormalLabel();
		DialogManager.Instance.ShowSubmitDialog(title, message, result => {});
		Debug.Log("ダイアログ: " + title + " " + message);
	}
	
	public static void ShowSelectDialog(string title, System.Action<bool> callback){
		SetNormalLabel();
		// A null callback throws when the dialog reports its result, not when this method is
		// called.
		DialogManager.Instance.ShowSelectDialog(title, result => {
			callback(result);
		});
		Debug.Log("ダイアログ: " + title);
	}
	
	public static void ShowSelectDialog(string title, string message, System.Action<bool> callback){
		SetNormalLabel();
		DialogManager.Instance.ShowSelectDialog(title, message, result => {
			callback(result);
		});
		Debug.Log("ダイアログ: " + title);
	}
	
	public static void SetNormalLabel(){
		DialogManager.Instance.SetLabel(StringMasterManager.Instance.Get("BUTTON_OK"), StringMasterManager.Instance.Get("BUTTON_CANCEL"), StringMasterManager.Instance.Get("BUTTON_CLOSE"));
	}
	
	public static void SetReviewLabel(){
		DialogManager.Instance.SetLabel(StringMasterManager.Instance.Get("BUTTON_CHEER"), StringMasterManager.Instance.Get("BUTTON_DECLINE"), StringMasterManager.Instance.Get("BUTTON_CLOSE"));
	}
}
