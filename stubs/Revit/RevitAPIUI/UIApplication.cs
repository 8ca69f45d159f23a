// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The running Revit session, as the UI sees it.
    /// </summary>
    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application)
        {
            Application = application;
        }

        /// <summary>The application services.</summary>
        public ApplicationServices.Application Application { get; }

        /// <summary>The active document (the last one opened), or null when none is open.</summary>
        public UIDocument ActiveUIDocument
        {
            get
            {
                Document last = null;
                foreach (Document document in Application.Documents)
                {
                    last = document;
                }
                return last == null ? null : new UIDocument(last);
            }
        }

        /// <summary>Handle of Revit's main window; there is none here.</summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }
}
