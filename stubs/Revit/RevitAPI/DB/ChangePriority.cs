// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of change an updater makes.</summary>
    public enum ChangePriority
    {
        GridsLevelsReferencePlanes,
        Annotations,
        Views,
        FloorsRoofsStructuralWalls,
        DoorsWindows,
        RoomsSpacesZones,
        Structure,
        MEPAccessoriesFittingsSegmentsWires,
        MEPFixtures,
        MEPCalculations,
        MEPSystems,
        FreeStandingComponents,
        Rebar
    }
}
