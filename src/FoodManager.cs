/*
 * Tracks a hunger level from 0 to 100 that decays with wall-clock time, spawns falling food and
 * shows the level as a percentage. The level is stored in PlayerPrefs with the time of its last
 * write. Every read subtracts the decay since then and writes the result back, so reading can
 * change saved state. When the level reaches 0, AppManager is set to DIE.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FoodManager : MonoBehaviour {

	//Food
	public GameObject foodPrefab;
	public Text foodText;

    // 更新Interval
	private float UPDATE_INTERVAL_SEC = 1f; // 何秒単位でテキストを更新するか
    private float updateIntervalCount;

	List<GameObject> foodObjList = new List<GameObject>();

    // 保存用キー
	private string lastHungryParamUpdateDateSaveKey = "lastHungryParamUpdateDate";
	private string hungryParamSaveKey = "hungryParam";

	private AppManager appManager;
	private Player player;

	void Start () {
		appManager = GameObject.FindObjectOfType<AppManager> ();
		player = GameObject.FindObjectOfType<Player> ();
	}

	void Update () {
		updateIntervalCount += Time.deltaTime;
		// When the state blocks updates, the counter is not reset, so this check repeats every
		// frame until the state allows it.
		if (updateIntervalCount > UPDATE_INTERVAL_SEC) {
			
			if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING || appManager.state == AppManager.STATE.DIE || appManager.state == AppManager.STATE.RESET )
				return;

			updateIntervalCount = 0;

			_updateFoodText ();
		}

	}

	public bool isAlive() {
		return _getHungryParam () > 0;
	}

	public void updateFoodText () {
		_updateFoodText ();
	}

	private void _updateFoodText () {
		int num = _getHungryParam ();
		foodText.text = num + "%";
		if (num <= 0) {
			appManager.state = AppManager.STATE.DIE;
		}
	}

	public void PostFood () {
		Vector2 foodDefaultPos = new Vector2(UnityEngine.Random.Range(-3.0f,3.0f),5.8f);
		GameObject foodObj = Instantiate (foodPrefab, foodDefaultPos, transform.rotation);
		foodObj.name = "food";
		// Copying the player's scale, including a negative x when the player is flipped, gives the
		// food the same size and facing.
		foodObj.transform.localScale = player.transform.localScale;
        AddCurrentFood (foodObj);
	}

	private void AddCurrentFood(GameObject foodObj) {
		foodObjList.Add (foodObj);
	}
	public void MinusCurrentFood(GameObject foodObj) {
		foodObjList.Remove (foodObj);
	}

	public bool IsFoodExist() {
		return foodObjList.Count > 0;
	}
	public List<GameObject> GetFoodObjList() {
		// This returns the live list rather than a copy, so changing it changes what IsFoodExist
		// sees.
		return foodObjList;
	}
	public void EatFood() {
		int hungryParam = _getHungryParam ();
		// The clamp in _setSavedHungryParam caps the result at 100, so eating at 95 gives 100.
		hungryParam += 10;
		_setSavedHungryParam (hungryParam);
		_updateFoodText ();

		GameObject.FindObjectOfType<Player> ().ExecFoodEat ();
	}

	private int _getSavedHungryParam() {
		return PlayerPrefs.GetInt (hungryParamSaveKey, 70);
	}
	private void _setSavedHungryParam(int num) {
		num = Mathf.Clamp (num, 0, 100);
		PlayerPrefs.SetInt (hungryParamSaveKey, num);
		_updateLastHungryParamUpdateDateString ();
	}
	private void _updateLastHungryParamUpdateDateString() {
		var now = DateTime.Now;
		PlayerPrefs.SetString(lastHungryParamUpdateDateSaveKey, now.ToBinary().ToString());
	}
	private double _getPassedSecFromLastHungryParamUpdateDate() {
		var now = DateTime.Now;
		var recordStr = _getLastHungryParamUpdateDateString();
		var record = DateTime.FromBinary(Convert.ToInt64(recordStr));

		return (now - record).TotalSeconds;
	}
	private string _getLastHungryParamUpdateDateString() {
		var dateStr = PlayerPrefs.GetString(lastHungryParamUpdateDateSaveKey);
		if (string.IsNullOrEmpty(dateStr))
		{
			_updateLastHungryParamUpdateDateString();
			// When nothing is stored yet, the current time is written first, so the first read
			// sees zero elapsed time.
			return _getLastHungryParamUpdateDateString();
		}
		else
		{
			return dateStr;
		}
	}

	private int _getHungryParam() {
		double passedSec = _getPassedSecFromLastHungryParamUpdateDate ();
		int savedHungryParam = _getSavedHungryParam ();
		// Full decay takes 4 days, so one point is lost every 3456 seconds. For example, 70 saved
		// with one day (86400 s) elapsed gives 70 - 25 = 45. The timestamp moves only when the
		// value changes, so time too short to cost a whole point keeps accumulating.
		int hungryParam = savedHungryParam - (int)(passedSec / _getDeathHungrySeconds() * 100);
		hungryParam = Mathf.Max (hungryParam, 0);
		if (hungryParam != savedHungryParam) {
			_setSavedHungryParam (hungryParam);
		}

		return hungryParam;
	}

	private double _getDeathHungrySeconds() {
		return 60 * 60 * 24 * 4;
	}

	public double getHungryNoticeSeconds(int per) {
		int hungryParam = _getHungryParam ();
		int perUntilNotice = hungryParam - per;
		// This gives the seconds until the level falls to per: level 45 with per 20 gives 3456 ×
		// 25 = 86400. The result is negative when the level is already below per.
		double seconds = _getDeathHungrySeconds () / 100 * perUntilNotice;
		return seconds;
	}

	public void reset () {
		_setSavedHungryParam (100);
	}
}
