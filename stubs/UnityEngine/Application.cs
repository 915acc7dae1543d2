// Stand-in for UnityEngine's Application, Debug and the device settings (Screen, Handheld, TouchScreenKeyboard):
// no device here, so they print what they would do or hold plain values.
namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url)
        {
            // This stub only logs the URL, unlike Unity, which opens it in the device's browser.
            EngineHost.Log("OpenURL: " + url);
        }

        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index, null);
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(-1, name);
        }
    }

    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            EngineHost.Log(Text(message));
        }

        public static void LogError(object message)
        {
            EngineHost.Log("Error: " + Text(message));
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // This stub only logs, unlike Unity, which makes the device vibrate.
            EngineHost.Log("Vibrate");
        }
    }

    public sealed class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }
}
