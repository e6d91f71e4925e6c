// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, named
// and shaped as the engine has them, so that the launcher builds and runs without it.
using System;

namespace UnityEngine
{
    public class Object
    {
        // As in the engine, an unassigned control converts to false.
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }
    }

    public class MonoBehaviour : Object
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        // The display's current mode, set by whatever hosts the launcher.
        public static Resolution currentResolution { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        // There is no browser here: the address is written out instead.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }

        public void SetIsOnWithoutNotify(bool value)
        {
            isOn = value;
        }
    }
}
