// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>Built-in parameters (negative ids).</summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        ELEM_TYPE_PARAM = -1002051,
        RBS_CURVETYPE_DEFAULT_BEND_PARAM = -1140148,
        RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM = -1140147,
        RBS_CURVETYPE_DEFAULT_UNION_PARAM = -1140145
    }

    /// <summary>Built-in categories (negative ids).</summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132
    }

    /// <summary>Groups under which parameters show.</summary>
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_GEOMETRY = -5000107
    }

    /// <summary>Kinds of parameter values.</summary>
    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Material = 11
    }

    /// <summary>Unit systems of new documents.</summary>
    public enum UnitSystem
    {
        Imperial,
        Metric
    }
}
