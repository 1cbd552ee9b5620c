// Stand-in for Unity's Application, Screen and Debug (engine stand-in; not Unity's source).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Languages that Application.systemLanguage reports.
    /// </summary>
    public enum SystemLanguage
    {
        Unknown, English, Russian, German, French, Spanish, Italian, Portuguese, Chinese, Japanese, Korean, Ukrainian
    }

    /// <summary>
    /// Screen orientations.
    /// </summary>
    public enum ScreenOrientation
    {
        Portrait, LandscapeLeft, LandscapeRight, AutoRotation
    }

    /// <summary>
    /// Kinds of log message.
    /// </summary>
    public enum LogType
    {
        Error, Assert, Warning, Log, Exception
    }

    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        internal static string versionValue = "1.0";

        /// <summary>
        /// Folder for saves: UNITY_PERSISTENT_DATA_PATH, or one under the user's data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayerStandIn");
                }

                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The Assets folder that the build copies beside the binaries.
        /// </summary>
        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        /// <summary>
        /// The player setting's version.
        /// </summary>
        public static string version
        {
            get { return versionValue; }
        }

        /// <summary>
        /// The language of the current UI culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                SystemLanguage language;
                var name = culture.TwoLetterISOLanguageName == "iv" ? string.Empty : new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Frame rate the game asks for (the stand-in always runs 60 simulated frames a second).
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Ends the player loop.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerHost.HasQuit = true;
        }

        /// <summary>
        /// Opens an address (printed here).
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>
    /// The screen.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public static int width
        {
            get { return 1920; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public static int height
        {
            get { return 1080; }
        }

        /// <summary>
        /// Orientation of the screen.
        /// </summary>
        public static ScreenOrientation orientation { get; set; }
    }

    /// <summary>
    /// Log output: the console.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Prints a message.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Prints a warning.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        /// <summary>
        /// Prints an error.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Prints an exception.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
