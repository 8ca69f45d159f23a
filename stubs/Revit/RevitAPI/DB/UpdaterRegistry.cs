// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Registers updaters per document and their triggers.</summary>
    public static class UpdaterRegistry
    {
        private static readonly List<Registration> Registrations = new List<Registration>();

        /// <summary>
        /// The isOptional argument is ignored in this stub; in Revit it decides whether a document
        /// that holds this updater's data warns when it is opened where the updater is not
        /// registered.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, Document document, bool isOptional)
        {
            var id = updater.GetUpdaterId();
            if (IsUpdaterRegistered(id, document))
            {
                throw new Exceptions.ArgumentException("The updater is already registered in this document.");
            }
            Registrations.Add(new Registration { Updater = updater, Id = id, Document = document });
        }

        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change)
        {
            var registration = Find(id, document) ?? throw new Exceptions.ArgumentException("The updater is not registered in this document.");
            registration.Triggers.Add((filter, change));
        }

        public static bool IsUpdaterRegistered(UpdaterId id) => Registrations.Any(r => r.Id.Equals(id));

        public static bool IsUpdaterRegistered(UpdaterId id, Document document) => Find(id, document) != null;

        /// <summary>Unregisters the updater from every document.</summary>
        public static void UnregisterUpdater(UpdaterId id)
        {
            if (Registrations.RemoveAll(r => r.Id.Equals(id)) == 0)
            {
                throw new Exceptions.ArgumentException("The updater is not registered.");
            }
        }

        public static void UnregisterUpdater(UpdaterId id, Document document)
        {
            Registrations.Remove(Find(id, document) ?? throw new Exceptions.ArgumentException("The updater is not registered in this document."));
        }

        public static void RemoveDocumentTriggers(UpdaterId id, Document document) => Find(id, document)?.Triggers.Clear();

        public static void RemoveAllTriggers(UpdaterId id) => Registrations.Where(r => r.Id.Equals(id)).ToList().ForEach(r => r.Triggers.Clear());

        /// <summary>Runs, inside the transaction, each updater of the document whose triggers match its changes.</summary>
        internal static void Run(Document document, Transaction transaction)
        {
            var added = transaction.Added.ToList();
            var modified = transaction.Modified.ToList();
            foreach (var registration in Registrations.Where(r => r.Document == document).OrderBy(r => r.Updater.GetChangePriority()).ToList())
            {
                var addedIds = new List<ElementId>();
                var modifiedIds = new List<ElementId>();
                foreach (var (filter, change) in registration.Triggers)
                {
                    // Every trigger with no parameter id is matched against element additions only
                    // in this stub; Revit's change types also cover deletions, geometry changes
                    // and any change, which this stub does not treat separately.
                    if (change.ParameterId == null)
                    {
                        addedIds.AddRange(added.Where(id => Passes(document, filter, id)));
                    }
                    else
                    {
                        modifiedIds.AddRange(modified.Where(m => m.Parameter == change.ParameterId && !added.Contains(m.Element) && Passes(document, filter, m.Element)).Select(m => m.Element));
                    }
                }
                if (addedIds.Count + modifiedIds.Count > 0)
                {
                    registration.Updater.Execute(new UpdaterData(document, addedIds.Distinct().ToList(), modifiedIds.Distinct().ToList()));
                }
            }
        }

        private static bool Passes(Document document, ElementFilter filter, ElementId id)
        {
            var element = document.GetElement(id);
            return element != null && filter.PassesFilter(element);
        }

        private static Registration Find(UpdaterId id, Document document) => Registrations.FirstOrDefault(r => r.Id.Equals(id) && r.Document == document);

        private class Registration
        {
            public IUpdater Updater;
            public UpdaterId Id;
            public Document Document;
            public readonly List<(ElementFilter Filter, ChangeType Change)> Triggers = new List<(ElementFilter, ChangeType)>();
        }
    }
}
