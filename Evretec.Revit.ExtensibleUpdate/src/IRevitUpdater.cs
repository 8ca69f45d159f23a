using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// Interface extending the functionality of the <see cref="IUpdater"/> interface.  
    /// </summary>
    public interface IRevitUpdater
    {
        /// <summary>
        /// The Execute() method is invoked by Revit when document that has a dynamic model updater is modified.
        /// </summary>
		/// <param name="data">The UpdaterData containing information on document change.</param>
        void Execute(UpdaterData data);

        /// <summary>
        /// Function that defines elements to be filtered by the Revit updater.
        /// </summary>
        /// <returns>Function that defines filter</returns>
        ElementClassFilter ElementFilter();

        /// <summary>
        /// Function that determines the types of events queued by Revit to notify you about changes to Revit documents and element states.
        /// </summary>
        /// <param name="document">Revit document</param>
        /// <returns>Collection of updater events</returns>
        ICollection<ChangeType> ChangeTypes(Document document);

        /// <summary>
        /// Function that determines whether the updater may be registered in the document.
        /// </summary>
        /// <param name="document">Revit document</param>
        /// <returns><see langword="true"/> if the updater may be registered in the document, otherwise <see langword="false"/></returns>
        bool CanRegisterUpdater(Document document);
    }
}
