/*
 * Holds per-document switches for the conduit and cable tray material updaters, kept as JSON in
 * extensible storage. ConfigureSetting gives that storage a fixed schema name, GUID and vendor id.
 */
using Autodesk.Revit.DB;
using Evretec.Revit.ExtensibleUpdate;
using Evretec.Revit.V9.ExtensibleStorage;
using System;

namespace zalrator.ConduitMaterial.Services.ExtensibleStorage
{
    public class ConduitMaterialData
    {
        public bool Conduit { get; set; }
        public bool CableTray { get; set; }

        internal static void ConfigureSetting(RevitSchemaSettings config)
        {
            config.SchemaName = "ConduitMaterialData";
            config.SchemaDocumentation = "Schema to control if the updater is active on the document.";
            // Saved records are tied to this schema GUID, so changing it leaves earlier data
            // unread.
            config.SchemaGuid = new Guid("8E8D6CCF-40E9-42B5-BD7A-FAEC4C2F4A13");
            config.VendorId = "zalrator";
        }
    }
}
