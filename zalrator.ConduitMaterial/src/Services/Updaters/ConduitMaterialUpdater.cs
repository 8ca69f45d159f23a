/*
 * Repaints conduits through ConduitMaterialService.PaintConduit when a conduit is added or its
 * type parameter changes. CanRegisterUpdater allows this only when the material parameter exists
 * in the document and the stored Conduit flag is on. ElementFilter limits triggers to Conduit
 * elements, and Execute paints every added and modified conduit in the batch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Evretec.Revit.ExtensibleUpdate;
using zalrator.ConduitMaterial.Services.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.ConduitMaterial.Services.Updaters
{
    public class ConduitMaterialUpdater : IRevitUpdater
    {
        private readonly ConduitMaterialService conduitMaterialService;
        private readonly StorageService storageService;

        public ConduitMaterialUpdater(ConduitMaterialService conduitMaterialService, StorageService storageService)
        {
            this.conduitMaterialService = conduitMaterialService;
            this.storageService = storageService;
        }

        public bool CanRegisterUpdater(Document document)
        {
            var parameterExists = conduitMaterialService.IsMaterialParameterExists(document);
            var storageConduit = storageService.GetData(document).Conduit;
            return parameterExists && storageConduit;
        }

        public ICollection<ChangeType> ChangeTypes(Document document)
        {
            return new List<ChangeType>
            {
                Element.GetChangeTypeElementAddition(),
                Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.ELEM_TYPE_PARAM))
            };
        }

        public ElementClassFilter ElementFilter()
        {
            return new ElementClassFilter(typeof(Conduit));
        }

        public void Execute(UpdaterData data)
        {
            var doc = data.GetDocument();

            List<ElementId> elementIds = new List<ElementId>();
            elementIds.AddRange(data.GetAddedElementIds());
            elementIds.AddRange(data.GetModifiedElementIds());

            var elements =
              from elementId in elementIds
              select doc.GetElement(elementId);

            // Any exception ends the loop and is discarded, so conduits after a failing one in the
            // batch are skipped and nothing reaches Revit.
            try
            {
                // The explicit Conduit cast holds because ElementFilter lets only Conduit elements
                // trigger.
                foreach (Conduit element in elements)
                {
                    conduitMaterialService.PaintConduit(element);
                }
            }
            catch
            {
            }
        }

        internal static void ConfigureSetting(RevitUpdaterSettings config)
        {
            config.UpdaterName = "Conduit Material Updater";
            config.UpdaterInformation = "Conduit Material Updater";
            config.ChangePriority = (ChangePriority)12;
            // Fixed updater id, distinct from the GUIDs of the other three updaters.
            config.UpdaterGuid = new Guid("C928728B-22F5-4EF2-A9A2-0AA7DA82F01B");
        }
    }
}
