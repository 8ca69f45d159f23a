// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>An RGB colour.</summary>
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }
    }
}
