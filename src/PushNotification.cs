/*
 * Registers a high-importance Android notification channel and schedules one notification on it
 * for one day after each Start.
 */
using UnityEngine;
using Unity.Notifications.Android;

public class PushNotification : MonoBehaviour
{
    void Start()
    {
        var c = new AndroidNotificationChannel()
        {
            Id = "channel_id",
            Name = "Default Channel",
            Importance = Importance.High,
            Description = "Generic notifications",
        };
        AndroidNotificationCenter.RegisterNotificationChannel(c);

        SendSimpleNotification();
    }

    void Update()
    {

    }

    public void SendSimpleNotification()
    {
        var notification = new AndroidNotification();
        notification.Title = "Cube Maze";
        notification.Text = "Solve it";
        // FireTime is one day from now in local time; each Start adds another scheduled
        // notification.
        notification.FireTime = System.DateTime.Now.AddDays(1);
        AndroidNotificationCenter.SendNotification(notification, 
        "channel_id");
    }
}
