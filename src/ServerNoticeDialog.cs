/*
 * Popup for one server notice. Show loads the prefab from Resources, fills it, and plays a scale
 * tween to open it. With an image URL, the text goes in the with-image label and the picture loads
 * asynchronously. Without one, the text-only label is used and the image is hidden. Any button
 * runs the close callback and destroys the dialog; "ok" first opens the notice link.
 */
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.UI;

public class ServerNoticeDialog : MonoBehaviour
{
    public RawImage rawImage;

    public Text bodyTextWithImage;
	public Text bodyTextOnly;

    public uTweenScale utScale;

    private serverNoticeData data;
    private System.Action closeCallback;

	public static void Show(serverNoticeData _data, System.Action callback)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefab/ServerNoticeDialog");

		GameObject obj = Instantiate<GameObject>(prefab);
		ServerNoticeDialog dialog = obj.GetComponent<ServerNoticeDialog>();
		dialog.SetData(_data);
		dialog.Show(callback);
	}

	public void SetData(serverNoticeData _data)
	{
		data = _data;

		if (!string.IsNullOrEmpty(data.image_url))
		{
            //画像ありの場合
			bodyTextWithImage.text = data.text;
			bodyTextWithImage.gameObject.SetActive(true);
			bodyTextOnly.gameObject.SetActive(false);
            StartCoroutine(SetImage(data.image_url));
		}
		else
		{
            //画像なしの場合
			bodyTextOnly.text = data.text;
			bodyTextOnly.gameObject.SetActive(true);
			bodyTextWithImage.gameObject.SetActive(false);
            rawImage.gameObject.SetActive(false);
		}
	}

	public void Show(System.Action callback)
    {
        this.closeCallback = callback;

		utScale.Play(PlayDirection.Forward);
	}

	IEnumerator SetImage(string imageUrl)
    {
        if (imageUrl != null)
        {
            WWW www = new WWW(imageUrl);

            yield return www;

            // The texture is replaced only on a successful download; otherwise the RawImage keeps
            // what the prefab set.
            if (www.error == null && www.texture != null)
            {
                this.rawImage.texture = www.textureNonReadable;
            }
        }
    }

    public void OnButtonClick(string buttonName)
    {
        // "ok" opens link_url; any other name just closes. Both paths call the callback before
        // destroying the dialog.
        if (buttonName == "ok")
        {
			Application.OpenURL(data.link_url);
        }

        if (closeCallback != null)
        {
            closeCallback();
        }

		Destroy(this.gameObject);
	}
}
