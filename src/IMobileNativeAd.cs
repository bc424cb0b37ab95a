/*
 * Shows one native ad from the i-mobile plugin in a set of UI fields. Update waits initDelaySec,
 * then Init runs once. Init registers and starts the spot from AnIMobileAdIds and requests ad
 * data. Its callback fills the title, description, sponsor text and image, plays the chosen
 * effects and makes the image clickable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using uTools;

public class IMobileNativeAd : MonoBehaviour {

    // 表示系
    public Image bgImage;
    public Text AdTitle;
    public Text AdDescription;
    public Text AdSponcered;
    public RawImage AdImage;
    public uTweenScale adImageUtScale;

    // 表示エフェクトの制御
    public bool isUseImageEffect;
    public bool isUseTextEffect;
    public int maxTitleLen = 12;
    public float textEffectLetterInterval = 0.1f;

    // 初期化待ちシーケンス用途
    public float initDelaySec;

    // 広告ID
    public IMobileAdIds iOSIMobileAdIds;
    public IMobileAdIds AnIMobileAdIds;
    private IMobileAdIds ids = new IMobileAdIds();

    private bool isInit;
    private float initDelayTimer;

    void Awake() {
        // 開発用バーを隠す
        if (!Define.DEBUG_MODE) {
            // Outside debug mode the background bar stays hidden until an ad arrives.
            bgImage.gameObject.SetActive(false);
        }
    }

    void Update() {

        if(isInit) {
            return;
        }

        initDelayTimer += Time.deltaTime;
        // Init sets isInit first, so it runs only once and Update returns at once afterwards.
        if(initDelayTimer >= initDelaySec) {
            Init();
        }
    }

    private void Init() {

        isInit = true;

        // IDの選択
        ids = AnIMobileAdIds;

        // 広告システム初期化
        IMobileSdkAdsUnityPlugin.registerInline(
            Define.IMOBILE_DIALOG_PERTNER_ID,
            Define.IMOBILE_DIALOG_MEDIA_ID,
            ids.spotId
        );

        IMobileSdkAdsUnityPlugin.start(ids.spotId);

        // 広告取得
        System.Action<IMobileNativeAdObject[]> getAdCallBack = adArray => {

            // Only the first ad of the returned array is used.
            IMobileNativeAdObject ad = adArray[0];

            // 開発用バー表示
            bgImage.gameObject.SetActive(true);

            // 表示
            string adTitle = ad.AdTitle;
            if(adTitle.Length > maxTitleLen) {
                // A long title keeps maxTitleLen - 1 characters plus an ellipsis. With the default
                // 12, a 15-character title becomes its first 11 characters and …, 12 characters in
                // all.
                adTitle = adTitle.Substring(0, maxTitleLen-1);
                adTitle += "…";
            }

            AdTitle.text = adTitle;
            AdDescription.text = ad.AdDescription;
            AdSponcered.text = ad.AdSponserd;
            AdImage.texture = ad.AdImage;

            // 表示エフェクト
            if(isUseImageEffect) {
                PlayImageUtScale();
            }
            if(isUseTextEffect) {
                StartCoroutine(PlayTextAnimaiton());
            }

            ad.setClickListener(AdImage.gameObject);
        };

        // 広告取得開始
        IMobileSdkAdsUnityPlugin.getNativeAdData(ids.spotId, getAdCallBack);
    }

    private void PlayImageUtScale() {
        if(adImageUtScale != null) {
            // The tween is reset and set up again each time: 0.7 seconds from zero to full scale
            // with a bounce ease. Nothing runs if no tween is assigned.
            adImageUtScale.Reset();
            adImageUtScale.duration = 0.7f;
            adImageUtScale.from = new Vector3(0, 0, 0);
            adImageUtScale.to = new Vector3(1.0f, 1.0f, 1.0f);
            adImageUtScale.easeType = EaseType.easeOutBounce;
            adImageUtScale.Play(PlayDirection.Forward);
        }
    }

    private IEnumerator PlayTextAnimaiton() {
        // Reveals the title one more character each time more than textEffectLetterInterval
        // seconds pass. A 4-character title at 0.1 takes about 0.4 seconds, and the loop ends once
        // the whole title is shown.
        float timer = 0;
        int textNum = 1;
        string allText = AdTitle.text;

        AdTitle.text = string.Empty;

        while(true) {

            timer += Time.deltaTime;
            if(timer > textEffectLetterInterval) {
                AdTitle.text = allText.Substring(0, textNum);
                timer = 0;
                textNum++;

                if(textNum > allText.Length) {
                    break;
                }

            }

            yield return null;
        }
    }
}
