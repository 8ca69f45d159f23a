// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Internal.InfoCenter
{
    /// <summary>
    /// Shows InfoCenter balloons; here a balloon is written to the console.
    /// </summary>
    public class InfoCenterPaletteManager
    {
        /// <summary>
        /// Stand-in only: every balloon shown, oldest first (lock it to read while balloons may come).
        /// </summary>
        public List<ResultItem> Balloons { get; } = new List<ResultItem>();

        /// <summary>
        /// Shows the balloon: writes category, title and uri to the console and keeps it in Balloons.
        /// </summary>
        public void ShowBalloon(ResultItem resultItem)
        {
            lock (Balloons)
            {
                Balloons.Add(resultItem);
            }
            Console.WriteLine("[InfoCenter] {0}: {1} ({2})", resultItem.Category, resultItem.Title, resultItem.Uri);
        }
    }
}
