/*
 * Static helpers that read the Revit user, session and add-in details from a UIApplication stored
 * by the first UIApplication(ui) call. Before that call the user queries return "", false or
 * English, and App and AppVersion need the Assembly property, which the same call sets.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace zalrator.Revit.Api
{
    /// <summary>
    /// AppRevit
    /// </summary>
    public class AppRevit
    {
        private static UIApplication uiapp { get; set; }
        /// <summary>
        /// Assembly
        /// </summary>
        public static Assembly Assembly { get; set; }
        /// <summary>
        /// UIApplication
        /// </summary>
        /// <param name="ui"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UIApplication(UIApplication ui)
        {
            // Only the first call stores the application and the assembly. NoInlining keeps
            // GetCallingAssembly pointing at the real caller, whose name and version App and
            // AppVersion then report.
            if (uiapp == null)
            {
                uiapp = ui;
                Assembly = Assembly.GetCallingAssembly();
            }
        }
        /// <summary>
        /// Username
        /// </summary>
        /// <returns></returns>
        public static string Username()
        {
            if (uiapp == null) return "";
            return uiapp.Application.Username;
        }
        /// <summary>
        /// UserId
        /// </summary>
        /// <returns></returns>
        public static string UserId()
        {
            if (uiapp == null) return "";
            return uiapp.Application.LoginUserId;
        }
        /// <summary>
        /// IsLoggedIn
        /// </summary>
        /// <returns></returns>
        public static bool IsLoggedIn()
        {
            if (uiapp == null) return false;
            // Checks that a session was stored, then reads Revit's static login flag rather than a
            // per-application value.
            return Autodesk.Revit.ApplicationServices.Application.IsLoggedIn;
        }
        /// <summary>
        /// Version
        /// </summary>
        /// <returns></returns>
        public static string Version()
        {
            if (uiapp == null) return "";
            return uiapp.Application.VersionNumber;
        }
        /// <summary>
        /// Language
        /// </summary>
        /// <returns></returns>
        public static string Language()
        {
            if (uiapp == null) return "";
            return uiapp.Application.Language.ToString();
        }
        /// <summary>
        /// Student
        /// </summary>
        /// <returns></returns>
        public static string Student()
        {
            try
            {
                // Takes the main window title, keeps the text before the first "[", trims it and
                // splits on "-", dropping empty parts. Exactly two parts return the second,
                // trimmed: "A - B [C]" gives "B", while "A - B - C" gives "". An empty title
                // leaves no parts, the [0] index throws, and the catch returns "".
                var student = Process.GetCurrentProcess().MainWindowTitle.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (student.Length == 2) return student[1].Trim();
            }
            catch (Exception) { }
            return "";
        }
        /// <summary>
        /// IsStudent
        /// </summary>
        /// <returns></returns>
        public static bool IsStudent()
        {
            try
            {
                // Same title parsing as Student; true exactly when the title splits into two
                // parts.
                var student = Process.GetCurrentProcess().MainWindowTitle.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (student.Length == 2) return true;
            }
            catch (Exception) { }
            return false;
        }
        /// <summary>
        /// App
        /// </summary>
        /// <returns></returns>
        public static string App()
        {
            // Needs Assembly to be set by UIApplication first; while it is null this throws.
            return Assembly.GetName().Name;
        }
        /// <summary>
        /// AppVersion
        /// </summary>
        /// <returns></returns>
        public static string AppVersion()
        {
            return Assembly.GetName().Version.ToString();
        }
        /// <summary>
        /// Machine
        /// </summary>
        /// <returns></returns>
        public static string Machine()
        {
            return Environment.MachineName.ToString();
        }


        /// <summary>
        /// LanguageEnglish
        /// </summary>
        /// <returns></returns>
        public static LanguageType LanguageEnglish()
        {
            return LanguageType.English_USA;
        }
        /// <summary>
        /// LanguageBrazilian
        /// </summary>
        /// <returns></returns>
        public static LanguageType LanguageBrazilian()
        {
            return LanguageType.Brazilian_Portuguese;
        }

        /// <summary>
        /// GetLanguageType
        /// </summary>
        /// <returns></returns>
        public static LanguageType GetLanguageType()
        {
            // Falls back to English_USA until a session is stored, so isLanguageBrazilian is false
            // before then.
            if (uiapp == null) return AppRevit.LanguageEnglish();
            return uiapp.Application.Language;
        }
        /// <summary>
        /// isLanguageBrazilian
        /// </summary>
        /// <returns></returns>
        public static bool isLanguageBrazilian()
        {
            return AppRevit.LanguageBrazilian() == AppRevit.GetLanguageType();
        }
    }
}
