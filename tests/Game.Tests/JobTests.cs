// One short test for each job the game offers, played as the host example plays it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests : Play
{
	[Fact]
	public void Boot_FirstLaunchOfVersionGoesThroughPush_LaterLaunchesStraightToDefault()
	{
		// The first launch of a version passes through the push scene before landing on default;
		// mark saves the log length so that only lines from the second launch are searched for
		// push.
		Launch();
		Assert.Contains("Scene loaded: push", Log);
		Assert.Equal("default", Application.loadedLevelName);
		int mark = Log.Length;
		Relaunch();
		Assert.DoesNotContain("push", Log.Substring(mark));
		Assert.Equal("default", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLaunch_ChoosingThePetStartsTheTutorialAndFillsTheTexts_AnUnansweredChoiceComesBack()
	{
		Launch();
		// Launch alone stops at the pet choice, so the relaunch checks that an unanswered choice
		// is offered again, with the select title filled and no game Canvas yet.
		Relaunch();
		Assert.Equal(S("SELECT_PANEL_TITLE", S("DEFAULT_NAME")), Text("SelectTitle"));
		Assert.Null(GameObject.Find("Canvas"));
		Do("choose red");
		Assert.Equal(S("SELECT_PANEL_CONFIRM"), Dialog.titleText.text);
		// Cancel on the confirm dialog must leave the select panel open so that the choice below
		// can be made again.
		Do("click cancel");
		Assert.NotNull(Find<PlayerSelectPanel>());
		// After OK the choice is stored in the playerType pref and used as the skeleton's skin.
		Do("choose red", "click ok");
		Assert.Equal("red", PlayerPrefs.GetString("playerType"));
		Assert.Equal("red", Find<Player>().skeletonAnimation.Skeleton.Skin);
		Assert.Equal(S("TUTO_INIT_TITLE", S("DEFAULT_NAME")), Dialog.titleText.text);
		// Two tutorial dialogs follow, first init and then feed; after both, the first-day values
		// show: size starting 2.0000, water at 100% and food at 70%.
		Do("click ok");
		Assert.Equal(S("TUTO_FEED_TITLE", S("DEFAULT_NAME")), Dialog.titleText.text);
		Do("click ok");
		Assert.Null(Dialog);
		Assert.Equal(S("UI_DAY", 1), Text("DayText"));
		Assert.StartsWith("2.0000", Text("SizeText"));
		Assert.Equal("100%", Text("WaterText"));
		Assert.Equal("70%", Text("FoodText"));
	}

	[Fact]
	public void LaterLaunch_ShowsAnUnseenNoticeOnceThenTheGrowthDialog_ResumeShowsNone()
	{
		NewGame();
		// The server answers with the list under the requested lang key, here en. The notice shows
		// with no dialog over it; its OK opens the link, and only then does the growth dialog
		// appear.
		File.WriteAllText(Notices, "{\"en\":[{\"id\":\"n1\",\"text\":\"Hello\",\"link_url\":\"http://example.invalid/n\",\"image_url\":\"\"}]}");
		Relaunch();
		Assert.Equal("Hello", Text("NoticeText"));
		Assert.Null(Dialog);
		Do("click ok");
		Assert.Contains("OpenURL: http://example.invalid/n", Log);
		Assert.Equal(S("DIALOG_GROW_TITLE", S("DEFAULT_NAME")), Dialog.titleText.text);
		Assert.Contains("analytics: appview /Boot/Day1", GoogleAnalyticsForApps.Sent);
		// The notice already seen is not shown again on relaunch, and after pause and resume, 0.1
		// s of play brings back neither a dialog nor a notice.
		Relaunch();
		Assert.Null(Find<ServerNoticeDialog>());
		Assert.Equal(S("DIALOG_GROW_TITLE", S("DEFAULT_NAME")), Dialog.titleText.text);
		Do("click ok", "pause", "resume");
		Engine.Run(0.1f);
		Assert.Null(Dialog);
		Assert.Null(Find<ServerNoticeDialog>());
	}

	[Fact]
	public void Growth_SizeAndDayFollowTheDaysSinceTheFirstSave()
	{
		NewGame();
		// After 366 days the size text reads 25.063 cm and the pet's y scale is a tenth of that,
		// 2.506; the day counter starts at 1, so it shows 367, and the pool button is present.
		Ago("firstSaveDate", 366);
		Relaunch();
		Assert.Equal(25.063, double.Parse(Text("SizeText").Replace("cm", "")), 3);
		Assert.Equal(2.506f, Find<Player>().transform.localScale.y, 3);
		Assert.NotNull(GameObject.Find("PoolButton"));
		Assert.Equal(S("UI_DAY", 367), Text("DayText"));
	}

	[Fact]
	public void Water_ChangingItCleansTheWaterBehindAFadeAndTellsTheUser()
	{
		NewGame();
		// Water reaches 0% after seven days (see RuleTests), so 3.5 days leaves 50%.
		Ago("lastWaterChangeDate", 3.5);
		Relaunch();
		Assert.Equal("50%", Text("WaterText"));
		// OK first clears the growth dialog. By 0.5 s the fade is fully opaque, by 0.6 s the water
		// is reset behind it, and 1.5 s later the water dialog appears; its OK shows an
		// interstitial.
		Do("click ok", "press water");
		Assert.Contains("PlayOneShot shine3", Log);
		Engine.Run(0.5f);
		Assert.Equal(1f, Find<CameraFade>().color.a, 1);
		Engine.Run(0.1f);
		Assert.Equal("100%", Text("WaterText"));
		Assert.Equal(0f, GameObject.Find("WaterColor").GetComponent<Image>().color.a);
		Engine.Run(1.5f);
		Assert.Equal(S("DIALOG_WATER_TITLE"), Dialog.titleText.text);
		Do("click ok");
		Assert.Contains("admob: InterstitialAd.Show", Log);
	}

	[Fact]
	public void Feeding_ThePetSwimsToTheFoodAndEatsIt()
	{
		// Food appears at about y 5.8 with a random x inside -3..3 and the same y scale as the
		// pet.
		NewGame();
		Do("press food");
		var food = Find<Food>();
		Assert.Equal(5.8f, food.transform.position.y, 1);
		Assert.InRange(food.transform.position.x, -3f, 3f);
		Assert.Equal(Find<Player>().transform.localScale.y, food.transform.localScale.y);
		var spine = Find<Player>().skeletonAnimation.AnimationState;
		// At most 2400 frames are stepped until the food is gone, so a pet that never reaches it
		// fails the asserts instead of looping forever. Eating plays eat, raises food from 70% to
		// 80%, and the sound follows within 0.2 s.
		for (int i = 0; i < 60 * 40 && Find<Food>() != null; i++) Engine.Frame();
		Assert.Equal("eat", spine.Tracks[0][0]);
		Assert.Equal("80%", Text("FoodText"));
		Engine.Run(0.2f);
		Assert.Contains("PlayOneShot eat", Log);
	}

	[Fact]
	public void Hunger_FallsFromTheSavedValueBy100PointsOverFourDays()
	{
		NewGame();
		PlayerPrefs.SetInt("hungryParam", 100);
		// From 100, two days at 100 points per four days (25 a day) gives 50; the text is read
		// after 1.1 s of play.
		Ago("lastHungryParamUpdateDate", 2);
		Engine.Run(1.1f);
		Assert.Equal("50%", Text("FoodText"));
	}

	[Fact]
	public void Death_ADeadPetIsAnnouncedAndOkStartsANewGame_MenuResetCanBeCancelled()
	{
		NewGame();
		// Reset from the menu asks first, and cancelling keeps the chosen pet.
		Do("press reset");
		Assert.Equal(S("DIALOG_RESET", S("DEFAULT_NAME")), Dialog.titleText.text);
		Do("click cancel");
		Assert.Equal("red", PlayerPrefs.GetString("playerType"));
		PlayerPrefs.SetInt("poolLv", 2);
		// poolLv 2 is set only to see the new game clear it; five days without food is past the
		// four days it takes to lose 100 points.
		Ago("lastHungryParamUpdateDate", 5);
		Relaunch();
		Assert.Null(GameObject.Find("Canvas"));
		Assert.Null(Find<Player>());
		Assert.Equal(S("DIALOG_DIE", S("DEFAULT_NAME"), S("DEFAULT_NAME")), Dialog.titleText.text);
		// OK on the death dialog clears the pet choice and the pool level, sets hunger back to 100
		// and reopens the select panel.
		Do("click ok");
		Engine.Run(0.1f);
		Assert.Contains("analytics: appview /Die/Day1", GoogleAnalyticsForApps.Sent);
		Assert.Equal("", PlayerPrefs.GetString("playerType"));
		Assert.Equal(0, PlayerPrefs.GetInt("poolLv"));
		Assert.Equal(100, PlayerPrefs.GetInt("hungryParam"));
		Assert.NotNull(Find<PlayerSelectPanel>());
	}

	[Fact]
	public void Picture_IsTakenWithoutButtonsAndShared()
	{
		NewGame();
		// The buttons are hidden while the picture is taken and are back after 0.6 s. The share
		// line holds the text, a newline, SHARE_URL_TEXT, an empty url and the saved image path.
		Do("press picture");
		Assert.Null(GameObject.Find("Buttons"));
		Engine.Run(0.6f);
		Assert.NotNull(GameObject.Find("Buttons"));
		string path = Path.Combine(Data, "screenShotNormal.png");
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path).Take(4));
		Assert.Contains("share: text=" + S("SHARE_GROW", S("DEFAULT_NAME")) + "\n" + Define.SHARE_URL_TEXT + " url= image=" + Data + "/screenShotNormal.png", Log);
	}

	[Fact]
	public void Pool_UpgradeMakesThePetSmaller_CancelChangesNothing_HiddenButtonCannotBePressed()
	{
		NewGame();
		// Before the pet has grown, the pool button opens no dialog. At day 367, cancel on the
		// pool dialog changes nothing, and OK sets pool level 1, halving the scale from 2.506 to
		// 1.253, hiding the button and returning to NORMAL within 3 s.
		Do("press pool");
		Assert.Null(Dialog);
		Ago("firstSaveDate", 366);
		Relaunch();
		Do("click ok", "press pool");
		Assert.Equal(S("DIALOG_POOL_TITLE"), Dialog.titleText.text);
		Do("click cancel", "press pool", "click ok");
		Engine.Run(3f);
		Assert.Equal(1, PlayerPrefs.GetInt("poolLv"));
		Assert.Equal(1.253f, Find<Player>().transform.localScale.y, 3);
		Assert.Null(GameObject.Find("PoolButton"));
		Assert.Equal(AppManager.STATE.NORMAL, Find<AppManager>().state);
	}

	[Fact]
	public void Rename_TypedNameWithoutLineBreaksIsSaved_CancelKeepsIt()
	{
		NewGame();
		Do("press name");
		// The name panel sits under Canvas and starts with the default name; the typed text
		// carries a \n between Bo and b, and Bob is what gets saved.
		Assert.Equal("Canvas", Find<NameInputPanel>().transform.parent.name);
		Assert.Equal(S("DEFAULT_NAME"), Find<InputField>().text);
		Do("type Bo\\nb", "click ok");
		Assert.Equal("Bob", PlayerPrefs.GetString("playerName"));
		Assert.Equal("Bob", Text("NameText"));
		// Cancel closes the panel and keeps the name Bob.
		Do("press name", "type Al", "click cancel");
		Assert.Equal("Bob", Text("NameText"));
		Assert.Null(Find<NameInputPanel>());
	}

	[Fact]
	public void Watch_HidesTheUiUntilWatchEnd()
	{
		NewGame();
		// Watch mode hides the texts and buttons and shows only the end button; ending it brings
		// the UI back and asks for an interstitial.
		Do("press watch");
		Assert.Null(GameObject.Find("Texts"));
		Assert.Null(GameObject.Find("Buttons"));
		Assert.NotNull(GameObject.Find("WatchEndButton"));
		Do("press watch_end");
		Assert.NotNull(GameObject.Find("Texts"));
		Assert.Null(GameObject.Find("WatchEndButton"));
		Assert.Contains("ShowInst:admob", Log);
	}

	[Fact]
	public void Menu_OpensWithItsTweensAndClosesAfterThem()
	{
		NewGame();
		Do("press menu");
		// The alpha tween reaches 1 within 0.4 s. After close it is mid-way at 0.1 s and the panel
		// is gone 0.3 s later, so the panel closes only once the tween has run.
		var tween = Find<uTweenAlpha>();
		Engine.Run(0.4f);
		Assert.Equal(1f, tween.value);
		Do("press menu_close");
		Engine.Run(0.1f);
		Assert.InRange(tween.value, 0.1f, 0.9f);
		Assert.NotNull(GameObject.Find("MenuPanel"));
		Engine.Run(0.3f);
		Assert.Null(GameObject.Find("MenuPanel"));
		Assert.Contains("ShowInst:admob", Log);
	}

	/// <summary>
	/// Presses upload, accepts the confirm dialog and returns the body of the dialog that follows,
	/// or null if that dialog has no body text; callers check its title.
	/// </summary>
	string Upload()
	{
		Do("press data_transfer_add");
		Assert.Equal(S("DIALOG_DATA_UP_BODY"), Dialog.titleText.text);
		Do("click ok");
		return Dialog.bodyText?.text;
	}

	[Fact]
	public void DataTransferUpload_ShowsTheServersCode_OrAnErrorWithoutServer()
	{
		NewGame();
		string body = Upload();
		Assert.Equal(S("DIALOG_TRASFER_CODE_GET_SUCCESS_TITLE"), Dialog.titleText.text);
		// The user id saved in prefs has five characters and appears in the logged request as
		// user_id.
		string userId = PlayerPrefs.GetString("USER_ID_SAVE_KEY");
		Assert.Equal(5, userId.Length);
		Assert.Contains("&user_id=" + userId, Log);
		Do("click ok");
		// Points HttpClient's default proxy away from the test server so that the next upload
		// fails; Play's constructor sets the proxy back for the next test.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");

		Upload();
		Assert.Equal(S("DIALOG_ERROR"), Dialog.titleText.text);
	}

	[Fact]
	public void DataTransferDownload_BringsNameAndDateAcross_UnknownCodeIsAnError()
	{
		NewGame();
		Do("press name", "type Rex", "click ok");
		Ago("firstSaveDate", 10);
		string body = Upload();
		// Formats the success body with | where the code goes, splits it there and removes each
		// fixed piece from the real body, leaving only the code; for example, a template "Code:
		// |!" against "Code: X7!" leaves X7.
		string code = S("DIALOG_TRASFER_CODE_GET_SUCCESS_BODY", "|").Split('|').Aggregate(body, (b, part) => part == "" ? b : b.Replace(part, ""));
		// A new data folder acts as a fresh install with no save, which the code is then read
		// into.
		Data += "-other";
		NewGame();
		Do("press data_transfer_get", "click cancel");
		Assert.Null(Find<DataTransferCodeInputPanel>());
		// An unknown code gives the input error dialog. The real code gives success, and after OK
		// the name Rex and day 11 arrive (ten days back, counted from 1).
		Do("press data_transfer_get", "type NOPE", "click ok");
		Assert.Equal(S("DIALOG_DATA_INPUT_ERROR"), Dialog.titleText.text);
		Do("click ok", "press data_transfer_get", "type " + code, "click ok");
		Assert.Equal(S("DIALOG_DATA_INPUT_SUCCESS"), Dialog.titleText.text);
		Do("click ok");
		Engine.Run(0.5f);
		Assert.Equal("Rex", Text("NameText"));
		Assert.Equal(S("UI_DAY", 11), Text("DayText"));
	}

	[Fact]
	public void Sound_OffStopsTheBgmNowAndAtTheNextStart()
	{
		NewGame();
		// Sound off is stored as 1 and stops bgm1. Sound effects then play nothing, no source
		// plays after a relaunch, and pressing the button again stores 0.
		Do("press sound");
		Assert.Equal(1, PlayerPrefs.GetInt("CONFIG_SAVE_KEYSOUND"));
		Assert.Contains("Audio: Stop bgm1", Log);
		AudioManager.Instance.PlaySe("eat");
		Assert.DoesNotContain("PlayOneShot", Log);
		int mark = Log.Length;
		Relaunch();
		Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying);
		Do("press sound");
		Assert.Equal(0, PlayerPrefs.GetInt("CONFIG_SAVE_KEYSOUND"));
	}

	[Fact]
	public void Bgm_CyclesThroughEachBgmAndOff()
	{
		NewGame();
		var label = Find<ButtonManager>().bgmConfigButtonText;
		// The label goes 1, 2, OFF and back to 1, with index 0 saved; choosing 2 plays bgm2, and
		// OFF leaves no source playing.
		Assert.Equal(S("BUTTON_BGM", "1"), label.text);
		Do("press bgm");
		Assert.Equal(S("BUTTON_BGM", "2"), label.text);
		Assert.Contains("Audio: Play bgm2", Log);
		Do("press bgm");
		Assert.Equal(S("BUTTON_BGM", "OFF"), label.text);
		Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying);
		Do("press bgm");
		Assert.Equal(S("BUTTON_BGM", "1"), label.text);
		Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_BGM_INDEX_SAVE_KEY"));
	}

	[Fact]
	public void Language_SwitchesEveryLabelAndIsKept()
	{
		NewGame();
		Assert.Equal("Water", Text("WaterLabel"));
		// The language button toggles between en and ja, saves the choice as currentLangName and
		// changes every label, including the button's own.
		Do("press lang");
		Assert.Equal("ja", PlayerPrefs.GetString("currentLangName"));
		Assert.Equal("水質", Text("WaterLabel"));
		Assert.Equal("1日目", Text("DayText"));
		Assert.Equal("日本語", Find<ButtonManager>().langConfigButtonText.text);
		Do("press lang");
		Assert.Equal("Day 1", Text("DayText"));
	}

	[Fact]
	public void Quit_AsksFirstThenSchedulesNotificationsAndQuits()
	{
		NewGame();
		// Cancel must not quit; after OK, quitting also schedules the same 55 notifications as a
		// pause.
		Do("press quit");
		Assert.Equal(S("DIALOG_QUT_APP"), Dialog.titleText.text);
		Do("click cancel");
		Assert.False(Engine.QuitRequested);
		Do("press quit", "click ok");
		Assert.True(Engine.QuitRequested);
		Assert.Equal(55, SA_Singleton<AndroidNotificationManager>.instance.Scheduled.Count);
	}

	[Fact]
	public void Notifications_PauseSchedulesHungerWaterAndWeeklyReminders_ResumeClears()
	{
		NewGame();
		Do("pause");
		var list = SA_Singleton<AndroidNotificationManager>.instance.Scheduled;
		// The list holds 4 hunger, 2 water and 49 weekly reminders. At 25 hunger points a day one
		// point lasts 3456 s, so the first at 69120 s is hunger falling 20 points from 70 to 50,
		// with one second allowed for the clock. 604800 s is a week, so the last reminder is 50
		// weeks out.
		Assert.Equal(4 + 2 + 49, list.Count);
		Assert.All(list, n => Assert.Equal(S("APP_TITLE_SHORT"), n.Title));
		Assert.Equal(S("NOTIFICATION_FEED_1", S("DEFAULT_NAME")), list[0].Message);
		Assert.InRange(list[0].Seconds, 69119, 69120);
		Assert.Equal(604800 * 50, list.Last().Seconds);
		Do("resume");
		// Resume cancels them all, emptying the same list object.
		Assert.Empty(list);
	}

	[Fact]
	public void Links_OtherAppsAndReviewOpenTheirUrls()
	{
		NewGame();
		// Each button logs OpenURL with its Define URL.
		Do("press other_apps", "press review");
		Assert.Contains("OpenURL: " + Define.OTHER_APPS_URL, Log);
		Assert.Contains("OpenURL: " + Define.AN_STORE_URL, Log);
	}

	[Fact]
	public void Ads_JapaneseFetchesTheAdTypesFromTheServer()
	{
		// With a Japanese LANG the ad types come from the server: a nend banner, an imobile
		// interstitial and an imobile native ad; ShowInst(1, 0) shows on the next frame.
		Language("ja_JP.UTF-8");
		File.WriteAllText(AdType, "{\"banner_type\":\"nend\",\"inst_type\":\"imobile\",\"nativead_type\":\"imobile\",\"dialogad_type\":\"native_nend\"}");
		NewGame();
		Assert.Contains("InitBanner:nend", Log);
		Assert.NotNull(GameObject.Find("NendBanner(Clone)"));
		Assert.NotNull(Find<IMobileInterstitial>());
		Assert.NotNull(GameObject.Find("IMobileNativeAd"));
		Find<AdManager>().ShowInst(1, 0);
		Engine.Frame();
		Assert.Contains("imobile: show inst-spot", Log);
	}

	[Fact]
	public void NativeAdPanels_ShowTheCutTitleAndNendCloseOnClick()
	{
		Language("ja_JP.UTF-8");
		File.WriteAllText(AdType, "{\"dialogad_type\":\"native_nend\"}");
		NewGame();
		// The native ad title is cut to 11 characters plus an ellipsis. A native_nend dialog ad
		// appears within 0.7 s and closes when clicked.
		Engine.Run(0.6f);
		Assert.Equal("Test ad tit…", GameObject.Find("IMobileNativeAd").transform.Find("AdTitle").GetComponent<Text>().text);
		Find<AdManager>().ShowDilaogAd(100);
		Engine.Run(0.7f);
		Assert.NotNull(Find<NendNativeAd>());
		Do("click ad");
		Assert.Null(Find<NendNativeAd>());
	}

	[Fact]
	public void PetBehaviour_TapLeavesAnEffectAndThePetSwimsThere()
	{
		NewGame();
		// Screen (320, 568) maps to the world origin (see RuleTests). Within 1200 frames the pet
		// must come within 0.1 of it, and the tap effect must be gone.
		Do("tap 320 568");
		Assert.NotNull(Find<Particle>());
		var pet = Find<Player>().transform;
		float nearest = float.MaxValue;
		for (int i = 0; i < 60 * 20; i++)
		{
			Engine.Frame();
			nearest = Math.Min(nearest, Vector2.Distance(pet.position, Vector2.zero));
		}
		Assert.True(nearest <= 0.1f, "closest " + nearest);
		Assert.Null(Find<Particle>());
	}

	[Fact]
	public void Audio_PlaysKnownClipsOnceAndFadesOut()
	{
		var audio = AudioManager.Instance;
		// An unknown BGM logs an error and plays nothing, and asking again for the BGM already
		// playing does not restart it. After a stop and 0.5 s it plays again at full volume by 1.1
		// s; after the second stop it is silent within 1.1 s. PlaySe passes its pitch on.
		audio.PlayBgm("nope");
		Assert.Contains("ERROR: BGM名[nope]が見つかりません。", Log);
		audio.PlayBgm("bgm1");
		audio.PlayBgm("bgm1");
		Assert.Equal(1, Count(Log, "Audio: Play bgm1"));
		audio.StopBgm();
		Engine.Run(0.5f);
		audio.PlayBgm("bgm1");
		Engine.Run(1.1f);
		Assert.True(audio.CurrentAudioSource.isPlaying);
		Assert.Equal(1f, audio.CurrentAudioSource.volume);
		audio.StopBgm();
		Engine.Run(1.1f);
		Assert.False(audio.CurrentAudioSource.isPlaying);
		audio.PlaySe("eat", 1.5f, 1f);
		Assert.Contains("PlayOneShot eat pitch 1.5", Log);
	}

	[Fact]
	public void Analytics_SendsOnlyOnceAnInstanceExists()
	{
		Engine.Reset();
		// Before Launch there is no instance, so /early is dropped and only the later appview and
		// event are recorded; the session start and end lines logged add up to four.
		GoogleAnalytics.Send("/early");
		Launch();
		GoogleAnalytics.Send("/late");
		GoogleAnalytics.instance.SendEvent("cat", "label", "action", 3);
		Assert.Equal(new[] { "analytics: appview /late", "analytics: event cat label action 3" }, GoogleAnalyticsForApps.Sent);
		Assert.Equal(3, Count(Log, "analytics: session start") + Count(Log, "analytics: session end") - 1);
	}

	[Fact]
	public void SceneHelpers_TimerScreenshotAndSelfDestroyingObjects()
	{
		Application.persistentDataPath = Data;
		bool called = false;
		// The timer fires between 0.9 and 1.1 s. TakeRect reports its file path, which is compared
		// using the platform separator. SelfDestroy, BgCamera and a finished Animation have all
		// removed their objects by the next frame.
		InstantTimer.Instance.Wait(1f, () => called = true);
		Engine.Run(0.9f);
		Assert.False(called);
		Engine.Run(0.2f);
		Assert.True(called);
		string shot = null;
		ScreenShot.Instance.TakeRect(new Rect(0, 0, 8, 4), path => shot = path);
		Engine.Run(0.1f);
		Assert.Equal(Path.Combine(Data, "screenShotRect.png"), shot.Replace("/", Path.DirectorySeparatorChar.ToString()));
		var self = new GameObject("self").AddComponent<SelfDestroy>();
		self.ExecDestroy();
		var cam = new GameObject("bg").AddComponent<BgCamera>();
		var anim = new GameObject("anim").AddComponent<Animation>();
		typeof(Animation).GetMethod("OnAnimationFinish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(anim, null);
		Engine.Frame();
		Assert.Null(GameObject.Find("anim"));
		Assert.Null(GameObject.Find("self"));
		Assert.Null(GameObject.Find("bg"));
	}
}
