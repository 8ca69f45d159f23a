// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>A type of conduits.</summary>
    public class ConduitType : MEPCurveType
    {
        internal ConduitType(Document document, string name) : base(document, name, BuiltInCategory.OST_Conduit) { }
    }

    /// <summary>A type of cable trays.</summary>
    public class CableTrayType : MEPCurveType
    {
        internal CableTrayType(Document document, string name) : base(document, name, BuiltInCategory.OST_CableTray) { }
    }
}
