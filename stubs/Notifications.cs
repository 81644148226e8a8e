// Stand-in for the device behind Unity's mobile notifications package (namespace
// Unity.Notifications.Android): it keeps the registered channels and what is scheduled on them, and
// says so on output. Nothing is delivered.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public enum Importance { None, Low, Default, High }

    public class AndroidNotificationChannel
    {
        public string Id, Name, Description;
        public Importance Importance;
    }

    public class AndroidNotification
    {
        public string Title, Text;
        public DateTime FireTime;
    }

    public static class AndroidNotificationCenter
    {
        static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();
        internal static readonly List<AndroidNotification> scheduled = new List<AndroidNotification>();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            channels[channel.Id] = channel;
            Console.WriteLine("Notifications: channel " + channel.Id + " registered (" + channel.Name + ", " + channel.Importance + " importance)");
        }

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!channels.ContainsKey(channelId))
            {
                Console.WriteLine("Notifications: no channel " + channelId);
                return -1;
            }
            scheduled.Add(notification);
            Console.WriteLine("Notifications: \"" + notification.Title + "\" \"" + notification.Text + "\" scheduled on " + channelId + " for " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss"));
            return scheduled.Count;
        }
    }
}
