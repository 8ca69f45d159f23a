// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The session as an external application sees it at startup.</summary>
    public class ControlledApplication
    {
        private readonly Application application;

        /// <summary>Stand-in: wraps the session.</summary>
        public ControlledApplication(Application application)
        {
            this.application = application;
        }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;

        public LanguageType Language => application.Language;

        public string VersionNumber => application.VersionNumber;

        /// <summary>Stand-in: raises ApplicationInitialized.</summary>
        public void RaiseApplicationInitialized() => ApplicationInitialized?.Invoke(application, new ApplicationInitializedEventArgs());

        /// <summary>Stand-in: raises ProgressChanged.</summary>
        public void RaiseProgressChanged() => ProgressChanged?.Invoke(application, new ProgressChangedEventArgs());

        /// <summary>Stand-in: raises DocumentOpened for the document.</summary>
        public void RaiseDocumentOpened(Document document) => DocumentOpened?.Invoke(application, new DocumentOpenedEventArgs(document));
    }
}
