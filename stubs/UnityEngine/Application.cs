// Part of the plain stand-in for the Unity engine: the data folder and quitting.
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Set by the host; tests use a temporary folder.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();

        /// <summary>Host side: true once Quit has been called.</summary>
        public static bool hasQuit { get; internal set; }

        /// <summary>Sends OnApplicationQuit to every behaviour and marks the game as quit.</summary>
        public static void Quit()
        {
            EngineHost.Broadcast("OnApplicationQuit", null);
            hasQuit = true;
        }
    }
}
