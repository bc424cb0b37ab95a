// The rules, branches and error paths the jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : Play
{
	[Fact]
	public void Water_AWeekOldWaterKillsThePet()
	{
		NewGame();
		// Water left seven days reaches 0% (3.5 days gave 50%), and the pet is dead on launch: the
		// state is CANT_UPDATE_WAITING and the die dialog shows.
		Ago("lastWaterChangeDate", 7);
		Relaunch();
		Assert.Equal("0%", Find<WaterManager>().waterText.text);
		Assert.Equal(AppManager.STATE.CANT_UPDATE_WAITING, Find<AppManager>().state);
		Assert.Equal(S("DIALOG_DIE", S("DEFAULT_NAME"), S("DEFAULT_NAME")), Dialog.titleText.text);
	}

	[Fact]
	public void Hunger_EatingIsCappedAt100_NoticesOnlyForLevelsStillAhead()
	{
		NewGame();
		PlayerPrefs.SetInt("hungryParam", 95);
		// Eating adds 10 (70 to 80 in JobTests), but from 95 the value stops at 100.
		Find<FoodManager>().EatFood();
		Assert.Equal("100%", Text("FoodText"));
		PlayerPrefs.SetInt("hungryParam", 20);
		// Water four days old leaves only the second water reminder still ahead.
		Ago("lastWaterChangeDate", 4);
		Do("pause");
		var list = SA_Singleton<AndroidNotificationManager>.instance.Scheduled;
		// From 20 at 3456 s per point, 34560 s is 10 points and 51840 s is 15, so only the notices
		// at hunger 10 and 5 remain, the first being FEED_3. Adding one water and 49 weekly
		// reminders gives 52, and list[2] is the water one.
		Assert.Equal(new[] { 34560, 51840 }, list.Take(2).Select(n => n.Seconds));
		Assert.Equal(S("NOTIFICATION_FEED_3", S("DEFAULT_NAME")), list[0].Message);
		Assert.Equal(S("NOTIFICATION_WATER_2", S("DEFAULT_NAME")), list[2].Message);
		Assert.Equal(2 + 1 + 49, list.Count);
	}

	[Fact]
	public void Growth_ScaleIsSizeOverPoolLevelPlusOne_FlipKept()
	{
		NewGame();
		Ago("firstSaveDate", 366);
		// Pool level 1 halves the 366-day scale, 2.506 / (1 + 1) = 1.253, and isFlip turns x
		// negative; 0.6 s of play lets the pet apply it.
		PlayerPrefs.SetInt("poolLv", 1);
		Find<Player>().isFlip = true;
		Engine.Run(0.6f);
		var scale = Find<Player>().transform.localScale;
		Assert.Equal(-1.253f, scale.x, 3);
		Assert.Equal(1.253f, scale.y, 3);
		Assert.Null(GameObject.Find("PoolButton"));
	}

	[Fact]
	public void Bgm_WithOneBgmTheLabelIsOnOrOff()
	{
		// With a single BGM the label reads ON or OFF instead of a number, and the index steps ON,
		// OFF, ON.
		Application.persistentDataPath = Data;
		var bgm = new GameObject("bgm").AddComponent<BgmManager>();
		bgm.bgmNameList = new List<string> { "bgm1" };
		Assert.Equal("ON", bgm.GetCurrentBgmNoText());
		bgm.ProgressCurrentBgmIndex();
		Assert.Equal("OFF", bgm.GetCurrentBgmNoText());
		Assert.False(bgm.IsBgmAbailable());
		bgm.ProgressCurrentBgmIndex();
		Assert.Equal("ON", bgm.GetCurrentBgmNoText());
	}

	[Fact]
	public void Ads_ShowInstShowsEveryPerCountthCallAfterTheDelay()
	{
		NewGame();
		var ads = Find<AdManager>();
		// With count 3 only the third call shows anything, and only after its 0.5 s delay: nothing
		// at 0.4 s, one show at 0.6 s.
		ads.ShowInst(3, 0.5f);
		ads.ShowInst(3, 0.5f);
		Assert.DoesNotContain("ShowInst", Log);
		ads.ShowInst(3, 0.5f);
		Engine.Run(0.4f);
		Assert.DoesNotContain("InterstitialAd.Show", Log);
		Engine.Run(0.2f);
		Assert.Equal(1, Count(Log, "admob: InterstitialAd.Show"));
	}

	[Fact]
	public void Ads_EmptyAnswerAndFailedFetchKeepTheDefaults_OtherLanguagesHaveNoNativeOrDialogAds()
	{
		// In Japanese, the [] answer keeps the admob banner and the imobile native ad, a deleted
		// file (failed fetch) still gives admob, and a dialog ad goes to imobile. In English there
		// is no native ad, and a dialog ad logs nothing.
		Language("ja_JP.UTF-8");
		NewGame();
		Assert.Contains("InitBanner:admob", Log);
		Assert.NotNull(GameObject.Find("IMobileNativeAd"));
		File.Delete(AdType);
		int mark = Log.Length;
		Relaunch();
		Assert.Contains("InitBanner:admob", Log.Substring(mark));
		Find<AdManager>().ShowDilaogAd(100);
		Assert.Contains("imobile: show YOUR_IMOBILE_SPOT_ID", Log);
		Language("en_US.UTF-8");
		Relaunch();
		Assert.Null(GameObject.Find("IMobileNativeAd"));
		mark = Log.Length;
		Find<AdManager>().ShowDilaogAd(100);
		Assert.Equal("", Log.Substring(mark));
	}

	[Fact]
	public void Ads_BannerShowAndHideGoToTheChosenNetwork()
	{
		NewGame();
		Engine.Frame();
		Find<AdManager>().HideBanner();
		Find<AdManager>().ShowBanner();
		Assert.Contains("admob: BannerView.Hide", Log);
		Assert.Contains("admob: BannerView.Show", Log);
	}

	[Fact]
	public void Notice_AlreadySeenNoticesAreSkipped_AnImageNoticeUsesTheImageLayout()
	{
		NewGame();
		// A notice whose serverNoticeResult_ pref for its id is 1 is skipped. Notice b has an
		// image, so its text uses the image layout, and showing it sets its own pref to 1.
		PlayerPrefs.SetInt("serverNoticeResult_a", 1);
		File.WriteAllText(Notices, "{\"en\":[{\"id\":\"a\",\"text\":\"Old\",\"link_url\":\"\",\"image_url\":\"\"},"
			+ "{\"id\":\"b\",\"text\":\"New\",\"link_url\":\"\",\"image_url\":\"http://example.invalid/b.png\"}]}");
		Relaunch();
		Assert.Equal("New", Text("NoticeTextWithImage"));
		Assert.Null(GameObject.Find("NoticeText"));
		Assert.Equal(1, PlayerPrefs.GetInt("serverNoticeResult_b"));
	}

	[Fact]
	public void Review_AskedOnceFromDaySevenAndCheerOpensTheStore()
	{
		NewGame();
		// Before day seven, six water changes never bring the store-rating dialog. From day seven
		// it must come within 30 changes, a bound that keeps the loop finite. Its cheer button
		// opens the store, and after that it is not asked again.
		for (int i = 0; i < 6; i++) Assert.False(ChangeWaterAndAskForReview());
		Ago("firstSaveDate", 7);
		int tries = 0;
		while (!ChangeWaterAndAskForReview()) Assert.True(++tries < 30);
		Assert.Equal(S("BUTTON_CHEER"), Dialog.okText.text);
		Do("click ok");
		Assert.Contains("OpenURL: " + Define.AN_STORE_URL, Log);
		Assert.Contains("analytics: appview /ReviewDialog/yes", GoogleAnalyticsForApps.Sent);
		for (int i = 0; i < 6; i++) Assert.False(ChangeWaterAndAskForReview());
	}

	bool ChangeWaterAndAskForReview()
	{
		// 2.1 s covers the fade and water-dialog timings from JobTests (0.5 + 0.1 + 1.5). OK
		// closes the water dialog, and whatever dialog is left is checked for the rating title.
		Do("press water");
		Engine.Run(2.1f);
		Do("click ok");
		return Dialog != null && Dialog.titleText.text == S("DIALOG_REVIEW_TITLE");
	}

	[Fact]
	public void Strings_ArgsFillPlaceholders_UnknownKeysComeBack_FirstLanguageFollowsTheSystem()
	{
		Application.persistentDataPath = Data;
		// With no language saved, the first one follows LANG, and an unknown key comes back as
		// itself. TextStringReplacer fills its label on the next frame, and Refresh rewrites it
		// after a language change.
		Language("ja_JP.UTF-8");
		Assert.Equal("ja", StringMasterManager.Instance.GetCurrentLangName());
		Language("en_US.UTF-8");
		Assert.Equal("en", StringMasterManager.Instance.GetCurrentLangName());
		Assert.Equal("NO_SUCH_KEY", S("NO_SUCH_KEY"));
		var label = new GameObject("label").AddComponent<Text>();
		var replacer = label.gameObject.AddComponent<TextStringReplacer>();
		replacer.stringKey = "UI_DAY";
		replacer.replaceArgs = new[] { "5" };
		Engine.Frame();
		Assert.Equal("Day 5", label.text);
		StringMasterManager.Instance.ChangeCurrentLangName();
		replacer.Refresh();
		Assert.Equal("5日目", label.text);
	}

	[Fact]
	public void Dialogs_ANewerDialogGoesOnTopAndEachAnswerReachesItsCallback()
	{
		var answers = new List<string>();
		// The labels are ok, cancel and the single-button text. The submit dialog opened second is
		// on top with only C; answering it uncovers the first, so the callbacks run in the reverse
		// order of opening.
		DialogManager.Instance.SetLabel("Y", "N", "C");
		DialogManager.Instance.ShowSelectDialog("first", "body", ok => answers.Add("first " + ok));
		DialogManager.Instance.ShowSubmitDialog("second", ok => answers.Add("second " + ok));
		Assert.Equal("C", Dialog.okText.text);
		Assert.Null(Dialog.cancelText);
		Do("click ok");
		Assert.Equal("first", Dialog.titleText.text);
		Assert.Equal("N", Dialog.cancelText.text);
		Do("click cancel");
		Assert.Null(Dialog);
		Assert.Equal(new[] { "second True", "first False" }, answers);
	}

	[Fact]
	public void Motion_UnknownNamesGiveAnEmptyMotion_EatDoesNotLoop()
	{
		// An unknown motion name gives an entry with an empty motion and next trigger rather than
		// null.
		var unknown = MotionMasterManager.Instance.Get("no_such_motion");
		Assert.Equal("", unknown.motion);
		Assert.Equal("", unknown.next_trigger);
		Assert.False(MotionMasterManager.Instance.Get("eat").is_loop);
		Assert.True(MotionMasterManager.Instance.Get("side_swim1").is_loop);
	}

	[Fact]
	public void Pet_WandersInsideThePoolWithAnimationsFromTheMotionData()
	{
		NewGame();
		var pet = Find<Player>();
		var state = pet.skeletonAnimation.AnimationState;
		var seen = new HashSet<string>();
		// Over 5400 frames the pet stays inside x ±2.71 and y -4.41..5.01, plays more than three
		// animations, each named with a /, and faces the way isFlip says.
		for (int i = 0; i < 60 * 90; i++)
		{
			Engine.Frame();
			Assert.InRange(pet.transform.position.x, -2.71f, 2.71f);
			Assert.InRange(pet.transform.position.y, -4.41f, 5.01f);
			foreach (var track in state.Tracks.Values) seen.UnionWith(track);
		}
		Assert.True(seen.Count > 3);
		Assert.All(seen, m => Assert.Contains("/", m));
		Assert.Contains(pet.isFlip ? -1 : 1, new[] { Math.Sign(pet.transform.localScale.x) });
	}

	[Fact]
	public void Pet_TapIsClampedToThePool_AndIgnoredWhileFoodIsOut()
	{
		NewGame();
		var pet = Find<Player>().transform;
		// From the two taps, screen (320, 568) maps to the origin and y 1136 to 5.68, i.e. 0.01
		// unit per pixel. The effect is placed where tapped, but the pet's highest point stays
		// within 4.85..5.
		Do("tap 320 1136");
		Assert.Equal(5.68f, Find<Particle>().transform.position.y, 2);
		float top = -10;
		for (int i = 0; i < 60 * 25; i++) { Engine.Frame(); top = Math.Max(top, pet.position.y); }
		Assert.InRange(top, 4.85f, 5f);
		// With food out, a tap does not redirect the pet, which keeps closing in on the food.
		Do("press food", "tap 0 0");
		var food = Find<Food>().transform;
		float before = Vector2.Distance(pet.position, food.position);
		Engine.Run(1f);
		Assert.True(Vector2.Distance(pet.position, food.position) < before);
	}

	[Fact]
	public void Food_ThatFallsBelowThePoolDisappearsUneaten()
	{
		NewGame();
		Do("press food");
		// Pet and food are placed at opposite corners with the food near the bottom; within 0.5 s
		// it is gone uneaten, no food is left, and food stays at 70%.
		Find<Player>().transform.position = new Vector3(-2.7f, 5f, 0);
		Find<Food>().transform.position = new Vector3(2.7f, -4.2f, 0);
		Engine.Run(0.5f);
		Assert.Null(Find<Food>());
		Assert.False(Find<FoodManager>().IsFoodExist());
		Assert.Equal("70%", Text("FoodText"));
	}

	[Fact]
	public void Audio_CrossFadeHandsOverToTheOtherSource()
	{
		var audio = AudioManager.Instance;
		audio.PlayBgm("bgm1");
		var first = audio.CurrentAudioSource;
		// The cross-fade takes about a second: at 0.5 s the old source is near half volume, and by
		// 1.1 s it has stopped while bgm2 plays at full volume.
		audio.PlayBgmCrossFade("bgm2");
		Engine.Run(0.5f);
		Assert.InRange(first.volume, 0.3f, 0.7f);
		Engine.Run(0.6f);
		Assert.False(first.isPlaying);
		Assert.Equal("bgm2", audio.CurrentAudioSource.clip.name);
		Assert.Equal(1f, audio.CurrentAudioSource.volume);
	}

	[Fact]
	public void Audio_ClipsInSubfoldersAreFoundByTheirPath()
	{
		// Copies clips into sub folders under Resources/Audio next to the test binaries, where
		// names with a path find them; a BGM asked for twice plays once, while a sound effect
		// plays twice.
		string audioDir = Path.Combine(AppContext.BaseDirectory, "Resources", "Audio");
		Directory.CreateDirectory(Path.Combine(audioDir, "BGM", "sub"));
		Directory.CreateDirectory(Path.Combine(audioDir, "SE", "sub"));
		File.Copy(Path.Combine(audioDir, "BGM", "bgm1.wav"), Path.Combine(audioDir, "BGM", "sub", "loop.wav"), true);
		File.Copy(Path.Combine(audioDir, "SE", "eat.wav"), Path.Combine(audioDir, "SE", "sub", "pop.wav"), true);
		var audio = AudioManager.Instance;
		audio.PlayBgm("sub/loop");
		audio.PlayBgm("sub/loop");
		audio.PlaySe("sub/pop");
		audio.PlaySe("sub/pop");
		Assert.Equal(1, Count(Log, "Audio: Play loop"));
		Assert.Equal(2, Count(Log, "Audio: PlayOneShot pop"));
	}

	[Fact]
	public void NativeAd_TitleAppearsLetterByLetter()
	{
		Language("ja_JP.UTF-8");
		File.WriteAllText(AdType, "{\"dialogad_type\":\"native_nend\"}");
		NewGame();
		// The title types itself out: after 0.7 s it shows 1 to 11 characters, and 1.5 s later the
		// full cut title.
		Find<AdManager>().ShowDilaogAd(100);
		Engine.Run(0.7f);
		var title = Find<NendNativeAd>().AdTitle;
		Assert.InRange(title.text.Length, 1, 11);
		Engine.Run(1.5f);
		Assert.Equal("Test native…", title.text);
	}

	[Fact]
	public void SceneHelpers_SortingRandomAnimationSurvivingLoadsAndDragging()
	{
		Launch();
		// SortingLayer passes its layer name and order on to the Renderer.
		var sorting = new GameObject("sorted").AddComponent<SortingLayer>();
		sorting.LayerName = "Front";
		sorting.OrderInLayer = 3;
		Assert.Equal("Front", sorting.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(3, sorting.GetComponent<Renderer>().sortingOrder);
		var skeleton = new GameObject("anim").AddComponent<SkeletonAnimation>();
		var random = skeleton.gameObject.AddComponent<SpineRandomAnimator>();
		// The random animator starts with the first name and switches by 2.1 s; DontDestroyOnLoad
		// keeps anim through a load of default, while sorted is removed.
		random.animationNameList = new List<string> { "a", "b" };
		random.gameObject.AddComponent<DontDestroyOnLoad>();
		Engine.Frame();
		Assert.Equal("a", skeleton.AnimationState.Tracks[0][0]);
		Engine.Run(2.1f);
		Assert.Equal("b", skeleton.AnimationState.Tracks[0][0]);
		Application.LoadLevel("default");
		Engine.Frame();
		Assert.NotNull(GameObject.Find("anim"));
		Assert.Null(GameObject.Find("sorted"));
		// uDragObject moves its own transform by the drag delta until a target is set, and from
		// then on moves only the target.
		var drag = new GameObject("drag").AddComponent<uTools.uDragObject>();
		drag.gameObject.AddComponent<RectTransform>();
		drag.OnDrag(new PointerEventData { delta = new Vector2(10, 5) });
		Engine.Run(0.05f);
		Assert.Equal(new Vector3(10, 5, 0).ToString(), drag.transform.localPosition.ToString());
		var window = new GameObject("window").AddComponent<RectTransform>();
		drag.target = window;
		drag.OnDrag(new PointerEventData { delta = new Vector2(-4, 2) });
		Engine.Run(0.05f);
		Assert.Equal(new Vector3(-4, 2, 0).ToString(), window.localPosition.ToString());
		Assert.Equal(new Vector3(10, 5, 0).ToString(), drag.transform.localPosition.ToString());
	}
}
