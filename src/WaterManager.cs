/*
 * Tracks the aquarium's water quality as time since the last water change, which is saved in
 * PlayerPrefs. Quality falls linearly from 100 to 0 over a week and is clamped at 0. Every ten
 * seconds the percentage text and a tinted cover image are refreshed, unless the AppManager is
 * waiting, dead or resetting. Reaching 0 sets the AppManager state to DIE. A water change runs a
 * timed sequence of camera fades, saves the new date and then sets the state to WATER_CHANGE_END.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class WaterManager : MonoBehaviour {

	public Text waterText;
	public Image watarColorCoverImage;
	
	private AppManager appManager;
	
	private float updateIntervalCount;
	private string lastWaterChangeDateSaveKey = "lastWaterChangeDate";
	
	private float UPDATE_INTERVAL_SEC = 10;
	
	void Start(){
		appManager = FindObjectOfType<AppManager>();
	}

	void Update(){
		
		updateIntervalCount += Time.deltaTime;
		if(updateIntervalCount > UPDATE_INTERVAL_SEC){
			// Returning without resetting the counter makes the check run every frame until the
			// state changes.
			if(appManager.state == AppManager.STATE.CANT_UPDATE_WAITING ||
			   appManager.state == AppManager.STATE.DIE ||
			   appManager.state == AppManager.STATE.RESET){
				return;
			}
			updateIntervalCount = 0;
			_updateWaterColor();
		}
	}
	
	public bool isAlive(){
		return (_getWaterQuality() > 0);
	}
	
	public void updateWaterColor(){
		_updateWaterColor();
	}
	
	// -----------------------
	// Private method
	// -----------------------
	void _updateWaterColor(){
		
		int quality = _getWaterQuality();
		waterText.text = quality.ToString() + "%";
		
		// The tint grows with dirt: at quality 100 dirtiness is 0 and the cover is fully transparent.
		// At quality 40, dirtiness is 0.6 and alpha is 187/255*0.6 ≈ 0.44.
		float dirtiness = (1.0f - (quality / 100f));
		float r = 87.0f / 255.0f * dirtiness;
		float g = 150.0f / 255.0f * dirtiness;
		float b = 0.0f / 255.0f * dirtiness;
		float a = 187.0f / 255.0f * dirtiness;
		
		Color nextColor = new Color(r, g, b, a);
		watarColorCoverImage.color = nextColor;
		
		if(quality <= 0){
			appManager.state = AppManager.STATE.DIE;
		}
	}
	
	public void changeWater(){
		// Started by name, so the string must match the coroutine's method name.
		StartCoroutine("_execChangeWater");
	}
	
	public void SetWaterCleen(){
		_updateLastWaterChangeDateString();
		_updateWaterColor();
	}
	
	IEnumerator _execChangeWater(){
		
		if(FindObjectOfType<BgmManager>().IsBgmAbailable()){
			AudioManager.Instance.PlaySe("shine3");
		}
		CameraFade cameraFade = FindObjectOfType<CameraFade>();
		cameraFade.StartFade(Color.black, 0.5f);
		yield return new WaitForSeconds(0.5f);
		
		_updateLastWaterChangeDateString();
		_updateWaterColor();
		
		Color fadeColor = new Color(0.9f, 1f, 1f, 1f);
		cameraFade.StartFade(fadeColor, 0.5f);
		yield return new WaitForSeconds(0.4f);
		
		// Only 1 s is waited, so WATER_CHANGE_END is set while the 2 s fade to clear is still
		// running.
		cameraFade.StartFade(Color.clear, 2.0f);
		yield return new WaitForSeconds(1.0f);
		
		appManager.state = AppManager.STATE.WATER_CHANGE_END;
	}
	
	
	// ------------------------
	// Private method
	// ------------------------
	void _updateLastWaterChangeDateString(){
		System.DateTime now = System.DateTime.Now;
		// Stored as DateTime.ToBinary text, which _getPassedSecFromLastWaterChangeDate parses back
		// with FromBinary.
		PlayerPrefs.SetString(lastWaterChangeDateSaveKey, now.ToBinary().ToString());
	}
	
	double _getPassedSecFromLastWaterChangeDate(){
		System.DateTime now = System.DateTime.Now;
		
		string lastString = _getLastWaterChangeDateString();
		System.DateTime lastDate = System.DateTime.FromBinary(System.Convert.ToInt64(lastString));
		
		double passedSec = (now - lastDate).TotalSeconds;
		return passedSec;
	}

	string _getLastWaterChangeDateString(){
		string str = PlayerPrefs.GetString(lastWaterChangeDateSaveKey);
		// On first run no date is saved, so it writes the current time and reads it back; water
		// therefore starts at quality 100.
		if(string.IsNullOrEmpty(str)){
			_updateLastWaterChangeDateString();
			return _getLastWaterChangeDateString();
		}
		return str;
	}
	
	int _getWaterQuality(){
		double passedSec = _getPassedSecFromLastWaterChangeDate();
		
		// The cast truncates toward zero. For example, after 3.5 days (302400 s of 604800), 50 is
		// lost and quality is 50; after one second, nothing is lost and quality stays 100.
		int quality = 100 - (int)(passedSec / _getDeathWaterQualitySeconds() * 100.0);
		quality = Mathf.Max(quality, 0);
		
		return quality;
	}
	
	double _getDeathWaterQualitySeconds(){
		// One week in seconds, which is 604800.
		return 60.0 * 60.0 * 24.0 * 7;
	}
	
	/// <summary>
	/// Seconds left until quality reaches 50, at 302400 s; the value is negative once that point
	/// has passed.
	/// </summary>
	public double getHalfWaterQualitySeconds(){
		double halfWaterQualitySeconds = this._getDeathWaterQualitySeconds() * 0.5;
		double nextHalfWaterQualitySeconds = halfWaterQualitySeconds - this._getPassedSecFromLastWaterChangeDate();
		
		return nextHalfWaterQualitySeconds;
	}
	
	public double getNearDeathWaterQualitySeconds(){
		// 85% of a week is 514080 s, the point where quality drops to 15.
		double nearDeathWaterQualitySeconds = this._getDeathWaterQualitySeconds() * 0.85;
		double nextNearDeathQualitySeconds = nearDeathWaterQualitySeconds - this._getPassedSecFromLastWaterChangeDate();
		
		return nextNearDeathQualitySeconds;
	}
	
	/// <summary>
	/// Only saves the current time as the last change; the display updates on the next refresh.
	/// </summary>
	public void reset(){
		_updateLastWaterChangeDateString();
	}
}
