/*
 * Creates a Nend full-board ad from AnNendIds in Start, logs whether loading succeeded or failed,
 * and loads again each time the ad is dismissed.
 */
using UnityEngine;
using NendUnityPlugin.AD.FullBoard;

public class NendInterstitialFull : MonoBehaviour {

    // 広告ID
    public NendAdIds iOSNendIds;
    public NendAdIds AnNendIds;

    private NendAdFullBoard m_fullBoardAd = null;

    void Start() {
        // IDの選択
        var ids = AnNendIds;

        m_fullBoardAd = NendAdFullBoard.NewFullBoardAd(ids.SPOT_ID, ids.API_KEY);
        m_fullBoardAd.AdLoaded += delegate (NendAdFullBoard instance)
        {
            Debug.Log("m_fullBoardAd load success");
        };

        m_fullBoardAd.AdFailedToLoad += delegate (NendAdFullBoard instance, NendAdFullBoard.FullBoardAdErrorType type) {
            Debug.LogError("m_fullBoardAd load failure:" + type);
        };

        m_fullBoardAd.AdDismissed += delegate (NendAdFullBoard instance) {
            // Reloading on dismissal prepares an ad for the next Show.
            m_fullBoardAd.Load();
        };

        m_fullBoardAd.Load();
    }

    public void Show() {
        // m_fullBoardAd is set only in Start, so Show must not run before Start.
        m_fullBoardAd.Show();
    }
}
