// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Data of a schema, stored on an element.</summary>
    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An invalid entity.</summary>
        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Exceptions.ArgumentNullException("schema");
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<FieldType>(string fieldName, FieldType value)
        {
            CheckField(fieldName, typeof(FieldType));
            values[fieldName] = value;
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            CheckField(fieldName, typeof(FieldType));
            return values.TryGetValue(fieldName, out var value) ? (FieldType)value : typeof(FieldType) == typeof(string) ? (FieldType)(object)"" : default(FieldType);
        }

        /// <summary>A copy, so that an entity stored on an element does not follow later changes of the caller's.</summary>
        internal Entity Copy()
        {
            var copy = new Entity(Schema);
            foreach (var pair in values)
            {
                copy.values[pair.Key] = pair.Value;
            }
            return copy;
        }

        private void CheckField(string fieldName, Type type)
        {
            var field = Schema?.GetField(fieldName);
            if (field == null || field.ValueType != type)
            {
                throw new Exceptions.ArgumentException("The entity has no field of that name and type.");
            }
        }
    }
}
