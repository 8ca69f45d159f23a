// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Builds a schema of extensible storage.</summary>
    public class SchemaBuilder
    {
        private readonly Guid guid;
        private readonly List<FieldBuilder> fields = new List<FieldBuilder>();
        private string name;
        private string documentation;
        private string vendorId;

        public SchemaBuilder(Guid guid)
        {
            this.guid = guid;
        }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            name = CheckName(schemaName);
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            this.documentation = documentation;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            this.vendorId = vendorId;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            // Any field type is accepted in this stub, while Revit throws for types that
            // extensible storage does not support.
            var field = new FieldBuilder(CheckName(fieldName), fieldType);
            fields.Add(field);
            return field;
        }

        /// <summary>Registers the schema; its Guid must be new in the session.</summary>
        public Schema Finish()
        {
            if (name == null || Schema.Lookup(guid) != null)
            {
                throw new Exceptions.ArgumentException("The schema has no name or its Guid is already in use.");
            }
            // The documentation and vendor id set on this builder are not passed on here, whereas
            // Revit's schemas keep both.
            return Schema.Register(new Schema(guid, name, fields.Select(f => new Field(f.Name, f.Type)).ToList()));
        }

        private static string CheckName(string value)
        {
            if (value == null || !Regex.IsMatch(value, "^[A-Za-z_][A-Za-z0-9_]{0,31}$"))
            {
                throw new Exceptions.ArgumentException("The name is not a valid identifier.");
            }
            return value;
        }
    }

    /// <summary>Builds a field of a schema.</summary>
    public class FieldBuilder
    {
        internal FieldBuilder(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        internal string Name { get; }

        internal Type Type { get; }
    }
}
