/*
 * Records the first and last save moments in PlayerPrefs as DateTime.ToBinary values written as
 * decimal strings, and reports the seconds elapsed since each. Reading a missing key stores the
 * current time first, so the first query returns about zero; Start does this for the first date on
 * load.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour {
	
	string	lastSaveDateSaveKey		= "lastSaveDate";
	string	firstSaveDateSaveKey	= "firstSaveDate";
	
	void Start () {
		_getFirstSaveDateString ();
	}
	
	public void updateLastSaveDateString(){
		DateTime date	= DateTime.Now;
		PlayerPrefs.SetString (lastSaveDateSaveKey, date.ToBinary().ToString());
	}

	void _updateFirstSaveDateString(){
		DateTime date	= DateTime.Now;
		PlayerPrefs.SetString (firstSaveDateSaveKey, date.ToBinary().ToString());
	}

	public double getPassedSecFromLastSaveDate(){
		DateTime	timeNow				= DateTime.Now;
		string		lastSaveDateStr	= _getLastSaveDateString ();
		DateTime	lastSaveDate		= DateTime.FromBinary(Convert.ToInt64(lastSaveDateStr));
		// Local time is used: a save 90 s ago returns 90.0, and a clock moved backwards gives a
		// negative result.
		TimeSpan	diff				= timeNow - lastSaveDate;
		
		return diff.TotalSeconds;
	}

	public double getPassedSecFromFirstSaveDate(){
		DateTime	timeNow				= DateTime.Now;
		string		firstSaveDateStr	= _getFirstSaveDateString ();
		DateTime	firstSaveDate		= DateTime.FromBinary(Convert.ToInt64(firstSaveDateStr));
		TimeSpan	diff				= timeNow - firstSaveDate;
		
		return diff.TotalSeconds;
	}

	string _getLastSaveDateString(){
		string	text	= PlayerPrefs.GetString (lastSaveDateSaveKey);
		if( string.IsNullOrEmpty (text) ){
			updateLastSaveDateString();
			// The retry ends after one call because the key was just written.
			return _getLastSaveDateString ();
		}
		
		return text;
	}

	string _getFirstSaveDateString(){
		string	text	= PlayerPrefs.GetString (firstSaveDateSaveKey);
		if( string.IsNullOrEmpty (text) ){
			_updateFirstSaveDateString();
			return _getFirstSaveDateString ();
		}
		
		return text;
	}

	public void reset(){
		_updateFirstSaveDateString ();
		updateLastSaveDateString ();
	}

	public string getFirstSaveDateString(){
		return _getFirstSaveDateString ();
	}
	
	public void forceSetFirstSaveDate(string text){
		// Text must be a ToBinary number; non-numeric text throws here, before anything is saved.
		Debug.Log (DateTime.FromBinary(Convert.ToInt64(text)).ToString());

		PlayerPrefs.SetString (firstSaveDateSaveKey, text);
		PlayerPrefs.Save ();
	}
}
