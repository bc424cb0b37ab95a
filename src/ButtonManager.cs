/*
 * Routes every UI button press, named by a string, to its action. Presses are ignored unless
 * AppManager is in NORMAL. Water, picture and pool only set a state that AppManager.Update carries
 * out on its next frame; the other buttons act directly or through confirmation dialogs. The class
 * also fades the menu panel in and out with its uTweenAlpha list and keeps the BGM and language
 * button labels up to date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class ButtonManager : MonoBehaviour {

    // データ転送
    public List<GameObject> dataTransferButtons = new List<GameObject>();

    // ボタン押された時の点滅するパネルメニュー
    public GameObject menuPanel;
    public List<uTweenAlpha> menuPanelUTList;

    // オプションのテキスト
    public Text bgmConfigButtonText;
    public Text soundConfigButtonText;
    public Text langConfigButtonText;

    // 名前変更
    public GameObject nameInputPanelPrefab;

    public GameObject quitButton;
    public GameObject langConfigButton;

    private Player player;
    private AppManager appManager;

    void Start() {

        appManager = FindObjectOfType<AppManager>();

        // The labels are filled and the menu panel is hidden at startup; when Define.IS_JP_ONLY is
        // set, the language button is hidden too.
        UpdateBgmConfigButtonText();
        UpdateLangConfigButtonText();
        menuPanel.SetActive(false);

        if(Define.IS_JP_ONLY) {
            langConfigButton.SetActive(false);
        }
    }

    public void OnButtonInput(string buttonName) {

        // Every button, menu and watch_end included, does nothing unless state is NORMAL.
        if(appManager.state != AppManager.STATE.NORMAL) {
            return;
        }

        // 計測
        if(buttonName != "food") {
            // Every press except food sends a page view with the button name, for example
            // /Button/water.
            GoogleAnalytics.Send ("/Button/" + buttonName);
        }

        string defaultName;

        switch(buttonName) {
            // 水変え
            case "water":
                // These three buttons only set a state. AppManager.Update does the work on its
                // next frame, and further presses are ignored until NORMAL returns.
                appManager.state = AppManager.STATE.WATER_CHANGE;
                break;

            // 写真
            case "picture":
                appManager.state = AppManager.STATE.PICTURE;
                break;

            // プール拡張
            case "pool":
                appManager.state = AppManager.STATE.POOL_LV_UP;
                break;

            // エサ
            case "food":
                FindObjectOfType<FoodManager>().PostFood();
                break;

            // オプション
            case "option":

                break;

            // リセット
            case "reset":
                appManager.SetDialogNomralLabel();
                defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");
                // The reset happens only after a yes answer; AppManager then clears the saved data
                // and reloads the scene.
                DialogManager.Instance.ShowSelectDialog(
                    StringMasterManager.Instance.Get("DIALOG_RESET", defaultName),
                    (result) => {
                        if(result) {
                            appManager.state = AppManager.STATE.RESET;
                        }
                    }

                );
                break;

            // 名前変更
            case "name":
                CloseMenuPanel();
                // The name panel is parented to the object named Canvas with worldPositionStays
                // false, so it keeps its prefab layout relative to the canvas.
                var nameInput = Instantiate(nameInputPanelPrefab);
                nameInput.transform.SetParent(GameObject.Find("Canvas").transform, false);
                break;

            // 観察モード
            case "watch":
                appManager.SetWatchMode(true);
                break;

            // 観察モード終了
            case "watch_end":
                appManager.SetWatchMode(false);
                break;

            // メニュー
            case "menu":
                menuPanel.SetActive(true);
                // The panel is activated before its fades play forward, so the fade-in can be
                // seen.
                foreach(var ut in menuPanelUTList) {
                    ut.Play(PlayDirection.Forward);
                }
                break;

            // メニューを閉じる
            case "menu_close":
                CloseMenuPanel();

                // Closing the menu also shows an interstitial through ShowInst(1, 0).
                FindObjectOfType<AdManager>().ShowInst(1, 0);

                break;

            // データ転送
            case "data_transfer_add":
                FindObjectOfType<DataTransferManager>().AddData();
                break;

            case "data_transfer_get":
                CloseMenuPanel();
                FindObjectOfType<DataTransferManager>().StartGetData();
                break;

            // 他のアプリ
            case "other_apps":
                Application.OpenURL(Define.OTHER_APPS_URL);
                break;

            // サウンド
            case "sound":
                FindObjectOfType<ConfigManager>().ToggleConfigFlag(ConfigManager.TYPE.SOUND);
                UpdateSoundConfigButtonText();
                break;

             // BGM
            case "bgm":
                // The index is advanced before playback and before the label refresh, so both
                // follow the new slot, including the OFF slot, which stops the music.
                FindObjectOfType<BgmManager>().ProgressCurrentBgmIndex();
                FindObjectOfType<BgmManager>().PlayCurrentBgm();
                UpdateBgmConfigButtonText();
                break;

            case "review":
                Application.OpenURL(Define.AN_STORE_URL);
                break;

            // 終了
            case "quit":
                appManager.SetDialogNomralLabel();
                DialogManager.Instance.ShowSelectDialog(
                    StringMasterManager.Instance.Get("DIALOG_QUT_APP"),
                    (result) => {
                        if(result) {
                            appManager.QuitApp();
                        }
                    }
                );
                break;

            // 言語変更
            case "lang":

                // After the language switch, every TextStringReplacer reads its string again; the
                // day text is refreshed separately through GrowManager.
                StringMasterManager.Instance.ChangeCurrentLangName();
                UpdateLangConfigButtonText();
                foreach(var txt in FindObjectsOfType<TextStringReplacer>()) {
                    txt.Refresh();
                }

                // この関数を叩いた後のテキスト更新
                FindObjectOfType<GrowManager>().updateDayText();

                break;
        }
    }

    void CloseMenuPanel() {

        // The fades play in reverse, and the panel is deactivated only after the first tween's
        // duration, so the fade-out can be seen. menuPanelUTList must hold at least one tween.
        foreach(var ut in menuPanelUTList) {
            ut.Play(PlayDirection.Reverse);
        }

        InstantTimer.Instance.Wait(menuPanelUTList[0].duration, () => {
            menuPanel.SetActive(false);
        });

    }

    // オプションのテキスト更新

    private void UpdateBgmConfigButtonText() {
        // Formats BUTTON_BGM with ON, OFF or the 1-based track number from BgmManager.
        var bgm = StringMasterManager.Instance.Get("BUTTON_BGM", FindObjectOfType<BgmManager>().GetCurrentBgmNoText());
        bgmConfigButtonText.text = bgm;
    }

    private void UpdateSoundConfigButtonText() {

    }

    private void UpdateLangConfigButtonText() {
        var langName = StringMasterManager.Instance.Get("LANG_NAME");
        langConfigButtonText.text = langName;
    }
}
