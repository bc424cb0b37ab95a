/*
 * Builds dialogs in code and reports the user's answer. Instance creates the manager object on
 * first use and keeps it across scene loads. Each Show overload passes to Open, which adds a
 * Dialog child holding a DialogWindow and one Text each for the title, the body and the buttons.
 * The answer comes back through DialogWindow.OnButtonClick, which destroys the dialog and calls
 * the stored callback with true only for the button named ok. Labels set by SetLabel apply only to
 * dialogs opened after the call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens submit (one button) and select (two buttons) dialogs. The dialogs sit under this
/// object, outside the main Canvas, and are kept across scene loads until answered.
/// </summary>
public class DialogManager : MonoBehaviour
{
    private static DialogManager _instance;

    private string okLabel = "OK";
    private string cancelLabel = "Cancel";
    private string closeLabel = "Close";

    public static DialogManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The object is created on first access only; later calls return the same one
                // unless it has been destroyed.
                _instance = new GameObject("DialogManager").AddComponent<DialogManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void SetLabel(string ok, string cancel, string close)
    {
        okLabel = ok;
        cancelLabel = cancel;
        closeLabel = close;
    }

    public void ShowSubmitDialog(string title, string body, System.Action<bool> callback)
    {
        Open(title, body, false, callback);
    }

    public void ShowSubmitDialog(string title, System.Action<bool> callback)
    {
        Open(title, null, false, callback);
    }

    public void ShowSelectDialog(string title, System.Action<bool> callback)
    {
        Open(title, null, true, callback);
    }

    public void ShowSelectDialog(string title, string body, System.Action<bool> callback)
    {
        Open(title, body, true, callback);
    }

    private void Open(string title, string body, bool isSelect, System.Action<bool> callback)
    {
        GameObject obj = new GameObject("Dialog");
        obj.transform.SetParent(transform, false);
        DialogWindow dialog = obj.AddComponent<DialogWindow>();
        dialog.callback = callback;
        dialog.titleText = AddText(obj, "DialogTitle", title);
        // A null body adds no body text, and DialogWindow.bodyText stays null.
        if (body != null)
        {
            dialog.bodyText = AddText(obj, "DialogBody", body);
        }
        // 選択ダイアログはOK/キャンセル、決定ダイアログは閉じるボタンのみ
        dialog.okText = AddText(obj, "DialogOkButton", isSelect ? okLabel : closeLabel);
        if (isSelect)
        {
            dialog.cancelText = AddText(obj, "DialogCancelButton", cancelLabel);
        }
    }

    private Text AddText(GameObject parent, string name, string text)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform, false);
        Text txt = obj.AddComponent<Text>();
        txt.text = text;
        return txt;
    }
}

public class DialogWindow : MonoBehaviour
{
    public Text titleText;
    public Text bodyText;
    public Text okText;
    public Text cancelText;
    public System.Action<bool> callback;

    /// <summary>
    /// Any name other than ok, such as cancel, answers false.
    /// </summary>
    public void OnButtonClick(string buttonName)
    {
        Destroy(gameObject);
        callback(buttonName == "ok");
    }
}
