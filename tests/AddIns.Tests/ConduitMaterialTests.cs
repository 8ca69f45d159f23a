/*
 * Runs the ConduitMaterial services against a project opened in a fresh RevitSession. xUnit builds
 * a new instance for each test, so each test gets its own session, container and document. Each
 * model edit goes through RevitSession.Change, and painted materials are read back face by face
 * from an element's first geometry object. Most tests must call SharedParameterController.Create
 * before they read or write the "Material" parameter, and the updater tests must also set the
 * switches before they register.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using Evretec.Core.V9;
using Evretec.Revit.ExtensibleUpdate;
using Evretec.Revit.V9;
using Evretec.Revit.V9.UI;
using zalrator.ConduitMaterial.Revit;
using zalrator.ConduitMaterial.Services;
using zalrator.ConduitMaterial.Services.ExtensibleStorage;
using zalrator.ConduitMaterial.Services.Updaters;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>
    /// The ConduitMaterial add-in behind its licence check, joined as App.OnStartup and the
    /// command join it.
    /// </summary>
    public class ConduitMaterialTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the session exists when Build
        /// receives its UIControlledApplication.
        /// </summary>
        private readonly RevitSession session = new RevitSession();
        private readonly IContainer container = new Container();
        private readonly Document document;

        public ConduitMaterialTests()
        {
            // The steps run in this order: core services, then the context, then the four updaters
            // each configured with its settings and built against the session's
            // UIControlledApplication, then extension storage. The project is opened only after
            // all of this.
            container.AddEvretecCore();
            container.AddSingleton<IRevitContext, RevitContext>();
            container.CreateUpdaterBuilder()
                .ConfigureUpdater<ConduitMaterialUpdater>(ConduitMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<ConduitTypeMaterialUpdater>(ConduitTypeMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<CableTrayMaterialUpdater>(CableTrayMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<CableTrayTypeMaterialUpdater>(CableTrayTypeMaterialUpdater.ConfigureSetting)
                .Build(session.UIControlledApplication);
            container.BuildExtensionStorage();

            document = session.OpenProject();
            // As RevitAppCommand does before the command runs.
            ((RevitContext)container.Resolve<IRevitContext>()).SetUIApplication(new UIApplication(session.Application));
        }

        /// <summary>
        /// Both switches are written in one change. RegisterUpdaterBuilder registers an updater
        /// only where its switch is on, so tests call this first.
        /// </summary>
        private void SwitchOn(bool conduit, bool cableTray)
        {
            RevitSession.Change(document, () => container.Resolve<StorageService>()
                .SetData(document, new ConduitMaterialData { Conduit = conduit, CableTray = cableTray }));
        }

        /// <summary>
        /// LookupParameter gives null where the shared parameter was never created, so this helper
        /// needs SharedParameterController.Create to have run.
        /// </summary>
        private static ElementId Material(Element type) => type.LookupParameter("Material").AsElementId();

        /// <summary>
        /// The id is assigned inside the change callback and read only after Change returns.
        /// </summary>
        private ElementId NewMaterial(string name)
        {
            ElementId id = null;
            RevitSession.Change(document, () => id = Autodesk.Revit.DB.Material.Create(document, name));
            return id;
        }

        /// <summary>
        /// The first geometry object must be a Solid, or the cast throws. Distinct collapses the
        /// per-face results, so an element painted evenly with one material gives a one-entry array
        /// such as { first }.
        /// </summary>
        private ElementId[] Paint(Element element)
        {
            var solid = (Solid)element.get_Geometry(new Options()).First();
            return solid.Faces.Cast<Face>().Select(face => document.GetPaintedMaterial(element.Id, face)).Distinct().ToArray();
        }

        /// <summary>
        /// This draws a conduit 10 units long along x on the first level, using the first conduit
        /// type. That is why RevitSession.First&lt;ConduitType&gt; in the tests is the type of
        /// every conduit added.
        /// </summary>
        private Conduit AddConduit()
        {
            Conduit conduit = null;
            RevitSession.Change(document, () => conduit = Conduit.Create(document, RevitSession.First<ConduitType>(document).Id,
                new XYZ(0, 0, 0), new XYZ(10, 0, 0), RevitSession.First<Level>(document).Id));
            return conduit;
        }

        private CableTray AddCableTray()
        {
            CableTray cableTray = null;
            RevitSession.Change(document, () => cableTray = CableTray.Create(document, RevitSession.First<CableTrayType>(document).Id,
                new XYZ(0, 0, 0), new XYZ(10, 0, 0), RevitSession.First<Level>(document).Id));
            return cableTray;
        }

        /// <summary>
        /// Both apps add a panel named ConduitMaterial to the zalrator tab. CreateRibbonPanel
        /// throws when a panel name is already used on a tab, so the second app has to use a
        /// suffixed name while keeping the same title.
        /// </summary>
        [Fact]
        public void RibbonPanelInUseGetsASuffixedNameWithTheSameTitle()
        {
            var first = new App();
            var second = new App();
            first.OnCreateRibbon(new RibbonManager(session.UIControlledApplication));
            second.OnCreateRibbon(new RibbonManager(session.UIControlledApplication));

            // GetRibbonPanels keeps the tab's insertion order, so panels[0] is the first app's
            // panel. The prefix filter keeps only the two panels under test.
            var panels = session.UIControlledApplication.GetRibbonPanels("zalrator").Where(p => p.Name.StartsWith("ConduitMaterial")).ToList();
            Assert.Equal(2, panels.Count);
            Assert.Equal("ConduitMaterial", panels[0].Name);
            Assert.StartsWith("ConduitMaterial ", panels[1].Name);
            Assert.All(panels, panel => Assert.Equal("ConduitMaterial", panel.Title));

            // Visible reads the AdWindows mirror's IsVisible, so closing the second app's panel
            // must hide that panel and leave the first one shown.
            second.ClosePanel();
            Assert.False(panels[1].Visible);
            Assert.True(panels[0].Visible);
        }

        [Fact]
        public void StorageKeepsTheSwitchesOnProjectInformation()
        {
            var storage = container.Resolve<StorageService>();
            // A project that was never written reads back with both switches false.
            var none = storage.GetData(document);
            Assert.False(none.Conduit || none.CableTray);

            SwitchOn(conduit: true, cableTray: false);
            var stored = storage.GetData(document);
            Assert.True(stored.Conduit);
            Assert.False(stored.CableTray);

            // ResetData changes the model, so it runs inside a change, like SetData does.
            RevitSession.Change(document, () => storage.ResetData(document));
            Assert.False(storage.GetData(document).Conduit);
        }

        [Fact]
        public void SharedParameterIsCreatedOnceOnConduitAndCableTrayTypes()
        {
            var controller = container.Resolve<SharedParameterController>();
            // The second Create must not add a second parameter; the Single assert below fails on
            // two.
            controller.Create();
            controller.Create();

            Assert.Single(container.Resolve<SharedParameterService>().SelectSharedParameters(document));
            Assert.NotNull(RevitSession.First<ConduitType>(document).LookupParameter("Material"));
            Assert.NotNull(RevitSession.First<CableTrayType>(document).LookupParameter("Material"));
            // The parameter is bound to the types only, so a conduit instance has no "Material"
            // parameter.
            Assert.Null(AddConduit().LookupParameter("Material"));
        }

        /// <summary>
        /// The trace runs in three steps. An unset type material is filled from the default bend's
        /// Material. A material set by hand is kept. With both cleared, the type stays invalid and
        /// every face reads InvalidElementId.
        /// </summary>
        [Fact]
        public void UpdateConduitsFillsUnsetTypesFromTheBendAndPaints()
        {
            container.Resolve<SharedParameterController>().Create();
            var conduitType = RevitSession.First<ConduitType>(document);
            var conduit = AddConduit();
            // The default bend is reached through the type's RBS_CURVETYPE_DEFAULT_BEND_PARAM.
            var bend = document.GetElement(conduitType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM).AsElementId());
            var bendMaterial = bend.LookupParameter("Material").AsElementId();

            container.Resolve<ConduitMaterialController>().UpdateConduits();
            Assert.Equal(bendMaterial, Material(conduitType));
            Assert.Equal(new[] { bendMaterial }, Paint(conduit));

            // Once the type has a material of its own, UpdateConduits keeps it rather than
            // refilling it from the bend, and repaints with it.
            var chosen = NewMaterial("Chosen");
            RevitSession.Change(document, () => conduitType.LookupParameter("Material").Set(chosen));
            container.Resolve<ConduitMaterialController>().UpdateConduits();
            Assert.Equal(chosen, Material(conduitType));
            Assert.Equal(new[] { chosen }, Paint(conduit));

            // A type whose bend has no material stays unset, and its conduits lose their paint.
            RevitSession.Change(document, () =>
            {
                // The type material is cleared first and then the bend, inside one change.
                conduitType.LookupParameter("Material").Set(ElementId.InvalidElementId);
                conduitType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM).Set(ElementId.InvalidElementId);
            });
            container.Resolve<ConduitMaterialController>().UpdateConduits();
            Assert.Equal(ElementId.InvalidElementId, Material(conduitType));
            Assert.Equal(new[] { ElementId.InvalidElementId }, Paint(conduit));
        }

        /// <summary>
        /// For cable trays the source is the default horizontal bend, not the plain default bend
        /// used for conduits.
        /// </summary>
        [Fact]
        public void UpdateCableTraysFillsUnsetTypesFromTheHorizontalBendAndPaints()
        {
            container.Resolve<SharedParameterController>().Create();
            var cableTrayType = RevitSession.First<CableTrayType>(document);
            var cableTray = AddCableTray();
            var bend = document.GetElement(cableTrayType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM).AsElementId());

            container.Resolve<CableTrayMaterialController>().UpdateCableTrays();

            Assert.Equal(bend.LookupParameter("Material").AsElementId(), Material(cableTrayType));
            Assert.Equal(new[] { Material(cableTrayType) }, Paint(cableTray));
        }

        [Fact]
        public void NoTypesAndNoGeometryAreNoErrors()
        {
            // A family holds no conduit or cable tray types; a level has no model geometry.
            var family = session.Application.NewFamilyDocument("Generic Model.rft");
            // Neither service may throw on a document without conduit or cable tray types; both
            // just report false.
            Assert.False(container.Resolve<ConduitMaterialService>().IsMaterialParameterExists(family));
            Assert.False(container.Resolve<CableTrayMaterialService>().IsMaterialParameterExists(family));
            // Painting an element that has no solid is expected to return without error.
            container.Resolve<PaintService>().PaintElementFaces(RevitSession.First<Level>(document), ElementId.InvalidElementId);
        }

        /// <summary>
        /// Both conditions are needed. With the switch on but no parameter, nothing registers.
        /// After Create, only the conduit pair registers, because the cable tray switch is off.
        /// </summary>
        [Fact]
        public void UpdatersRegisterOnlyWhereTheParameterExistsAndTheSwitchIsOn()
        {
            SwitchOn(conduit: true, cableTray: false);
            container.RegisterUpdaterBuilder(document);
            Assert.False(container.Resolve<IRevitUpdaterRegistry<ConduitMaterialUpdater>>().IsUpdaterRegistered(document));

            // RegisterUpdaterBuilder is called again on the same document after Create, and must
            // now register the conduit updaters.
            container.Resolve<SharedParameterController>().Create();
            container.RegisterUpdaterBuilder(document);
            Assert.True(container.Resolve<IRevitUpdaterRegistry<ConduitMaterialUpdater>>().IsUpdaterRegistered(document));
            Assert.True(container.Resolve<IRevitUpdaterRegistry<ConduitTypeMaterialUpdater>>().IsUpdaterRegistered(document));
            Assert.False(container.Resolve<IRevitUpdaterRegistry<CableTrayMaterialUpdater>>().IsUpdaterRegistered(document));
            Assert.False(container.Resolve<IRevitUpdaterRegistry<CableTrayTypeMaterialUpdater>>().IsUpdaterRegistered(document));
        }

        /// <summary>
        /// The type materials are set before the elements are added, so the addition updaters paint
        /// new elements with "First". The later type change must then repaint the elements that
        /// already exist.
        /// </summary>
        [Fact]
        public void UpdatersPaintNewConduitsAndRepaintOnTypeMaterialChange()
        {
            SwitchOn(conduit: true, cableTray: true);
            container.Resolve<SharedParameterController>().Create();
            container.RegisterUpdaterBuilder(document);
            var first = NewMaterial("First");
            var second = NewMaterial("Second");
            var conduitType = RevitSession.First<ConduitType>(document);
            var cableTrayType = RevitSession.First<CableTrayType>(document);
            RevitSession.Change(document, () =>
            {
                conduitType.LookupParameter("Material").Set(first);
                cableTrayType.LookupParameter("Material").Set(first);
            });

            var conduit = AddConduit();
            var cableTray = AddCableTray();
            Assert.Equal(new[] { first }, Paint(conduit));
            Assert.Equal(new[] { first }, Paint(cableTray));

            // This change touches only the types; the asserts expect the type updaters to carry
            // "Second" to the elements.
            RevitSession.Change(document, () =>
            {
                conduitType.LookupParameter("Material").Set(second);
                cableTrayType.LookupParameter("Material").Set(second);
            });
            Assert.Equal(new[] { second }, Paint(conduit));
            Assert.Equal(new[] { second }, Paint(cableTray));
        }
    }
}
