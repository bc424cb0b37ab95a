/*
 * Fills the Text on the same object with the localized string for stringKey, looked up with
 * replaceArgs. It also swaps the font to Resources/Font/<language>/<fontId>. This runs at Start
 * and whenever Refresh is called. A null or empty key leaves the text untouched, and a missing
 * font keeps the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextStringReplacer : MonoBehaviour
{
    public string stringKey;
	public string[] replaceArgs;
    public int fontId = 1;

    private Text txt;

    void Start()
    {
        UpdateData();
    }

    public void Refresh()
    {
        UpdateData();
    }

    private void UpdateData()
    {
        if (txt == null)
        {
            txt = this.GetComponent<Text>();
        }

        if (txt != null)
        {
            //テキスト更新
            if (stringKey != string.Empty && stringKey != null)
            {
                txt.text = StringMasterManager.Instance.Get(stringKey, replaceArgs);
            }

            //フォント更新
            string currLangName = StringMasterManager.Instance.GetCurrentLangName();
            //まだフォント入ってないのでENはJPで代用
            if (currLangName == "en")
            {
                currLangName = "ja";
            }
			// Example: language "ja" with fontId 1 loads "Font/ja/1".
			Font fontObj = Resources.Load<Font>("Font/" + currLangName + "/" + fontId.ToString());
            if (fontObj != null)
            {
                txt.font = fontObj;
            }
        }
	}
}
