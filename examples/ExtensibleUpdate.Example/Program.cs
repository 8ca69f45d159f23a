/*
 * Runs a Revit session in a console process, registers one updater through the container's updater
 * builder, and commits a transaction that adds two conduits. ConduitAddedUpdater declares what it
 * watches: element additions, filtered to Conduit elements, accepting every document. The document
 * is opened after Build, and the transaction is the last step before the builder is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using Evretec.Core.V9;
using Evretec.Revit.ExtensibleUpdate;

namespace ExtensibleUpdate.Example
{
    /// <summary>
    /// A small updater: prints the conduits that a committed transaction added.
    /// </summary>
    public class ConduitAddedUpdater : IRevitUpdater
    {
        public bool CanRegisterUpdater(Document document) => true;

        public ICollection<ChangeType> ChangeTypes(Document document)
        {
            return new List<ChangeType> { Element.GetChangeTypeElementAddition() };
        }

        public ElementClassFilter ElementFilter() => new ElementClassFilter(typeof(Conduit));

        /// <summary>
        /// Joins all ids added in the change into one comma-separated line.
        /// </summary>
        public void Execute(UpdaterData data)
        {
            Console.WriteLine($"Updater ran: conduits added {string.Join(", ", data.GetAddedElementIds())}");
        }
    }

    /// <summary>
    /// Configures the updater on an Evretec container, builds it on the Revit stand-in's
    /// UIControlledApplication, opens a document and adds two conduits in one transaction.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var application = new Application();
            var controlledApplication = new ControlledApplication(application);
            var uiControlledApplication = new UIControlledApplication(controlledApplication, new AddInId(Guid.NewGuid()));

            IContainer container = new Container();
            container.AddEvretecCore();
            container.CreateUpdaterBuilder()
                .ConfigureUpdater<ConduitAddedUpdater>(settings =>
                {
                    // A fixed guid, unlike the add-in id built above, which is new on each run.
                    settings.UpdaterGuid = new Guid("0D8C1E58-2F57-4A43-9C4C-5E1E2B7E3A10");
                    settings.UpdaterName = "Conduit Added Updater";
                })
                .Build(uiControlledApplication);

            var document = application.NewProjectDocument(UnitSystem.Metric);
            controlledApplication.RaiseDocumentOpened(document);

            // First throws when the new document has no conduit type or no level.
            var conduitType = new FilteredElementCollector(document).OfClass(typeof(ConduitType)).First();
            var level = new FilteredElementCollector(document).OfClass(typeof(Level)).First();
            using (var transaction = new Transaction(document, "Add Conduits"))
            {
                transaction.Start();
                // The two segments meet at (10,0,0) and form an L. Both are created in one
                // transaction, so both additions belong to a single commit.
                Conduit.Create(document, conduitType.Id, new XYZ(0, 0, 0), new XYZ(10, 0, 0), level.Id);
                Conduit.Create(document, conduitType.Id, new XYZ(10, 0, 0), new XYZ(10, 10, 0), level.Id);
                // Printed before Commit, so it comes before any output the updater writes during
                // the commit.
                Console.WriteLine("Committing two conduits");
                transaction.Commit();
            }

            container.ClearUpdaterBuilder();
        }
    }
}
