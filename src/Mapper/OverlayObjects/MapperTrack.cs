/*
 * Draws a track line in the same way as MapperRoute, with a pen rebuilt on every render from its
 * base colour and width or the user settings, scaled by zoom. It has no lock, printing or halo;
 * selection only raises opacity. TrackpointMarker sizes its icons from the Stroke width left here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapper.OverlayObjects
{
    public class MapperTrack : GMapRoute
    {
        private Form1 mapper;
        public string FilePath;
        public List<string> Dates;
        public List<double> Eles;
        public string TimeZone;
        public long PausedMillis;

        public bool IsSelected { get; internal set; } = false;
        public bool IsReadonly { get; internal set; } = false;

        public MapperTrack(Form1 form1, IEnumerable<PointLatLng> points, List<string> dates, List<double> eles, long pausedMillis, string timeZone, string name, string filePath) : base(points, name)
        {
            mapper = form1;
            FilePath = filePath;
            Dates = dates;
            Eles = eles;
            TimeZone = timeZone;
            PausedMillis = pausedMillis;
        }

        public void setSelected(bool selected)
        {
            IsSelected = selected;
        }

        public void setReadonly(bool value)
        {
            IsReadonly = value;
        }

        public Color TrackBaseColour
        {
            get;
            set;
        }

        public float TrackBaseWidth
        {
            get;
            set;
        }

        public override void OnRender(Graphics g)
        {
            if (IsVisible)
            {
                Color tmpcolour = TrackBaseColour;
                float width = TrackBaseWidth;

                // An unset Color reports Name "0", so the TrackColour setting is used instead.
                if (TrackBaseColour.Name.Equals("0"))
                {
                    tmpcolour = ColorTranslator.FromHtml(Mapper.Properties.Settings.Default.TrackColour);
                }

                if (TrackBaseWidth == 0)
                {
                    width = Mapper.Properties.Settings.Default.TrackWidth;
                }

                if (IsSelected)
                {
                    // Adds 50 to alpha, capped at 255.
                    int tmpalpha = tmpcolour.A + 50;
                    if (tmpalpha > 255) tmpalpha = 255;
                    tmpcolour = Color.FromArgb(tmpalpha, tmpcolour.R, tmpcolour.G, tmpcolour.B);
                }

                // Example: TrackWidth 3 at zoom 15 gives 3 × 1.5 × 0.5 × 2 = 4.5.
                width *= 1.5f;
                width = (float)(width * getScaleFactor());
                width *= 2;

                // The previous pen is disposed before the new one replaces it, so no pen is left
                // undisposed across renders.
                Stroke.Dispose();
                Stroke = new Pen(tmpcolour, width);
                base.OnRender(g);
            }
        }

        /// <summary>
        /// Returns 1 at zoom 16, and 1/2^(16 - zoom) otherwise, with the exponent capped at 2 (0.25
        /// at zoom 14 or below).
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
