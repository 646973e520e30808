/*
 * Draws a route line with a pen rebuilt on every render from its base colour and width. Unset
 * values fall back to the user settings, the width is scaled by zoom, and it is doubled again when
 * printing. A selected route is drawn three times: black, then white halos under the coloured
 * line. RoutepointMarker reads the resulting Stroke width to size its icons, so the points follow
 * the line width at each zoom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapper.OverlayObjects
{
    public class MapperRoute : GMapRoute
    {
        /// <summary>
        /// Used only to read the map zoom.
        /// </summary>
        private Form1 mapper;
        public string FilePath;
        public List<string> Dates;
        public List<double> Eles;
        public string TimeZone;
        public long PausedMillis;

        /// <summary>
        /// RoutepointMarker copies this into its points each time they render.
        /// </summary>
        public bool IsLocked { get; internal set; } = false;
        public bool IsReadonly { get; internal set; } = false;
        public bool IsSelected { get; internal set; } = false;
        public bool IsRoutePlan { get; set; } = false;
        public bool IsPrinting { get; set; } = false;

        public MapperRoute(Form1 form1, IEnumerable<PointLatLng> points, List<string> dates, List<double> eles, long pausedMillis, string timeZone, string name, string filePath)
                :base(points, name)
        {
            mapper = form1;
            FilePath = filePath;
            Dates = dates;
            Eles = eles;
            PausedMillis = pausedMillis;
            TimeZone = timeZone;
        }

        public void setLocked(bool locked)
        {
            IsLocked = locked;
        }

        public void setReadonly(bool value)
        {
            IsReadonly = value;
        }

        public void setSelected(bool selected)
        {
            IsSelected = selected;
        }

        public Color RouteBaseColour
        {
            get;
            set;
        }

        public float RouteBaseWidth
        {
            get;
            set;
        }

        public override void OnRender(Graphics g)
        {
            if (IsVisible)
            {
                Color tmpcolour = RouteBaseColour;
                float width = RouteBaseWidth;

                // An unset Color reports Name "0", so the RouteColour setting is used, parsed as
                // an HTML colour.
                if (RouteBaseColour.Name.Equals("0"))
                {
                    tmpcolour = ColorTranslator.FromHtml(Mapper.Properties.Settings.Default.RouteColour);
                }

                if (RouteBaseWidth == 0)
                {
                    width = Mapper.Properties.Settings.Default.RouteWidth;
                }

                if (IsSelected)
                {
                    // Selection makes the line more opaque: alpha 100 becomes 150, and 230 is
                    // capped at 255.
                    int tmpalpha = tmpcolour.A + 50;
                    if (tmpalpha > 255) tmpalpha = 255;
                    tmpcolour = Color.FromArgb(tmpalpha, tmpcolour.R, tmpcolour.G, tmpcolour.B);
                }

                // Example: base width 4 at zoom 16 gives 4 × 1.5 × 1 × 2 = 12; at zoom 14 it gives
                // 3, and printing doubles it to 24.
                width *= 1.5f;
                width = (float)(width * getScaleFactor());
                width *= 2;

                if (IsPrinting)
                {
                    width *= 2;
                }

                // The halos are 8 and 4 px wider than the line and drawn first, so the coloured
                // line lands on top; each old pen is disposed before it is replaced.
                if (IsSelected)
                {
                    Stroke.Dispose();
                    Stroke = new Pen(Color.Black, width+8);
                    base.OnRender(g);
                    Stroke.Dispose();
                    Stroke = new Pen(Color.White, width+4);
                    base.OnRender(g);
                }

                // This pen stays in Stroke after rendering, and its width is what the route's
                // points read.
                Stroke.Dispose();
                Stroke = new Pen(tmpcolour, width);
                base.OnRender(g);
            }
        }

        /// <summary>
        /// Same curve as RoutepointMarker: 1 at zoom 16, 0.5 at 15, and 0.25 at 14 or below.
        /// </summary>
        private double getScaleFactor()
        {
            double factor = 1;
            if (mapper._gMap.Zoom == 16) return factor;

            factor = 16 - mapper._gMap.Zoom;
            if (factor > 2) factor = 2;
            factor = Math.Pow(2, factor);
            factor = 1 / factor;
            return factor;
        }
    }
}
