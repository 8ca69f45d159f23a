// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A schema of extensible storage, registered for the session.</summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Schemas = new Dictionary<Guid, Schema>();
        private readonly List<Field> fields;

        internal Schema(Guid guid, string name, List<Field> fields)
        {
            GUID = guid;
            SchemaName = name;
            this.fields = fields;
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public static Schema Lookup(Guid guid) => Schemas.TryGetValue(guid, out var schema) ? schema : null;

        public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);

        internal static Schema Register(Schema schema) => Schemas[schema.GUID] = schema;
    }

    /// <summary>A field of a schema.</summary>
    public class Field
    {
        internal Field(string name, Type valueType)
        {
            FieldName = name;
            ValueType = valueType;
        }

        public string FieldName { get; }

        public Type ValueType { get; }
    }
}
