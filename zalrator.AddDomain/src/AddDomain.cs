/*
 * AddDomain keeps the UIApplication it was built with. Open passes a fixed address to
 * Process.Start, and getMouse turns the screen cursor position into model coordinates in the
 * active view. To do that, getMouse finds the UIView that shows the active view through
 * GetActiveUiView and takes the cursor's fractional position inside that view's window rectangle.
 * It then scales the zoom corners' span along the view's up and right directions by those
 * fractions.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using zalrator.AddDomain;


namespace zalrator.AddDomain
{
    class AddDomain
    {
        private UIApplication uiapp = null;

        public AddDomain(UIApplication _uiapp)
        {
            this.uiapp = _uiapp;

            
        }
                
        public void Open()
        {
            String uri = @"https://www.example";
            Process.Start(uri);
        }

                

        /// <summary>
        /// Matches the open UI views against the active view by ElementId and stops at the first
        /// match; it returns null when no open UIView has that id.
        /// </summary>
        private static UIView GetActiveUiView(UIDocument uidoc)
        {
            // In this case, the app only has one document and  
            // the application only has a single window  
            Document doc = uidoc.Document;
            View view = doc.ActiveView;
            IList<UIView> uiviews = uidoc.GetOpenUIViews();
            UIView uiview = null;

            foreach (UIView uv in uiviews)
            {
                if (uv.ViewId.Equals(view.Id))
                {
                    uiview = uv;
                    break;
                }
            }
            return uiview;
        }

        public XYZ getMouse()
        {
            UIDocument uidoc = this.uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            UIView uiview = GetActiveUiView(uidoc);

            Rectangle r = uiview.GetWindowRectangle();

            System.Drawing.Point p = System.Windows.Forms.Cursor.Position;

            // Fraction of the window width from its left edge, for example Left 100, Right 500 and
            // cursor X 200 give (200-100)/400 = 0.25.
            double px = (double)(p.X - r.Left) / (r.Right - r.Left);
            // Fraction measured from the Bottom edge toward Top, for example Bottom 600, Top 200
            // and cursor Y 500 give (500-600)/(200-600) = 0.25.
            double py = (double)(p.Y - r.Bottom) / (r.Top - r.Bottom);

            // The first corner is treated as the lower-left point and the second as the
            // upper-right point of the visible area, so v spans the whole view.
            IList<XYZ> corners = uiview.GetZoomCorners();
            XYZ min = corners[0];
            XYZ max = corners[1];
            XYZ v = max - min;
            View activeView = doc.ActiveView;
            XYZ view = activeView.ViewDirection;
            XYZ up = activeView.UpDirection;
            // Up crossed with the view direction gives the screen's rightward axis in model space,
            // which completes the frame needed to place the cursor.
            XYZ right = up.CrossProduct(view);

            // Each fraction scales the part of the diagonal that lies along its axis, so px 0.25
            // over a width of 40 moves 10 units right from min.
            XYZ cursor = min + up * py * v.DotProduct(up) + right * px * v.DotProduct(right);

            return cursor;
        }
    }
       
}
