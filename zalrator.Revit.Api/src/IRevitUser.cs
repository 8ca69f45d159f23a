/*
 * Declares an internal contract for querying the current Revit user and session: identity, login
 * state, student status, language, host application and version, and machine, returned as text or
 * yes/no checks.
 */
using Autodesk.Revit.UI;
using Microsoft.Win32;
using System;

namespace zalrator.Revit.Api
{
    internal interface IRevitUser
    {
        string Username();
        string UserId();
        bool IsLoggedIn();
        string Version();
        string Language();
        string Student();
        bool IsStudent();
        string App();
        string AppVersion();
        string Machine();
        bool IsLanguageBrazilian();
    }
}
