/*
 * Drives the main screen as a frame-by-frame state machine held in the public state property.
 * Other code, such as the button handler and dialog callbacks, asks for work by setting state.
 * Update then does that work and moves to WAITING or CANT_UPDATE_WAITING until a callback sets the
 * next state. Start chooses player selection on first boot and START otherwise, and a return from
 * the background sets RESUME; both lead to the alive check, which ends in NORMAL or DIE. DIE leads
 * through a dialog to RESET, which clears saved progress and reloads the scene. Local
 * notifications are cleared when play resumes and registered again on pause or quit.
 */
using System;
using UnityEngine;
using SocialConnector;

public class AppManager : MonoBehaviour
{
    public GameObject player;
    public GameObject uiCanvas;
    /// <summary>
    /// buttons is hidden while a picture is taken; buttons, texts and nativeAd are all hidden in
    /// watch mode, and watchEndButton is shown only then.
    /// </summary>
    public GameObject buttons;
    public GameObject texts;
    public GameObject watchEndButton;

    // 初回起動時
    public GameObject playerSelectPanelPrefab;

    // 広告
    public GameObject nativeAd;

    // 状態
    public STATE state {
        get;
        set;
    }

    // 各種マネージャー
    private GrowManager growManager;
    private WaterManager waterManager;
    private FoodManager foodManager;
    private Player playerClass;
    private AdManager adManager;

    // 変数
    private float updateIntervalCount = 0.0f;
    private float AD_SHOW_INTERVAL_SEC = 60.0f;
    private bool isWatchMode = false;

    // セーブ
    private string firstBootFlagSaveKey = "firstBootFlag";

    void Awake()
    {
        // ゲーム設定
        QualitySettings.vSyncCount = 0;
        // Unity ignores targetFrameRate while vSync is on, which is why vSyncCount is set to 0
        // first; the loop then aims at 60 frames per second.
        Application.targetFrameRate = 60;

        // マネージャークラス
        growManager = FindObjectOfType<GrowManager>();
        // The managers are looked up in Awake, so the fields are set before this object's Start or
        // Update uses them.
        waterManager = FindObjectOfType<WaterManager>();
        foodManager = FindObjectOfType<FoodManager>();
        playerClass = FindObjectOfType<Player>();
        adManager = FindObjectOfType<AdManager>();
    }

    void Start()
    {
        // プレイヤーの名前入れ
        if(PlayerPrefs.GetInt(firstBootFlagSaveKey) != 1) {
            // A saved value other than 1, including the default 0 for a missing key, counts as a
            // first boot. RESET writes 0 back, so the reloaded scene goes through player selection
            // again.
            PlayerPrefs.SetInt(firstBootFlagSaveKey, 1);
            StartPlayerSelect();
            state = STATE.PLAYER_SELECT;
        } else {
            state = STATE.START;
        }

        // メインに戻ったらここで曲再生
        FindObjectOfType<BgmManager>().PlayCurrentBgm();
    }

    void Update()
    {
        // updateIntervalCount is held at zero in every state except NORMAL, so its count starts
        // over whenever play returns to NORMAL.
        if(state != STATE.NORMAL) {
            updateIntervalCount = 0;
        }

        switch (state)
        {
            // PLAYER_SELECT, NORMAL, WAITING and CANT_UPDATE_WAITING do nothing here; they end
            // only when other code sets state.
            case STATE.PLAYER_SELECT:

                break;

            case STATE.NEW:
                // ShowNewDialog sets NEW. This case switches to NORMAL at once and refreshes size,
                // day, water colour and food text, without the notice check that START runs.
                state = STATE.NORMAL;
                growManager.updatePlayerSizeOnly();
                growManager.updateDayText();
                waterManager.updateWaterColor();
                foodManager.updateFoodText();
                break;

            case STATE.START:
            case STATE.RESUME:

                // Pending notifications are cleared as soon as the app runs again; they are
                // registered anew on the next pause or quit.
                Notification.ResetAllLocalNotifications();

                // プレイヤー未選択
                if(FindObjectOfType<Player>().GetPlayerType() == string.Empty) {
                    // An empty player type sends the app back to player selection. Returning here
                    // skips the alive check and leaves state at PLAYER_SELECT.
                    StartPlayerSelect();
                    return;

                }

                // Water and food must both report alive. If either does not, the displays are
                // still refreshed and DIE is handled on the next frame.
                if(waterManager.isAlive() && foodManager.isAlive()) {

                    // お知らせチェック
                    if(state == STATE.START) {
                        // Only START checks the server notice. When the callback reports false, a
                        // dialog ad is shown, and the size update runs inside the callback after
                        // the check. The state change below does not wait for this callback.
                        ServerNotice.Instance.CheckServerNotice((result)=>{
                            if(!result) {
                                adManager.ShowDilaogAd(100);
                            }
                            growManager.updatePlayerSizeAndDispDialog();
                        });
                    } else {

                        // RESUME only updates the player size, with no notice check.
                        growManager.updatePlayerSizeOnly();

                    }

                    state = STATE.NORMAL;
                    growManager.updateDayText();
                    waterManager.updateWaterColor();
                    foodManager.updateFoodText();

                    // Each START or RESUME that passes the alive check sends a boot page view
                    // tagged with the day, for example /Boot/Day3 on day 3.
                    GoogleAnalytics.Send ("/Boot/Day" + growManager.getDay());

                } else {
                    waterManager.updateWaterColor();
                    foodManager.updateFoodText();
                    state = STATE.DIE;
                }

                break;

            case STATE.NORMAL:

                break;

            case STATE.WATER_CHANGE:
                // Setting WAITING before changeWater makes this case run once; state stays WAITING
                // until other code sets it again.
                state = STATE.WAITING;
                waterManager.changeWater();
                break;

            case STATE.WATER_CHANGE_END:
                // 水の交換終了ダイアログ
                _showWaterChangeEndDialog();
                // The end dialog is opened here, and state returns to NORMAL without waiting for
                // the dialog to close.
                state = STATE.NORMAL;
                break;

            case STATE.PICTURE:
                // WAITING blocks a second capture; the screenshot callback in _takePicture sets
                // NORMAL again.
                state = STATE.WAITING;
                _takePicture();
                break;

            case STATE.POOL_LV_UP:
                // A no answer in the pool dialog returns to NORMAL; a yes answer calls
                // incrementPoolLv and leaves state unchanged here.
                state = STATE.WAITING;
                _showPoolLvUpDialog();
                break;

            case STATE.DIE:
                // The canvas and the player are hidden and CANT_UPDATE_WAITING is set before the
                // die dialog opens, so that dialog is the only way forward; its callback sets
                // RESET.
                uiCanvas.SetActive(false);
                player.SetActive(false);
                waterManager.updateWaterColor();
                foodManager.updateFoodText();
                state = STATE.CANT_UPDATE_WAITING;
                _showDieDialog();
                break;

            case STATE.RESET:
                // All three managers and the player data are cleared, the first-boot flag is set
                // back to 0, and the scene is reloaded, so the new scene starts as on a first
                // boot.
                growManager.reset();
                waterManager.reset();
                foodManager.reset();
                playerClass.ResetPlayerType();
                playerClass.SetPlayerName(string.Empty);

                PlayerPrefs.SetInt(firstBootFlagSaveKey, 0);
                adManager.HideBanner();

                // 再生成
                Application.LoadLevel(Application.loadedLevel);

                break;

            case STATE.WAITING:
                break;

            case STATE.CANT_UPDATE_WAITING:
                break;
        }

    }

    // 起動時のプレイヤー選択
    private void StartPlayerSelect() {

        // Creates the selection panel and hides the main canvas; ShowNewDialog makes the canvas
        // visible again.
        Instantiate(playerSelectPanelPrefab);
        uiCanvas.SetActive(false);
        state = STATE.PLAYER_SELECT;
    }

    // 新規開始
    public void ShowNewDialog() {

        // Shows the canvas again, chains two tutorial dialogs and ends by setting NEW, so the next
        // Update refreshes the displays.
        uiCanvas.SetActive(true);

        string defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");
        SetDialogNomralLabel();
        DialogManager.Instance.ShowSubmitDialog(
            StringMasterManager.Instance.Get("TUTO_INIT_TITLE", defaultName),
            StringMasterManager.Instance.Get("TUTO_INIT_BODY", defaultName),
            (result) => {

                // エサの催促
                SetDialogNomralLabel();
                // The feeding prompt opens from the first dialog's callback, so it appears only
                // after the first dialog is dismissed; its own callback does nothing.
                DialogManager.Instance.ShowSubmitDialog(
                    StringMasterManager.Instance.Get("TUTO_FEED_TITLE", defaultName),
                    StringMasterManager.Instance.Get("TUTO_FEED_BODY", defaultName),
                    (nextresult) => {
                    }
                );
            }
        );


        // These lines run at once, not after the dialogs close: the water starts clean, and NEW is
        // handled on the next frame while the dialogs are still open.
        waterManager.SetWaterCleen();
        state = STATE.NEW;

    }

    // 水の交換終了ダイアログ
    private void _showWaterChangeEndDialog() {

        SetDialogNomralLabel();
        DialogManager.Instance.ShowSubmitDialog(
            StringMasterManager.Instance.Get("DIALOG_WATER_TITLE"),
            StringMasterManager.Instance.Get("DIALOG_WATER_BODY"),
            (result) => {
                // Answering shows either the review request or, when that is not opened, an
                // interstitial through ShowInst(1, 0), never both.
                if(!_showReviewDialog()) {
                    adManager.ShowInst(1, 0);
                }
            }

        );
    }

    // レビューのお願いダイアログ
    private bool _showReviewDialog() {

        // Returns true only when the review dialog is actually opened. Example: on day 10 with no
        // saved flag, Random.Range(0, 2) gives 0 or 1, so the dialog opens half the time. On day
        // 6, or once the flag is 1, the method returns false at once.
        string reviewFlagName = "reviewFlag";

        // 一度ダイアログを出したらもう出さない
        if(PlayerPrefs.GetInt(reviewFlagName, 0) != 0) {
            return false;
        }

        // 日数で出すかどうかを決める
        if(growManager.getDay() < 7) {
            return false;
        }

        // ランダムで出す
        var random = UnityEngine.Random.Range(0, 2);
        if(random != 0) {
            return false;
        }

        SetDialogReviewLabel();
        DialogManager.Instance.ShowSelectDialog(
            StringMasterManager.Instance.Get("DIALOG_REVIEW_TITLE"),
            StringMasterManager.Instance.Get("DIALOG_REVIEW_BODY"),
            (result) => {

                // ダイアログ表示フラグを立てる
                PlayerPrefs.SetInt(reviewFlagName, 1);

                // 解析用パラメータ送信
                GoogleAnalytics.Send("/ReviewDialog/" + (result ? "yes" : "no"));
                // The flag is saved for either answer, so the request appears at most once; only a
                // yes opens the store page.
                if(result) {
                    Application.OpenURL(Define.AN_STORE_URL);
                }
            }
        );

        return true;

    }

    // 死亡ダイアログ
    private void _showDieDialog() {

        // The saved player name and the default name both go into the DIALOG_DIE string.
        // Confirming sends the day reached and sets RESET for the next Update.
        string playerName = playerClass.GetPlayerName();

        string defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");
        SetDialogNomralLabel();
        DialogManager.Instance.ShowSubmitDialog(
            StringMasterManager.Instance.Get("DIALOG_DIE", playerName, defaultName),
            (result) => {
                GoogleAnalytics.Send("/Die/Day" + growManager.getDay());
                state = STATE.RESET;
            }

        );

    }

    // アプリ画面切り替わり
    void OnApplicationPause(bool pauseStatus) {
        // Unity calls this with true when the app goes to the background and with false when it
        // returns.
        Debug.Log("OnApplicationPause:" + pauseStatus);

        if(pauseStatus) {

            // Going to the background schedules notifications from the current food and water
            // levels.
            _registerLocalNotifications();

        } else {
            // Returning sets RESUME for Update. This is skipped during player selection, because
            // RESUME there would find no player type and create a second selection panel.
            if(state != STATE.PLAYER_SELECT) {
                state = STATE.RESUME;
            }

        }

    }

    // 写真を撮る
    private void _takePicture() {

        // ボタンを消す
        buttons.SetActive(false);

        // The buttons are hidden before the capture and shown again in the callback. The share
        // text gets the common link text on a new line, and state returns to NORMAL only after
        // Share is called.
        ScreenShot.Instance.Take((imagePath) => {

            // ボタン再表示
            buttons.SetActive(true);

            // シェア
            string playerName = FindObjectOfType<Player>().GetPlayerName();
            string shareText = StringMasterManager.Instance.Get("SHARE_GROW", playerName);

            // 共通シェアテキスト
            shareText += "\n" + Define.SHARE_URL_TEXT;

            SocialConnector.SocialConnector.Share(shareText, string.Empty, imagePath);
            state = STATE.NORMAL;

        });

    }

    // プール拡張
    private void _showPoolLvUpDialog() {

        string defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");
        SetDialogNomralLabel();
        DialogManager.Instance.ShowSelectDialog(
            StringMasterManager.Instance.Get("DIALOG_POOL_TITLE"),
            StringMasterManager.Instance.Get("DIALOG_POOL_BODY", defaultName),
            (result) => {
                if(result) {
                    growManager.incrementPoolLv();
                } else {
                    state = STATE.NORMAL;
                }
            }

        );
    }

    // ローカル通知を登録
    private void _registerLocalNotifications() {

        // Clears all pending notifications and registers them again, with ids counting up from 0.
        var playerName = playerClass.GetPlayerName();

        Notification.ResetAllLocalNotifications();

        int id = 0;

        // 空腹
        double noticeSeconds = foodManager.getHungryNoticeSeconds(50);
        // Food warnings use the thresholds 50, 25, 10 and 5. Each is skipped when
        // getHungryNoticeSeconds returns 0 or less, and the ids stay consecutive because id grows
        // only when a notification is registered.
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_FEED_1", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        noticeSeconds = foodManager.getHungryNoticeSeconds(25);
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_FEED_2", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        noticeSeconds = foodManager.getHungryNoticeSeconds(10);
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_FEED_3", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        noticeSeconds = foodManager.getHungryNoticeSeconds(5);
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_FEED_4", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        // 水質
        noticeSeconds = waterManager.getHalfWaterQualitySeconds();
        // Both water warnings follow the same rule: a delay of 0 or less registers nothing.
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_WATER_1", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        noticeSeconds = waterManager.getNearDeathWaterQualitySeconds();
        if(noticeSeconds > 0) {
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_WATER_2", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

        // 忘れないように
        for(var i = 2; i <= 50; i++) {
            // i runs from 2 to 50, which gives 49 reminders. 604800 seconds is seven days, so the
            // first reminder fires after 1209600 seconds (two weeks) and the last after 50 weeks.
            // With all six warnings present, the ids end at 54.
            noticeSeconds = 604800 * i; // 一週間ごと
            string receiveMessage = StringMasterManager.Instance.Get("NOTIFICATION_REMEMBER", playerName);
            Notification.RegisterLocalNotification(id++, noticeSeconds, receiveMessage);
        }

    }

    // 観察モード
    public void SetWatchMode(bool flag) {
        // Watch mode hides texts, buttons and the native ad and shows only the end button. Leaving
        // it restores them and shows an interstitial through ShowInst(1, 0).
        texts.gameObject.SetActive(!flag);
        buttons.gameObject.SetActive(!flag);
        nativeAd.gameObject.SetActive(!flag);
        watchEndButton.gameObject.SetActive(flag);

        isWatchMode = flag;
        updateIntervalCount = 0;

        if(!flag) {
            adManager.ShowInst(1, 0);
        }
    }

    // 終了
    public void QuitApp() {

        // Notifications are registered before quitting, just as on a pause.
        _registerLocalNotifications();
        Application.Quit();
    }


    /// <summary>
    /// Every dialog opened in this class is preceded by one of these label setters: normal for most
    /// dialogs, review for the review request.
    /// </summary>
    public void SetDialogNomralLabel() {
        Dialog.SetNormalLabel();
    }

    public void SetDialogReviewLabel() {
        Dialog.SetReviewLabel();
    }

    /// <summary>
    /// NONE and NEW_WAITING have no case in Update, so state with either value does nothing there.
    /// </summary>
    public enum STATE {
        NONE,
        PLAYER_SELECT,
        NEW,
        NEW_WAITING,
        START,
        RESUME,
        NORMAL,
        WAITING,
        CANT_UPDATE_WAITING,
        WATER_CHANGE,
        WATER_CHANGE_END,
        PICTURE,
        POOL_LV_UP,
        DIE,
        RESET,
    }
}
