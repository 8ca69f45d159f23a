// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A shared parameter file (kept in memory; each new group or definition adds a line to the file).</summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
        }

        public string Filename { get; }

        public DefinitionGroups Groups { get; }
    }
}
