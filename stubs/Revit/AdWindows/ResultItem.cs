// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Internal.InfoCenter
{
    /// <summary>
    /// One InfoCenter balloon.
    /// </summary>
    public class ResultItem
    {
        /// <summary>Category shown above the title.</summary>
        public string Category { get; set; }

        /// <summary>Text of the balloon.</summary>
        public string Title { get; set; }

        /// <summary>Whether it is marked as a favourite.</summary>
        public bool IsFavorite { get; set; }

        /// <summary>Link opened when the balloon is clicked.</summary>
        public Uri Uri { get; set; }
    }
}
