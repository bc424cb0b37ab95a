/*
 * Shows one Nend native ad in a set of UI fields. After initDelaySec, Init runs once, creates a
 * client from anAdIds and requests an ad. On success the callback fills the sponsor label and the
 * shortened title, loads the image in a coroutine, activates clicks and plays the chosen effects.
 * A null ad only logs the code and message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using NendUnityPlugin.AD.Native;
using uTools;

public class NendNativeAd : MonoBehaviour {

    // 表示系
    public Image bgImage;
    public Text AdTitle;
    public Text AdDescription;
    public Text AdSponcered;
    public Image AdImage;
    public uTweenScale adImageUtScale;

    // 表示エフェクトの制御
    public bool isUseImageEffect;
    public bool isUseTextEffect;
    public int maxTitleLen = 12;
    public float textEffectLetterInterval = 0.1f;

    // 初期化待ちシーケンス用途
    public float initDelaySec;

    // 広告ID
    public GameObject clickableObj;
    public NendAdIds iOSAdIds;
    public NendAdIds anAdIds;
    private NendAdIds ids = new NendAdIds();

    // クリックされたら消すかどうか
    public bool isClickDestroy;

    private INativeAdClient m_AdClient;
    private bool isInit;
    private float initDelayTimer;

    void Awake() {
        // 開発用バーを隠す
        if (!Define.DEBUG_MODE) {
            // Outside debug mode the background bar is hidden until an ad loads.
            bgImage.gameObject.SetActive(false);
        }
    }

    void Update() {

        if(isInit) {
            return;
        }

        initDelayTimer += Time.deltaTime;
        // isInit is set at the start of Init, so the ad is requested only once.
        if(initDelayTimer >= initDelaySec) {
            Init();
        }
    }

    private void Init() {

        isInit = true;
        
        // IDの選択
        ids = anAdIds;

        m_AdClient = NativeAdClientFactory.NewClient(ids.SPOT_ID, ids.API_KEY);

        m_AdClient.LoadNativeAd((ad, code, message) => {

                if(ad != null) {
                    bgImage.gameObject.SetActive(true);

                    // 表示
                    string adTitle = ad.ShortText;
                    // With maxTitleLen 12, a 15-character ShortText becomes its first 11
                    // characters plus …, 12 characters in all.
                    if(adTitle.Length > maxTitleLen) {
                        adTitle = adTitle.Substring(0, maxTitleLen-1);
                        adTitle += "…";
                    }

                    AdSponcered.text = ad.GetAdvertisingExplicitlyText(AdvertisingExplicitly.AD);
                    AdTitle.text = adTitle;

                    // The image loads in a coroutine on this object. When it arrives it becomes a
                    // sprite covering the whole texture with a centred pivot; a null texture only
                    // logs an error.
                    StartCoroutine(
                        ad.LoadAdImage((texture) => {
                            if(texture == null) {
                                Debug.LogError("texture == null");
                            } else {
                                AdImage.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                            }
                        })
                    );

                    // Clicks are wired to clickableObj and to the sponsor label's object.
                    ad.Activate(clickableObj, AdSponcered.gameObject);

                    // アクションボタンを押されたらアイテムを消す
                    if(isClickDestroy) {
                        // With isClickDestroy set, a click destroys this whole GameObject, not
                        // only the ad fields.
                        ad.AdClicked += (object sender, System.EventArgs e) =>
                        {
                            Destroy(this.gameObject);
                        };
                    }

                    // 表示エフェクト
                    if(isUseImageEffect) {
                        PlayImageUtScale();
                    }
                    if(isUseTextEffect) {
                        StartCoroutine(PlayTextAnimaiton());
                    }

                } else {
                    Debug.LogFormat("Failed to load ad. code = {0}, message = {1}", code, message);
                }
            }
        );
    }

    private void PlayImageUtScale() {
        if(adImageUtScale != null) {
            // Resets and replays the pop-in: 0.7 seconds from zero to full scale with a bounce
            // ease, skipped when no tween is set.
            adImageUtScale.Reset();
            adImageUtScale.duration = 0.7f;
            adImageUtScale.from = new Vector3(0, 0, 0);
            adImageUtScale.to = new Vector3(1.0f, 1.0f, 1.0f);
            adImageUtScale.easeType = EaseType.easeOutBounce;
            adImageUtScale.Play(PlayDirection.Forward);
        }
    }

    private IEnumerator PlayTextAnimaiton() {
        // Types the title out one character per textEffectLetterInterval; a 5-character title at
        // 0.1 seconds is complete after about 0.5 seconds.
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
