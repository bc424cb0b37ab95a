/*
 * Downloads a JSON list of notices from the server URL, with the current language appended, and
 * shows at most one notice not yet shown on this device. Each notice's shown flag is stored in
 * PlayerPrefs under a key built from its id. CheckServerNotice calls back with true once an opened
 * dialog is closed. It calls back with false when nothing is shown, which includes download or
 * format failure, since those become an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[System.Serializable]
public class serverNoticeData
{
    public string id;
    public string text;
    public string link_url;
    public string image_url;
}

public class ServerNotice : MonoBehaviour
{
    private static ServerNotice _instance;

    /// <summary>
    /// The first access creates a GameObject carrying the component and keeps it across scene
    /// loads.
    /// </summary>
    public static ServerNotice Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ServerNotice").AddComponent<ServerNotice>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

	public void CheckServerNotice(System.Action<bool> callback)
	{
        Debug.Log("CheckServerNotice");
        StartCoroutine(GetJson((dataList) => {

            Debug.Log(dataList.ToString());
            foreach (serverNoticeData data in dataList)
            {
                Debug.Log(data.text);
                // Notices without an id are skipped. The first unseen one wins, and the return
                // stops the loop before the false callback.
                if (data.id != null && !GetServerNoticeResult(data))
                {
					System.Action dispCallback = delegate {
						callback(true);
					};
                    DispServerNotice(data, dispCallback);
                    return;
                }
			}
            //表示するdataが存在しない場合はコールバック
            callback(false);
         }));
	}

    void DispServerNotice(serverNoticeData data, System.Action callback)
    {
        ServerNoticeDialog.Show(data, callback);
        // The notice is marked shown as soon as it opens, not when it is closed.
        SetServerNoticeResult(data);
	}

    bool GetServerNoticeResult(serverNoticeData data)
    {
        return (PlayerPrefs.GetInt(GetServerNoticeResultSaveKey(data), 0) == 1);
    }

    void SetServerNoticeResult(serverNoticeData data)
    {
        PlayerPrefs.SetInt(GetServerNoticeResultSaveKey(data), 1);
        PlayerPrefs.Save();
    }

    string GetServerNoticeResultSaveKey(serverNoticeData data)
    {
        return "serverNoticeResult_" + data.id;
    }

    IEnumerator GetJson(System.Action<serverNoticeData[]> callback)
    {
        string serverNoticeUrl = Define.SERVER_NOTICE_URL + "&lang=" + StringMasterManager.Instance.GetCurrentLangName();
        WWW www = new WWW(serverNoticeUrl);

        yield return www;

        // Errors and bodies that don't look like JSON both become an empty list, so the caller
        // always gets a callback.
        if (www.error == null && IsJson(www.text))
        {
            //取得できた場合
            serverNoticeData[] dataList = JsonMapper.ToObject<serverNoticeData[]>(www.text);
            callback(dataList);
        }
        else
        {
            Debug.Log(www.error);
            //なんらかの理由で取得できなかった場合
            serverNoticeData[] emptyDataList = new serverNoticeData[0];
            callback(emptyDataList);
        }
    }
    private bool IsJson(string input)
    {
        input = input.Trim();
        // Only a shape check on the trimmed text: matching outer braces or brackets. Example: " [
        // ] " passes.
        return input.StartsWith("{") && input.EndsWith("}")
            || input.StartsWith("[") && input.EndsWith("]");
    }
}
