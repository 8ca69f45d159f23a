// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB.Events
{
    /// <summary>Base of Revit's event arguments.</summary>
    public class RevitAPIEventArgs : EventArgs
    {
    }

    /// <summary>Raised once the session is ready.</summary>
    public class ApplicationInitializedEventArgs : RevitAPIEventArgs
    {
    }

    /// <summary>Raised while a long operation progresses.</summary>
    public class ProgressChangedEventArgs : RevitAPIEventArgs
    {
    }

    /// <summary>Arguments of events raised after an operation on a document.</summary>
    public class RevitAPIPostDocEventArgs : RevitAPIEventArgs
    {
        internal RevitAPIPostDocEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>Raised after a document is opened.</summary>
    public class DocumentOpenedEventArgs : RevitAPIPostDocEventArgs
    {
        internal DocumentOpenedEventArgs(Document document) : base(document) { }
    }
}
