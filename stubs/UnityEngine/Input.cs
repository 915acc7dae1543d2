// Stand-in for UnityEngine.Input: a key the host presses is "down" during the next frame only.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.KeyDown(key);
        }
    }
}
