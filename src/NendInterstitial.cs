/*
 * Loads a Nend interstitial in Start with the key and spot id from AnNendIds; Show later asks the
 * same plugin singleton to display it.
 */
using UnityEngine;

[System.Serializable]
public class NendAdIds
{
    public string API_KEY;
    public string SPOT_ID;
}

public class NendInterstitial : MonoBehaviour {

    // 広告ID
    public NendAdIds iOSNendIds;
    public NendAdIds AnNendIds;

    void Start() {
        // IDの選択
        var ids = AnNendIds;

        // Nendインテースティシャルを読み込み
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(ids.API_KEY, ids.SPOT_ID);
    }

    public void Show() {
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
    }
}
