using System;

namespace Evretec.Revit.Abstractions.V9
{
    /// <summary>
    /// What the views need from Revit.
    /// </summary>
    public interface IRevitAppData
    {
        /// <summary>
        /// The handle of Revit's main window (owner of the dialogs), zero when unknown.
        /// </summary>
        IntPtr GetMainWindowHandle();
    }
}
