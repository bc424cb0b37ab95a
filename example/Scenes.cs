// The scenes and prefabs of the game, built in code (the engine's scene files are not written):
// the host registers them with the engine stand-in, which builds one when it is loaded.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using uTools;

public static class Scenes
{
	/// <summary>
	/// Each pet type also names a button on the pet selection panel, which the host's choose
	/// command looks up by name.
	/// </summary>
	public static readonly string[] PetTypes = { "red", "blue", "white" };

	/// <summary>
	/// An object with no parent becomes a root of the scene; SetParent with false keeps the new
	/// object's local position, rotation and scale.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// With a key, the label also gets a TextStringReplacer holding that key; with no key it is a
	/// plain Text.
	/// </summary>
	static Text Label(string name, Transform parent, string key = null)
	{
		var text = Add<Text>(name, parent);
		if (key != null) text.gameObject.AddComponent<TextStringReplacer>().stringKey = key;
		return text;
	}

	static GameObject Prefab(string name, System.Func<GameObject> builder) { return Engine.Prefab(name, builder); }

	public static void Register()
	{
		// Scenes are registered in the order first, push, default; the host starts by loading
		// level 0.
		Engine.RegisterScene("first", () => {
			Add<FirstSceneManager>("FirstSceneManager");
			var analytics = Add<GoogleAnalytics>("GoogleAnalytics");
			analytics.profileId = "UA-TEST";
			analytics.appname = Define.APP_ID;
		});
		Engine.RegisterScene("push", () => Add<PushSceneManager>("PushSceneManager"));
		Engine.RegisterScene("default", BuildDefault);
		// This prefab is registered by its resource path, unlike the others, which are stored in
		// manager fields.
		Engine.RegisterPrefab("Prefab/ServerNoticeDialog", () => {
			var dialog = Add<ServerNoticeDialog>("ServerNoticeDialog");
			// The dialog's scale tween runs from zero to full size.
			dialog.utScale = dialog.gameObject.AddComponent<uTweenScale>();
			dialog.utScale.from = Vector3.zero;
			dialog.utScale.to = Vector3.one;
			dialog.rawImage = Add<RawImage>("NoticeImage", dialog.transform);
			dialog.bodyTextWithImage = Label("NoticeTextWithImage", dialog.transform);
			dialog.bodyTextOnly = Label("NoticeText", dialog.transform);
			return dialog.gameObject;
		});
	}

	static void BuildDefault()
	{
		// The main camera carries the CameraFade that the host's look command prints.
		var camera = Add<Camera>("Main Camera");
		camera.gameObject.AddComponent<AudioListener>();
		camera.gameObject.AddComponent<CameraFade>();

		// The UI tree is a Canvas holding Texts and Buttons groups; AppManager gets each group,
		// and PoolButton under Buttons is hidden whenever that group is.
		var canvas = new GameObject("Canvas").transform;
		var texts = new GameObject("Texts").transform;
		texts.SetParent(canvas, false);
		var buttons = new GameObject("Buttons").transform;
		buttons.SetParent(canvas, false);
		Label("WaterLabel", texts, "UI_WATER");
		Label("FoodLabel", texts, "UI_FOOD");
		Label("MenuLabel", buttons, "UI_MENU");

		// 管理クラス
		var managers = new GameObject("Managers");
		// All managers share the one Managers object, and the fields filled in below give them the
		// scene objects they work on.
		var app = managers.AddComponent<AppManager>();
		var grow = managers.AddComponent<GrowManager>();
		var water = managers.AddComponent<WaterManager>();
		var food = managers.AddComponent<FoodManager>();
		managers.AddComponent<TimeManager>();
		managers.AddComponent<ConfigManager>();
		var bgm = managers.AddComponent<BgmManager>();
		bgm.bgmNameList = new List<string> { "bgm1", "bgm2" };
		var button = managers.AddComponent<ButtonManager>();
		var transfer = managers.AddComponent<DataTransferManager>();
		var ad = managers.AddComponent<AdManager>();

		// プレイヤー
		var player = Add<Player>("Player");
		// The pet starts 3.7 units below the origin.
		player.transform.position = new Vector3(0, -3.7f, 0);
		var skeleton = Add<SkeletonAnimation>("Spine", player.transform);
		player.skeletonAnimation = skeleton;
		player.spineObj = skeleton.gameObject;
		// mousePosObj is a child named Mouth, 0.3 units above the pet's origin.
		player.mousePosObj = new GameObject("Mouth");
		player.mousePosObj.transform.SetParent(player.transform, false);
		player.mousePosObj.transform.localPosition = new Vector3(0, 0.3f, 0);
		player.nameText = Label("NameText", texts);
		// The tap effect prefab is a ParticleSystem with a Particle component on the same object.
		player.tapEffectPrefab = Prefab("TapEffect", () => Add<ParticleSystem>("TapEffect").gameObject.AddComponent<Particle>().gameObject);

		app.player = player.gameObject;
		app.uiCanvas = canvas.gameObject;
		app.texts = texts.gameObject;
		app.buttons = buttons.gameObject;
		// WatchEndButton is a text label that starts inactive.
		app.watchEndButton = Label("WatchEndButton", canvas).gameObject;
		app.watchEndButton.SetActive(false);
		app.playerSelectPanelPrefab = Prefab("PlayerSelectPanel", () => {
			var panel = Add<PlayerSelectPanel>("PlayerSelectPanel");
			panel.titleText = Label("SelectTitle", panel.transform);
			// One Button is added per pet type, named red, blue and white, as a child of the
			// panel.
			foreach (var type in PetTypes) Add<Button>(type, panel.transform);
			return panel.gameObject;
		});

		grow.player = player.gameObject;
		grow.dayText = Label("DayText", texts);
		grow.sizeText = Label("SizeText", texts);
		grow.poolChangeButton = Add<Button>("PoolButton", buttons);
		water.waterText = Label("WaterText", texts);
		// The name of this image, WaterColor, is how the host's look command finds the water tint.
		water.watarColorCoverImage = Add<Image>("WaterColor", canvas);
		food.foodText = Label("FoodText", texts);
		food.foodPrefab = Prefab("Food", () => Add<Food>("Food").gameObject);

		button.menuPanel = new GameObject("MenuPanel");
		button.menuPanel.transform.SetParent(canvas, false);
		// The menu panel's fade list has a single alpha tween, on MenuBack, lasting 0.3 seconds.
		button.menuPanelUTList = new List<uTweenAlpha> { Add<Image>("MenuBack", button.menuPanel.transform).gameObject.AddComponent<uTweenAlpha>() };
		button.menuPanelUTList[0].duration = 0.3f;
		button.bgmConfigButtonText = Label("BgmButtonText", button.menuPanel.transform);
		button.soundConfigButtonText = Label("SoundButtonText", button.menuPanel.transform);
		button.langConfigButton = new GameObject("LangButton");
		button.langConfigButton.transform.SetParent(button.menuPanel.transform, false);
		button.langConfigButtonText = Label("LangButtonText", button.langConfigButton.transform);
		button.quitButton = Label("QuitButton", button.menuPanel.transform).gameObject;
		button.nameInputPanelPrefab = Prefab("NameInputPanel", () => {
			var panel = Add<NameInputPanel>("NameInputPanel");
			panel.inputField = Add<InputField>("InputField", panel.transform);
			// Each change to the field's text is passed to the panel's OnTextChange; the new value
			// itself is discarded.
			panel.inputField.onValueChanged = _ => panel.OnTextChange();
			return panel.gameObject;
		});
		transfer.codeInputPanelPrefab = Prefab("CodeInputPanel", () => {
			var panel = Add<DataTransferCodeInputPanel>("CodeInputPanel");
			panel.inputField = Add<InputField>("InputField", panel.transform);
			// The transfer code panel is wired the same way as the name panel.
			panel.inputField.onValueChanged = _ => panel.OnTextChange();
			return panel.gameObject;
		});

		// 広告
		ad.admobBannerPrefab = Prefab("AdmobBanner", () => Add<AdmobBanner>("AdmobBanner").gameObject);
		ad.admobInstPrefab = Prefab("AdmobInterstitial", () => Add<AdmobInterstitial>("AdmobInterstitial").gameObject);
		// The i-mobile spot ids here are fixed test values.
		ad.imobileBannerPrefab = Prefab("IMobileBanner", () => { var b = Add<IMobileBanner>("IMobileBanner"); b.AnIMobileAdIds = new IMobileAdIds { spotId = "banner-spot" }; return b.gameObject; });
		ad.imobileInstPrefab = Prefab("IMobileInterstitial", () => { var i = Add<IMobileInterstitial>("IMobileInterstitial"); i.AnIMobileAdIds = new IMobileAdIds { spotId = "inst-spot" }; return i.gameObject; });
		ad.nendBannerPrefab = Prefab("NendBanner", () => Add<NendUnityPlugin.AD.NendAdBanner>("NendBanner").gameObject);
		ad.nendInstPrefab = Prefab("NendInterstitial", () => Add<NendInterstitial>("NendInterstitial").gameObject);
		ad.nendInstFullPrefab = Prefab("NendInterstitialFull", () => Add<NendInterstitialFull>("NendInterstitialFull").gameObject);
		// With no parent, the i-mobile native ad prefab is built as a root with its image effect
		// on.
		ad.initNativeAdImobilePrefab = Prefab("IMobileNativeAd", () => IMobileNative(null).gameObject);
		ad.initNativeAdNendPrefab = Prefab("NendNativeAd", () => {
			var n = Add<NendNativeAd>("NendNativeAd");
			n.bgImage = Add<Image>("DevBar", n.transform);
			n.AdTitle = Label("AdTitle", n.transform);
			n.AdDescription = Label("AdDescription", n.transform);
			n.AdSponcered = Label("AdSponsored", n.transform);
			n.AdImage = Add<Image>("AdImage", n.transform);
			n.adImageUtScale = n.AdImage.gameObject.AddComponent<uTweenScale>();
			// The image is the clickable object, so the host's click ad command finds the ad
			// through it.
			n.clickableObj = n.AdImage.gameObject;
			// One chained assignment turns on destroy-on-click and both effects.
			n.isClickDestroy = n.isUseImageEffect = n.isUseTextEffect = true;
			n.initDelaySec = 0.5f;
			return n.gameObject;
		});
		// A second i-mobile native ad is built directly under the canvas and given both to
		// AppManager and to AdManager's native ad list.
		var native = IMobileNative(canvas);
		app.nativeAd = native.gameObject;
		ad.nativeAdObjList.Add(native.gameObject);
	}

	static IMobileNativeAd IMobileNative(Transform parent)
	{
		var n = Add<IMobileNativeAd>("IMobileNativeAd", parent);
		n.bgImage = Add<Image>("DevBar", n.transform);
		n.AdTitle = Label("AdTitle", n.transform);
		n.AdDescription = Label("AdDescription", n.transform);
		n.AdSponcered = Label("AdSponsored", n.transform);
		n.AdImage = Add<RawImage>("AdImage", n.transform);
		n.adImageUtScale = n.AdImage.gameObject.AddComponent<uTweenScale>();
		n.AnIMobileAdIds = new IMobileAdIds { spotId = "native-spot" };
		// The image effect depends on placement: the prefab, with no parent, gets true, and the
		// copy under the canvas gets false.
		n.isUseImageEffect = parent == null;
		n.initDelaySec = 0.5f;
		return n;
	}
}
