/*
 * Per-instance user and add-in details for one Revit session, with the same queries as AppRevit
 * but held in fields. The Revit application gives the login, version and language, the process
 * window title gives the student part, and the add-in assembly gives the app name and version.
 * With a null UIApplication the user queries return "", false or English, while App and AppVersion
 * still read the assembly.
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
    /// RevitUser
    /// </summary>
    public class RevitUser : IRevitUser
    {
        private readonly UIApplication uiapp;
        private readonly Assembly assembly;

        /// <summary>
        /// RevitUser
        /// </summary>
        /// <param name="uiapp"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RevitUser(UIApplication uiapp)
        {
            this.uiapp = uiapp;
            // With NoInlining, GetCallingAssembly names the assembly that constructs the object.
            // ApiController uses the other constructor and passes its own captured assembly.
            this.assembly = Assembly.GetCallingAssembly();
        }
        /// <summary>
        /// RevitUser
        /// </summary>
        /// <param name="uiapp"></param>
        /// <param name="assembly"></param>
        public RevitUser(UIApplication uiapp, Assembly assembly)
        {
            this.uiapp = uiapp;
            // Takes the assembly explicitly, so the app name and version follow whatever the
            // caller passes.
            this.assembly = assembly;
        }
        /// <summary>
        /// Username
        /// </summary>
        /// <returns></returns>
        public string Username()
        {
            if (uiapp == null) return "";
            return uiapp.Application.Username;
        }
        /// <summary>
        /// UserId
        /// </summary>
        /// <returns></returns>
        public string UserId()
        {
            if (uiapp == null) return "";
            return uiapp.Application.LoginUserId;
        }
        /// <summary>
        /// IsLoggedIn
        /// </summary>
        /// <returns></returns>
        public bool IsLoggedIn()
        {
            if (uiapp == null) return false;
            // Returns false without a session; otherwise it reads Revit's static login flag.
            return Autodesk.Revit.ApplicationServices.Application.IsLoggedIn;
        }
        /// <summary>
        /// Version
        /// </summary>
        /// <returns></returns>
        public string Version()
        {
            if (uiapp == null) return "";
            return uiapp.Application.VersionNumber;
        }
        /// <summary>
        /// Language
        /// </summary>
        /// <returns></returns>
        public string Language()
        {
            if (uiapp == null) return "";
            return uiapp.Application.Language.ToString();
        }
        /// <summary>
        /// Student
        /// </summary>
        /// <returns></returns>
        public string Student()
        {
            try
            {
                // The title text before the first "[" is split on "-"; exactly two parts return
                // the second, trimmed. E.g. "A - B [C]" gives "B". Other part counts, and an empty
                // title (whose [0] index throws), give "".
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
        public bool IsStudent()
        {
            try
            {
                // True exactly when Student's parsing yields two parts. ApiController uses this to
                // decide whether to send the student header.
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
        public string App()
        {
            // The assembly's simple name. ApiController uses it for the request path, the app id
            // header, the cache file name and the balloon category.
            return assembly.GetName().Name;
        }
        /// <summary>
        /// AppVersion
        /// </summary>
        /// <returns></returns>
        public string AppVersion()
        {
            return assembly.GetName().Version.ToString();
        }
        /// <summary>
        /// Machine
        /// </summary>
        /// <returns></returns>
        public string Machine()
        {
            return Environment.MachineName.ToString();
        }

        /// <summary>
        /// LanguageEnglish
        /// </summary>
        /// <returns></returns>
        public LanguageType LanguageEnglish()
        {
            return LanguageType.English_USA;
        }
        /// <summary>
        /// LanguageBrazilian
        /// </summary>
        /// <returns></returns>
        public LanguageType LanguageBrazilian()
        {
            return LanguageType.Brazilian_Portuguese;
        }

        /// <summary>
        /// GetLanguageType
        /// </summary>
        /// <returns></returns>
        public LanguageType GetLanguageType()
        {
            // English_USA when no session is held. This drives the message language in
            // ApiController.
            if (uiapp == null) return LanguageEnglish();
            return uiapp.Application.Language;
        }
        /// <summary>
        /// IsLanguageBrazilian
        /// </summary>
        /// <returns></returns>
        public bool IsLanguageBrazilian()
        {
            return LanguageBrazilian() == GetLanguageType();
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Username is "" without a session, so this can start with a space.
            return Username() + " " + App();
        }
    }
}
