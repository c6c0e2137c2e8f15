/*
 * Stand-in for the device's local notifications: the notification is printed with when it is due.
 */
using System;
using UnityEngine;

public static class LocalNotification
{
    public static void SendNotification(TimeSpan delay, string title, string message, Color color,
        bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Console.WriteLine("[notification] " + title + ": " + message + " (due " + DateTime.Now.Add(delay).ToString("yyyy-MM-dd HH:mm:ss") + ")");
    }
}
