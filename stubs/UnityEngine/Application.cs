// Stand-in for Unity's Application, Screen and Debug (not the real engine): platform facts, URL/quit requests, log lines to Engine.Log.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Fixed to English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version => "1.0";

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            Engine.RaiseUrl(url);
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 here; in Unity it is the current screen width in pixels.
        /// </summary>
        public static int width => 1080;
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Engine.RaiseLog(Text(message));
        public static void LogWarning(object message) => Engine.RaiseLog("WARNING: " + Text(message));
        public static void LogError(object message) => Engine.RaiseLog("ERROR: " + Text(message));
        public static void LogException(Exception exception) => Engine.RaiseLog("ERROR: " + exception);
    }
}
