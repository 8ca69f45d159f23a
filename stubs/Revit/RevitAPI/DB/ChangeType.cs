// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A kind of change that triggers an updater (see Element.GetChangeType*).</summary>
    public class ChangeType
    {
        internal ChangeType(ElementId parameterId)
        {
            ParameterId = parameterId;
        }

        /// <summary>The parameter whose change triggers; null for element addition.</summary>
        internal ElementId ParameterId { get; }
    }
}
