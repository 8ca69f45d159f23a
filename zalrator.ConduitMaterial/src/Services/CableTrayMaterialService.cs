/*
 * Gives cable tray types a material value and paints each tray's faces with it.
 * UpdateMaterialCableTrayType fills the type's shared Material parameter from the horizontal bend
 * fitting when that parameter is unset. PaintCableTray then reads the same parameter for every
 * tray of the type and hands it to PaintService, so running the update before painting lets a
 * newly filled value reach the faces. Both steps change the document, so callers need an open
 * transaction.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using System.Collections.Generic;
    using System.Linq;

    public class CableTrayMaterialService
    {
        private readonly PaintService paintService;
        private readonly MaterialSharedParameterService materialSharedParameterService;
        /// <summary>
        /// Serves both the type listing and the per-type instance listing below.
        /// </summary>
        private readonly SelectService selectService;
        private readonly MaterialService materialService;


        public CableTrayMaterialService(PaintService paintService, MaterialSharedParameterService materialSharedParameterService, SelectService selectService, MaterialService materialService)
        {
            this.paintService = paintService;
            this.materialSharedParameterService = materialSharedParameterService;
            this.selectService = selectService;
            this.materialService = materialService;
        }

        private ElementId GetBendMaterial(Autodesk.Revit.DB.Electrical.CableTrayType cableTrayType)
        {
            // Cable trays read the horizontal bend fitting; other bend directions are not
            // consulted.
            return materialService.FindBendMaterialParameter(cableTrayType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM);
        }

        /// <summary>
        /// Looks up the instance's type in the instance's own document and delegates to the type
        /// overload, so trays of one type all report the same union id.
        /// </summary>
        public ElementId GetUnion(CableTray cableTray)
        {
            var type = cableTray.Document.GetElement(cableTray.GetTypeId()) as CableTrayType;
            return GetUnion(type);
        }

        public ElementId GetUnion(CableTrayType cableTrayType)
        {
            // Returns the default union fitting id; InvalidElementId when the type has none
            // assigned.
            return cableTrayType.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_UNION_PARAM).AsElementId();
        }

        /// <summary>
        /// Example: a type whose Material is unset and whose bend lookup yields id 123 ends with
        /// Material 123, while a type already holding 456 keeps 456 whatever the bend gives.
        /// Rerunning therefore only fills types still left empty.
        /// </summary>
        public void UpdateMaterialCableTrayType(CableTrayType cableTrayType)
        {
            var parameter = this.GetMaterialParameter(cableTrayType);
            var cableTrayMaterialId = parameter.AsElementId();
            var bendMaterialId = GetBendMaterial(cableTrayType);

            // An existing material is never overwritten; only an unset value takes the bend
            // material, which may itself be InvalidElementId.
            if (cableTrayMaterialId == ElementId.InvalidElementId)
            {
                parameter.Set(bendMaterialId);
            }
        }

        /// <summary>
        /// Collects the trays by category and this type's id, so every tray of one type receives
        /// that type's single material.
        /// </summary>
        public void PaintCableTray(CableTrayType cableTrayType)
        {
            var document = cableTrayType.Document;
            foreach (var cableTray in SelectCableTrayByType(document, cableTrayType.Id))
            {
                PaintCableTray(cableTray);
            }
        }

        /// <summary>
        /// The material is read from the tray's type rather than the instance, since the shared
        /// parameter is a type parameter. Default geometry options are used with repainting on, so
        /// every top-level solid face is repainted, including faces painted earlier.
        /// </summary>
        public void PaintCableTray(CableTray cableTray)
        {
            var cableTrayType = cableTray.Document.GetElement(cableTray.GetTypeId()) as CableTrayType;
            // If the type material is unset, the paint service removes paint instead of applying
            // it.
            var materialId = GetMaterialParameter(cableTrayType).AsElementId();
            paintService.PaintElementFaces(cableTray, materialId);
        }

        /// <summary>
        /// A null result also comes when the first type has no parameter named Material, because
        /// LookupParameter returns null when nothing matches; callers use this to tell whether the
        /// shared parameter is bound yet.
        /// </summary>
        public Parameter FindCableTrayTypeParameter(Document document)
        {
            // Only the first type is checked; with no cable tray types there is no parameter.
            CableTrayType cableTrayType = this.SelectCableTrayTypes(document).FirstOrDefault();
            return cableTrayType == null ? null : GetMaterialParameter(cableTrayType);
        }

        /// <summary>
        /// Because only the first type is probed, true assumes every cable tray type shares that
        /// parameter binding.
        /// </summary>
        public bool IsMaterialParameterExists(Document document)
        {
            return FindCableTrayTypeParameter(document) != null;
        }

        private Parameter GetMaterialParameter(CableTrayType cableTrayType)
        {
            return materialSharedParameterService.GetMaterialParameter(cableTrayType);
        }

        public IList<CableTrayType> SelectCableTrayTypes(Document document)
        {
            return selectService.SelectTypes<CableTrayType>(document);
        }

        /// <summary>
        /// Filters by the cable tray category as well as the type id, so elements of other
        /// categories that use the same type id are not returned.
        /// </summary>
        public IList<CableTray> SelectCableTrayByType(Document document, ElementId cableTrayTypeId)
        {
            return selectService.SelectElementsByType<CableTray>(document, BuiltInCategory.OST_CableTray, cableTrayTypeId);
        }
    }
}
