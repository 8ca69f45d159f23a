/*
 * Checks the updater builder: validation of its settings, registration on document open and on the
 * first ProgressChanged, trigger filtering on commit, re-registration and clearing. The container
 * holds the test's own ConduitUpdater instance as a singleton. Tests change its Allow and Changes
 * fields to steer registration and triggers, and read Runs to see each Execute. The builder is
 * configured once in the constructor, and each test chooses when to Build.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Evretec.Abstractions.V9;
using Evretec.Core.V9;
using Evretec.Revit.ExtensibleUpdate;
using Xunit;

namespace AddIns.Tests
{
    public class ExtensibleUpdateTests
    {
        public class ConduitUpdater : IRevitUpdater
        {
            /// <summary>
            /// CanRegisterUpdater returns this field, so registration depends on its value at the
            /// moment each document is registered.
            /// </summary>
            public bool Allow = true;
            /// <summary>
            /// The default trigger is element addition, filtered to the Conduit class by
            /// ElementFilter.
            /// </summary>
            public List<ChangeType> Changes = new List<ChangeType> { Element.GetChangeTypeElementAddition() };
            public List<UpdaterData> Runs = new List<UpdaterData>();

            public void Execute(UpdaterData data) => Runs.Add(data);
            public ElementClassFilter ElementFilter() => new ElementClassFilter(typeof(Conduit));
            public ICollection<ChangeType> ChangeTypes(Document document) => Changes;
            public bool CanRegisterUpdater(Document document) => Allow;
        }

        /// <summary>
        /// OtherUpdater is never configured, so its registry must not resolve.
        /// </summary>
        public class OtherUpdater : ConduitUpdater
        {
        }

        /// <summary>
        /// Both a GUID and a non-blank name are required; ConfigureRefusesMissingOrRepeatedSettings
        /// shows each omission throwing.
        /// </summary>
        private static void Configure(RevitUpdaterSettings settings)
        {
            settings.UpdaterGuid = new Guid("6A4C1F0E-3B7D-4E55-9B0A-2F1C8D9E7A31");
            settings.UpdaterName = "Conduit Updater";
        }

        private readonly RevitSession session = new RevitSession();
        private readonly ConduitUpdater updater = new ConduitUpdater();
        private readonly IContainer container = new Container();
        private readonly RevitUpdaterBuilder builder;

        public ExtensibleUpdateTests()
        {
            container.AddEvretecCore();
            // This registers the test's own instance, so whatever the builder resolves is the
            // object whose fields the tests change.
            container.AddSingleton(updater);
            builder = container.CreateUpdaterBuilder().ConfigureUpdater<ConduitUpdater>(Configure);
        }

        private IRevitUpdaterRegistry<ConduitUpdater> Registry => container.Resolve<IRevitUpdaterRegistry<ConduitUpdater>>();

        private static Conduit AddConduit(Document document)
        {
            Conduit conduit = null;
            RevitSession.Change(document, () => conduit = Conduit.Create(document, RevitSession.First<ConduitType>(document).Id,
                new XYZ(0, 0, 0), new XYZ(10, 0, 0), RevitSession.First<Level>(document).Id));
            return conduit;
        }

        [Fact]
        public void ConfigureRefusesMissingOrRepeatedSettings()
        {
            // A fresh builder is used so the repeat check below is kept apart from these three
            // refusals: no callback, no GUID, and a whitespace name.
            var other = new Container().CreateUpdaterBuilder();
            Assert.Throws<ArgumentException>(() => other.ConfigureUpdater<ConduitUpdater>(null));
            Assert.Throws<ArgumentException>(() => other.ConfigureUpdater<ConduitUpdater>(s => s.UpdaterName = "Name"));
            Assert.Throws<ArgumentException>(() => other.ConfigureUpdater<ConduitUpdater>(s => { s.UpdaterGuid = Guid.NewGuid(); s.UpdaterName = " "; }));
            // ConduitUpdater was already configured in the constructor, so configuring it a second
            // time throws.
            Assert.Throws<ArgumentException>(() => builder.ConfigureUpdater<ConduitUpdater>(Configure));
        }

        [Fact]
        public void OpenedDocumentGetsTheUpdaterOnlyWhereItMayRegister()
        {
            // Allow is read as each document opens: the first opens while it is true, the second
            // after it is set false.
            builder.Build(session.UIControlledApplication);

            var allowed = session.OpenProject();
            updater.Allow = false;
            var refused = session.OpenProject();

            Assert.True(Registry.IsUpdaterRegistered(allowed));
            Assert.False(Registry.IsUpdaterRegistered(refused));
        }

        [Fact]
        public void FirstProgressChangedRegistersInDocumentsAlreadyOpen()
        {
            // The project opened before Build is registered only when ProgressChanged is first
            // raised. The one opened between the two raises stays unregistered, so only the first
            // raise registers.
            var openBefore = session.Application.NewProjectDocument(UnitSystem.Metric);
            builder.Build(session.UIControlledApplication);

            session.ControlledApplication.RaiseProgressChanged();
            var openLater = session.Application.NewProjectDocument(UnitSystem.Metric);
            session.ControlledApplication.RaiseProgressChanged();

            Assert.True(Registry.IsUpdaterRegistered(openBefore));
            Assert.False(Registry.IsUpdaterRegistered(openLater));
        }

        [Fact]
        public void RegistryOfAnUnconfiguredTypeThrowsWhenResolved()
        {
            builder.Build(session.UIControlledApplication);

            // The concrete registry type is resolved here, and it throws for a type that was never
            // configured.
            Assert.ThrowsAny<Exception>(() => container.Resolve<RevitUpdaterRegistry<OtherUpdater>>());
        }

        [Fact]
        public void CommitRunsTheUpdaterForMatchingChangesOnly()
        {
            builder.Build(session.UIControlledApplication);
            var document = session.OpenProject();

            RevitSession.Change(document, () => CableTray.Create(document, RevitSession.First<CableTrayType>(document).Id,
                new XYZ(0, 0, 0), new XYZ(5, 0, 0), RevitSession.First<Level>(document).Id));
            // A cable tray does not pass the Conduit class filter, so the commit runs nothing.
            Assert.Empty(updater.Runs);

            var conduit = AddConduit(document);
            // Adding one conduit gives exactly one run, for this document, with the conduit as
            // added and nothing as modified.
            var run = Assert.Single(updater.Runs);
            Assert.Same(document, run.GetDocument());
            Assert.Equal(new[] { conduit.Id }, run.GetAddedElementIds());
            Assert.Empty(run.GetModifiedElementIds());
        }

        /// <summary>
        /// A document refused at open can be registered later. RegisterUpdaterBuilder reads Allow
        /// and Changes afresh, so the new trigger replaces element addition.
        /// </summary>
        [Fact]
        public void RegisterUpdaterBuilderRegistersAgainWithNewTriggers()
        {
            builder.Build(session.UIControlledApplication);
            updater.Allow = false;
            var document = session.OpenProject();
            Assert.False(Registry.IsUpdaterRegistered(document));

            updater.Allow = true;
            // The new trigger fires on changes to the element type parameter.
            updater.Changes = new List<ChangeType> { Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.ELEM_TYPE_PARAM)) };
            container.RegisterUpdaterBuilder(document);
            Assert.True(Registry.IsUpdaterRegistered(document));

            var conduit = AddConduit(document);
            // Addition is no longer a trigger, so creating the conduit runs nothing.
            Assert.Empty(updater.Runs);
            // Setting the conduit to its own type still counts as a type change and reports the
            // conduit as modified.
            RevitSession.Change(document, () => conduit.ChangeTypeId(conduit.GetTypeId()));
            Assert.Equal(new[] { conduit.Id }, Assert.Single(updater.Runs).GetModifiedElementIds());
        }

        /// <summary>
        /// Clearing works at both levels: ClearUpdaterBuilder after the first document opens, and
        /// builder.Clear after the second. After both, no document is registered and adding
        /// conduits runs nothing.
        /// </summary>
        [Fact]
        public void ClearRemovesEveryUpdaterAndTrigger()
        {
            builder.Build(session.UIControlledApplication);
            var first = session.OpenProject();
            container.ClearUpdaterBuilder();
            var second = session.OpenProject();
            builder.Clear();

            AddConduit(first);
            AddConduit(second);
            Assert.False(Registry.IsUpdaterRegistered(first));
            Assert.False(Registry.IsUpdaterRegistered(second));
            Assert.Empty(updater.Runs);
        }
    }
}
