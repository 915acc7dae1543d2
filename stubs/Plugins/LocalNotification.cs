// Stands in for the device's local-notification plug-in: no device here, so it prints what it
// was asked.
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact
    }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        Debug.Log("LocalNotification: #" + id + " in " + delay + " s: \"" + title + "\" \"" + message + "\" ("
            + (sound ? "sound " : "") + (vibrate ? "vibrate " : "") + (lights ? "lights " : "")
            + "icon " + bigIcon + ", " + executeMode + ")");
    }
}
