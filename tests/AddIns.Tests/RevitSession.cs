using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// The Revit stand-in's updater registry and several add-in classes are static: tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AddIns.Tests
{
    /// <summary>
    /// A session of the Revit stand-in as Revit.Host starts one for an add-in.
    /// </summary>
    internal sealed class RevitSession
    {
        public Application Application { get; }
        public ControlledApplication ControlledApplication { get; }
        public UIControlledApplication UIControlledApplication { get; }

        public RevitSession(string user = null)
        {
            Application = new Application(user);
            ControlledApplication = new ControlledApplication(Application);
            UIControlledApplication = new UIControlledApplication(ControlledApplication, new AddInId(Guid.NewGuid()));
        }

        /// <summary>
        /// A new project, announced with DocumentOpened as Revit does.
        /// </summary>
        public Document OpenProject()
        {
            var document = Application.NewProjectDocument(UnitSystem.Metric);
            ControlledApplication.RaiseDocumentOpened(document);
            return document;
        }

        public static T First<T>(Document document) where T : Element
        {
            return new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().First();
        }

        public static void Change(Document document, Action change)
        {
            using (var transaction = new Transaction(document, "Test"))
            {
                transaction.Start();
                change();
                transaction.Commit();
            }
        }
    }
}
