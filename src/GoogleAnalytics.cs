/*
 * Sends screen views and events to an analytics service through one persistent instance. The first
 * instance to wake becomes the static instance, survives scene loads and builds m_ga from its
 * Inspector values; any later copy destroys its own GameObject. The static Send call does nothing
 * while no instance exists.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {

	public string appversion = "0.0.1";
	public string profileId;
	public string appname;
	
	public bool autoConnect = true;

	private GoogleAnalyticsForApps m_ga;
	// シングルトン対応
	public static GoogleAnalytics instance;
	
	public static void Send(string screenTitle){
		if (instance != null) {
			instance.SendScreenTitle(screenTitle);
			Debug.Log(screenTitle);
		}
	}
	private void Awake(){
		if (instance){
			DestroyImmediate(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);
			instance = this;
			Connect();
		}
	}
	
	/// <summary>
	/// Each hit is wrapped in TrackSession(true) and TrackSession(false).
	/// </summary>
	public void SendScreenTitle(string screenTitle){
		m_ga.TrackSession(true);
		m_ga.TrackAppview(screenTitle);
		m_ga.TrackSession(false);
	}
	
	public void SendEvent(string categoryName, string labelName, string actionName, int value){
		m_ga.TrackSession(true);
		m_ga.TrackEvent(categoryName, labelName, actionName, value);
		m_ga.TrackSession(false);
	}
	
	/// <summary>
	/// profileId, appname and appversion must be set before Awake, because m_ga is built once from
	/// them here.
	/// </summary>
	private void Connect(){
        if( m_ga == null ) {
            m_ga = new GoogleAnalyticsForApps( profileId, appname, appversion , this);
        }
	}
}
