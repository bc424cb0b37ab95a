/*
 * Schedules and cancels local notifications through the Android notification manager, titling each
 * one with the APP_TITLE_SHORT string from StringMasterManager.
 */
using UnityEngine;

public class Notification : MonoBehaviour {
	public static void ResetAllLocalNotifications() {
		SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications ();
	}
	
	public static void RegisterLocalNotification(int id, double sec, string message) {
		SetAndroidLocalNotification (id, sec, message);
	}
	
	static void SetIOSLocalNotification(double sec, string body) {
	}
	
	static void SetAndroidLocalNotification(int id, double sec, string body) {
		// The delay is cast to int, which drops fractions: 90.7 seconds schedules at 90.
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification
			 (StringMasterManager.Instance.Get("APP_TITLE_SHORT"), body, (int) sec);
	}
}
