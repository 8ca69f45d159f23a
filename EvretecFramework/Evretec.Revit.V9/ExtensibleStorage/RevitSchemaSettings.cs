using System;

namespace Evretec.Revit.V9.ExtensibleStorage
{
    /// <summary>
    /// The extensible storage schema that keeps one stored type.
    /// </summary>
    public class RevitSchemaSettings
    {
        /// <summary>
        /// The schema's guid; must be set.
        /// </summary>
        public Guid SchemaGuid { get; set; }

        /// <summary>
        /// The schema's name.
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// The schema's documentation.
        /// </summary>
        public string SchemaDocumentation { get; set; }

        /// <summary>
        /// The vendor id of the add-in owning the schema.
        /// </summary>
        public string VendorId { get; set; }
    }
}
