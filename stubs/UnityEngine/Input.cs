// Stand-in for the Unity engine: Input; the host presses keys with Host.PressKey.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.s_keys.Contains(key); }
    }
}
