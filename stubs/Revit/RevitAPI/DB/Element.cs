// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>An element of a document.</summary>
    public class Element
    {
        internal readonly List<Parameter> Parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        internal Element(Document document, string name, BuiltInCategory category)
        {
            Document = document;
            Name = name;
            Category = category == BuiltInCategory.INVALID ? null : document.Settings.Categories.get_Item(category);
        }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        public Document Document { get; }

        public virtual string Name { get; internal set; }

        public Category Category { get; }

        /// <summary>The element's type; invalid when it has none.</summary>
        public ElementId GetTypeId() => get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM)?.AsElementId() ?? ElementId.InvalidElementId;

        /// <summary>Gives the element another type (a change of ELEM_TYPE_PARAM).</summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            var parameter = get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            if (parameter == null || !(Document.GetElement(typeId) is ElementType))
            {
                throw new Exceptions.ArgumentException("The type id is not valid for this element.");
            }
            parameter.Set(typeId);
            return Id;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) => Parameters.FirstOrDefault(p => p.Id.IntegerValue == (int)parameterId);

        public Parameter LookupParameter(string name) => Parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetOrderedParameters() => Parameters.ToList();

        /// <summary>The element's geometry: one box solid for conduits and cable trays; null for elements without geometry.</summary>
        public GeometryElement get_Geometry(Options options) => this is MEPCurve ? new GeometryElement(new GeometryObject[] { new Solid(6) }) : null;

        /// <summary>Stores the entity (of its schema) on the element.</summary>
        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
            {
                throw new Exceptions.ArgumentException("The entity is not valid.");
            }
            var guid = entity.Schema.GUID;
            entities.TryGetValue(guid, out var old);
            Document.Modify(() => Restore(guid, old));
            entities[guid] = entity.Copy();
        }

        /// <summary>The stored entity of the schema, or an invalid entity.</summary>
        public Entity GetEntity(Schema schema) => entities.TryGetValue(schema.GUID, out var entity) ? entity.Copy() : new Entity();

        /// <summary>Deletes the stored entity of the schema; false when there was none.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (!entities.TryGetValue(schema.GUID, out var old))
            {
                return false;
            }
            Document.Modify(() => Restore(schema.GUID, old));
            entities.Remove(schema.GUID);
            return true;
        }

        public static ChangeType GetChangeTypeElementAddition() => new ChangeType(null);

        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => new ChangeType(parameterId);

        public static ChangeType GetChangeTypeParameter(Parameter parameter) => new ChangeType(parameter.Id);

        internal Parameter AddParameter(Definition definition, ElementId id, ElementId value)
        {
            var parameter = new Parameter(this, definition, id, value);
            Parameters.Add(parameter);
            return parameter;
        }

        private void Restore(Guid guid, Entity entity)
        {
            if (entity == null)
            {
                entities.Remove(guid);
            }
            else
            {
                entities[guid] = entity;
            }
        }
    }
}
