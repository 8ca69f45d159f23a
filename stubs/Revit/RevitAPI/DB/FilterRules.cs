// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A rule on a parameter value.</summary>
    public abstract class FilterRule
    {
        internal abstract bool Passes(Element element);
    }

    /// <summary>Passes when an element-id parameter equals a value.</summary>
    public class FilterElementIdRule : FilterRule
    {
        private readonly ElementId parameterId;
        private readonly ElementId value;

        internal FilterElementIdRule(ElementId parameterId, ElementId value)
        {
            this.parameterId = parameterId;
            this.value = value;
        }

        internal override bool Passes(Element element)
        {
            var parameter = element.Parameters.FirstOrDefault(p => p.Id == parameterId);
            return parameter != null && parameter.AsElementId() == value;
        }
    }

    /// <summary>Makes filter rules.</summary>
    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, ElementId value) => new FilterElementIdRule(parameter, value);
    }
}
