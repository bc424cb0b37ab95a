/*
 * Derives the player's size from the time since the first save and shows it as the player's scale,
 * a size text and a day count. Size grows linearly from 0.2 and is divided by pool level plus one
 * to get the on-screen scale. The pool change button appears once that scale reaches 2.5, and
 * incrementPoolLv raises the level behind a camera fade. Every size refresh also stamps
 * TimeManager's last save date, which updatePlayerSizeAndDispDialog measures growth from.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GrowManager : MonoBehaviour {

	public GameObject player;
	public Text dayText;
	public Text sizeText;
	public Button poolChangeButton;

	private float DEFAULT_SIZE = 0.2f;
	private float POOL_CHANGE_COND_SIZE = 2.5f;
	private float UPDATE_INTERVAL_SEC = 0.5f;


	private float updateIntervalCount;
	private string poolLvSaveStringKey = "poolLv";

	private AppManager appManager;
	private TimeManager timeManager;

	void Start () {
		timeManager = GameObject.FindObjectOfType<TimeManager> ();
		appManager = GameObject.FindObjectOfType<AppManager> ();
	}

	void Update () {

		updateIntervalCount += Time.deltaTime;
		if (updateIntervalCount > UPDATE_INTERVAL_SEC) {

			if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING)
				return;
			
			updateIntervalCount = 0;	
			_updatePlayerSize ();
		}
	}

	public void updatePlayerSizeAndDispDialog() {
		// Growth since the last stamped save date is taken here, before the calls below move that
		// stamp to now.
		double diff = _getPlayerSizeDiffFromLastBoot ();
		string sizeText = _getSizeText (diff);
		string playerName = GameObject.FindObjectOfType<Player> ().GetPlayerName ();

		string title = StringMasterManager.Instance.Get ("DIALOG_GROW_TITLE", playerName);
		string text =  StringMasterManager.Instance.Get ("DIALOG_GROW_BODY", sizeText);
		appManager.SetDialogNomralLabel();
		DialogManager.Instance.ShowSubmitDialog (title, text, (bool result) => {
			
		});

		Debug.Log (text);
		//日付を更新
		timeManager.updateLastSaveDateString();
		//大きさ更新
		_updatePlayerSize ();
	}
	public void updatePlayerSizeOnly() {
		_updatePlayerSize();
	}
	private void _updatePlayerSize () {
		double playerSize = _getCurrentPlayerSize ();
		float playerScale = _getPlayerScale (playerSize);
		float calcedPlayerScale  = playerScale;

		if (player.GetComponent<Player>().isFlip) {
			// A negative x scale mirrors the player horizontally.
			calcedPlayerScale *= -1;
		}
		player.transform.localScale = new Vector3 (calcedPlayerScale, playerScale, playerScale);
		string sizeTextValue = _getSizeText (playerSize);
		sizeText.text = sizeTextValue;
		poolChangeButton.gameObject.SetActive(playerScale >= POOL_CHANGE_COND_SIZE);
		//日付を更新
		timeManager.updateLastSaveDateString();
	}

	public void updateDayText() {
		dayText.text = StringMasterManager.Instance.Get ("UI_DAY", _getDay ());
	}
	private int _getDay() {
		double passedSec = timeManager.getPassedSecFromFirstSaveDate();
		// Counting starts at 1, so 0 to 86399 seconds is day 1.
		int day = (int)(passedSec / (60 * 60 * 24)) + 1;

		return day;
	}

	public int getDay () {
		return _getDay ();
	}

	private double _getCurrentPlayerSize() {
		double passedSec = timeManager.getPassedSecFromFirstSaveDate();
		double playerSize = _getSizeFromSec (passedSec) + DEFAULT_SIZE;
		return playerSize;
	}
	private float _getPlayerScale(double size) {
		// With pool level 1, a size of 2.5 shows as scale 1.25, so the button returns only at size
		// 5, after another 365 days.
		return (float)(size / (_getPoolLv () + 1));
	}
	private double _getPlayerSizeDiffFromLastBoot() {
		double passedSec = timeManager.getPassedSecFromLastSaveDate();
		Debug.Log ("前回から" + passedSec + "秒経過");
		double diff = _getSizeFromSec (passedSec);
		return diff;
	}

	private double _getSizeFromSec(double sec) {
		// Growth is (2.5 - 0.2) / 365 ≈ 0.0063 per day, so the size goes from 0.2 to 2.5 in 365
		// days.
		return sec / (60 * 60 * 24) * ((POOL_CHANGE_COND_SIZE - DEFAULT_SIZE) / 365 );
	}
	public string getCurrentSizeText () {
		double currentSize = _getCurrentPlayerSize ();
		return _getSizeText (currentSize);
	}

	private string _getSizeText (double size) {
		// The size is shown times 10 with six decimals, so 0.2 gives 2.000000cm; N6 also inserts
		// the culture's group separators.
		return (size * 10).ToString("N6") + "cm";
	}

	private int _getPoolLv() {
		return PlayerPrefs.GetInt (poolLvSaveStringKey, 0);
	}

	private void _resrtPoolLv() {
		PlayerPrefs.SetInt(poolLvSaveStringKey, 0);
	}

	public void incrementPoolLv () {
		// The coroutine is started by name, so renaming _execIncrementPoolLv breaks this call
		// without a compile error.
		StartCoroutine ("_execIncrementPoolLv");
	}

	private IEnumerator _execIncrementPoolLv () {
		GameObject.FindObjectOfType<CameraFade>().StartFade(Color.black, 0.5f);
		yield return new WaitForSeconds (0.5f);
		// The level rises while the screen is black, so the scale change from the next size
		// refresh lands out of sight.
		PlayerPrefs.SetInt (poolLvSaveStringKey, _getPoolLv () + 1);
		Color fadeColor = new Color (0.9f, 1f, 1f, 1f);
		GameObject.FindObjectOfType<CameraFade>().StartFade(fadeColor , 0.5f);
		yield return new WaitForSeconds (0.4f);
		GameObject.FindObjectOfType<CameraFade>().StartFade(Color.clear , 2.0f);
		yield return new WaitForSeconds (2.0f);
		appManager.state = AppManager.STATE.NORMAL;
	}

	public void reset () {
		timeManager.reset ();
		_resrtPoolLv ();
	}

}
