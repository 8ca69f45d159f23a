/*
 * Stores one value per element as a JSON string in the single field of an extensible-storage
 * schema, found by the guid in the settings. Save creates that schema on first use. Load and Reset
 * only look it up, so before any Save, Load returns the default value and Reset does nothing.
 */
using System.Web.Script.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Evretec.Revit.V9.ExtensibleStorage
{
    /// <summary>
    /// Keeps a <typeparamref name="T"/> as JSON in the one string field of an entity of the configured schema.
    /// </summary>
    public class RevitJsonStorage<T> : IRevitJsonStorage<T>
    {
        /// <summary>
        /// Must match the field of any schema already registered under the same guid, since lookup
        /// reuses that schema as it is found.
        /// </summary>
        private const string FieldName = "Json";
        private readonly RevitSchemaSettings settings;
        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        /// <summary>
        /// Creates the storage for the schema the settings describe.
        /// </summary>
        public RevitJsonStorage(RevitSchemaSettings settings)
        {
            this.settings = settings;
        }

        /// <inheritdoc/>
        public void Save(Element element, T value)
        {
            var entity = new Entity(GetOrCreateSchema());
            entity.Set<string>(FieldName, serializer.Serialize(value));
            element.SetEntity(entity);
        }

        /// <inheritdoc/>
        public T Load(Element element)
        {
            var schema = Schema.Lookup(settings.SchemaGuid);
            var entity = schema == null ? null : element.GetEntity(schema);
            // An element without an entity of this schema yields an invalid entity, which is read
            // as no value.
            var json = entity != null && entity.IsValid() ? entity.Get<string>(FieldName) : null;
            return string.IsNullOrEmpty(json) ? default(T) : serializer.Deserialize<T>(json);
        }

        /// <inheritdoc/>
        public void Reset(Element element)
        {
            var schema = Schema.Lookup(settings.SchemaGuid);
            if (schema != null)
            {
                element.DeleteEntity(schema);
            }
        }

        private Schema GetOrCreateSchema()
        {
            // An existing schema is reused, so the name, documentation and vendor id in the
            // settings apply only to the call that first builds it.
            var schema = Schema.Lookup(settings.SchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            var builder = new SchemaBuilder(settings.SchemaGuid);
            builder.SetSchemaName(settings.SchemaName);
            builder.SetDocumentation(settings.SchemaDocumentation);
            builder.SetVendorId(settings.VendorId);
            builder.AddSimpleField(FieldName, typeof(string));
            return builder.Finish();
        }
    }
}
