// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>Languages of the Revit user interface.</summary>
    public enum LanguageType
    {
        Unknown = -1,
        English_USA,
        German,
        Spanish,
        French,
        Italian,
        Dutch,
        Chinese_Simplified,
        Chinese_Traditional,
        Japanese,
        Korean,
        Russian,
        Czech,
        Polish,
        Hungarian,
        Brazilian_Portuguese,
        English_GB
    }
}
