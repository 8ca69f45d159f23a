using Autodesk.Revit.DB;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// Interface describing Revit Updater functionality in the IOC container.
    /// </summary>
    ///<typeparam name="T">T - type of class derived from IRevitUpdater interface</typeparam>
    public interface IRevitUpdaterRegistry<T> where T : class, IRevitUpdater
    {
        /// <summary>
        /// Registers the updater in the document.
        /// This method should be called when the document is opened or when the ApplicationInitialized event is generated (then the document is the active document in the Revit user interface).
        /// </summary>
        /// <param name="document">Revit document</param>
        void RegisterUpdater(Document document);

        /// <summary>
        /// Unregisters the updater in the document.
        /// This method should be called when the document is closed .
        /// </summary>
        /// <param name="document">Revit document</param>
        void UnregisterUpdater(Document document);

        /// <summary>
        /// Unregisters the updater and removes all of its triggers.
        /// This method should be called when the plugin has finished working.
        /// </summary>
        void UnregisterUpdater();

        /// <summary>
        /// Indicates whether the updater <typeparamref name="T"/> is registered in the document.
        /// </summary>
        /// <param name="document">Revit document</param>
        /// <returns>
        /// <see langword="true"/> if the updater is registered in the document, otherwise <see langword="false"/>
        /// </returns>
        bool IsUpdaterRegistered(Document document);
    }
}
