// Stand-in for the service plug-ins (SocialConnector sharing, Google Analytics, Android local notifications): calls are logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string imagePath)
        {
            // Share only logs; no share sheet opens.
            Debug.Log("share: text=" + text + " url=" + url + " image=" + imagePath);
        }
    }
}

public class GoogleAnalyticsForApps
{
    // Every appview/event line sent, in order.
    public static List<string> Sent { get; } = new List<string>();

    public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
    {
        Debug.Log("analytics: connect " + profileId + " " + appName + " " + appVersion);
    }

    public void TrackSession(bool start)
    {
        Debug.Log("analytics: session " + (start ? "start" : "end"));
    }

    public void TrackAppview(string title)
    {
        // Analytics lines are stored and logged, never sent over the network.
        Send("analytics: appview " + title);
    }

    public void TrackEvent(string category, string label, string action, int value)
    {
        Send("analytics: event " + category + " " + label + " " + action + " " + value);
    }

    private static void Send(string line)
    {
        Sent.Add(line);
        Debug.Log(line);
    }
}

public static class SA_Singleton<T> where T : class, new()
{
    private static T created;

    public static T instance { get { return created ?? (created = new T()); } }
}

public class ScheduledNotification
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public int Seconds { get; set; }
}

public class AndroidNotificationManager
{
    private int lastId;

    // Notifications scheduled since the last cancel.
    public List<ScheduledNotification> Scheduled { get; } = new List<ScheduledNotification>();

    public void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
        Debug.Log("notification: cancel all");
    }

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        lastId++;
        // Scheduling only records the notification; nothing is posted to the device.
        Scheduled.Add(new ScheduledNotification { Id = lastId, Title = title, Message = message, Seconds = seconds });
        Debug.Log("notification: schedule " + lastId + " in " + seconds + "s: " + title + " / " + message);
        return lastId;
    }
}
