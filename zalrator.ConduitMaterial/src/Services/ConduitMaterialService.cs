/*
 * Mirrors the cable tray service for conduits. UpdateMaterialConduitType seeds a conduit type's
 * shared Material parameter from its default bend fitting when that parameter is unset.
 * PaintConduit paints each conduit of a type with that parameter's value through PaintService.
 * Both steps write to the document and need an open transaction, and running the update first lets
 * an empty type pick up the bend material before its conduits are painted.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using System.Collections.Generic;
    using System.Linq;

    public class ConduitMaterialService
    {
        private readonly PaintService paintService;
        private readonly MaterialSharedParameterService materialSharedParameterService;
        private readonly SelectService selectService;
        private readonly MaterialService materialService;


        public ConduitMaterialService(PaintService paintService, MaterialSharedParameterService materialSharedParameterService, SelectService selectService, MaterialService materialService)
        {
            this.paintService = paintService;
            this.materialSharedParameterService = materialSharedParameterService;
            this.selectService = selectService;
            this.materialService = materialService;
        }

        private ElementId GetBendMaterial(Autodesk.Revit.DB.Electrical.ConduitType conduitType)
        {
            // Conduits use the general default bend parameter, unlike cable trays which use the
            // horizontal one.
            return materialService.FindBendMaterialParameter(conduitType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM);
        }

        /// <summary>
        /// Example: an unset Material with a bend result of 123 becomes 123, while a type already
        /// set to 456 keeps it, so repeated runs only fill types that are still empty.
        /// </summary>
        public void UpdateMaterialConduitType(ConduitType conduitType)
        {
            var parameter = this.GetMaterialParameter(conduitType);
            var conduitMaterialId = parameter.AsElementId();
            var bendMaterialId = GetBendMaterial(conduitType);

            // An existing material is never overwritten; only an unset value takes the bend
            // material, which may itself be InvalidElementId.
            if (conduitMaterialId == ElementId.InvalidElementId)
            {
                parameter.Set(bendMaterialId);
            }
        }

        /// <summary>
        /// Walks the conduits of this type within the conduit category, so one call paints each
        /// instance with the same type-level material.
        /// </summary>
        public void PaintConduit(ConduitType conduitType)
        {
            var document = conduitType.Document;
            foreach (var conduit in this.SelectConduitsByType(document, conduitType.Id))
            {
                PaintConduit(conduit);
            }
        }

        /// <summary>
        /// The material is read from the conduit's type, as the shared parameter is a type
        /// parameter. The default options repaint every top-level solid face, overwriting earlier
        /// paint.
        /// </summary>
        public void PaintConduit(Conduit conduit)
        {
            var conduitType = conduit.Document.GetElement(conduit.GetTypeId()) as ConduitType;
            // If the type material is unset, the paint service removes paint instead of applying
            // it.
            var materialId = this.GetMaterialParameter(conduitType).AsElementId();
            this.paintService.PaintElementFaces(conduit, materialId);
        }

        /// <summary>
        /// A null result also comes when the first type lacks a parameter named Material, which is
        /// how callers detect that the shared parameter is not yet bound.
        /// </summary>
        public Parameter FindConduitTypeParameter(Document document)
        {
            // Only the first type is checked; with no conduit types there is no parameter.
            var conduitType = this.SelectConduitTypes(document).FirstOrDefault();
            return conduitType == null ? null : GetMaterialParameter(conduitType);
        }

        public bool IsMaterialParameterExists(Document document)
        {
            return FindConduitTypeParameter(document) != null;
        }

        private Parameter GetMaterialParameter(ConduitType conduitType)
        {
            return this.materialSharedParameterService.GetMaterialParameter(conduitType);
        }

        /// <summary>
        /// FindConduitTypeParameter probes only the first entry of this list, so the order returned
        /// here decides which type is checked.
        /// </summary>
        public IList<ConduitType> SelectConduitTypes(Document document)
        {
            return this.selectService.SelectTypes<ConduitType>(document);
        }

        public IList<Conduit> SelectConduitsByType(Document document, ElementId conduitTypeId)
        {
            return this.selectService.SelectElementsByType<Conduit>(document, BuiltInCategory.OST_Conduit, conduitTypeId);
        }
    }
}
