/*
 * Shows the selection title built with the default name. When a type is confirmed, it saves the
 * type on the Player and applies its skin, then switches AppManager to NEW and opens its new
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectPanel : MonoBehaviour
{
	public Text titleText;

	void Start()
	{
		string defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");

		titleText.text = StringMasterManager.Instance.Get("SELECT_PANEL_TITLE", defaultName);
	}

	public void OnSelectButtonClick(string type)
	{
		// Nothing happens on cancel. On OK the panel destroys itself after handing off.
		DialogManager.Instance.ShowSelectDialog(StringMasterManager.Instance.Get("SELECT_PANEL_CONFIRM"), (bool isOK) => {
			if (isOK)
            {
                GameObject.FindObjectOfType<Player>().SetPlayerType(type);
				GameObject.FindObjectOfType<Player>().SetPlayerGraphic();

                GameObject.FindObjectOfType<AppManager>().state = AppManager.STATE.NEW;
				GameObject.FindObjectOfType<AppManager>().ShowNewDialog();

				Destroy(this.gameObject);
			}
		});
	}
}
