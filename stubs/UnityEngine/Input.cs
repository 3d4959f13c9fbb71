// Stand-in for the Unity engine: Input; the host presses keys with Host.PressKey.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.s_keys.Contains(key); }
    }
}
