/*
 * Draws one point of a route on a GMap.NET map as a square icon centred on its position, choosing
 * among four bitmaps by its selected and locked state. On each render it finds the route named by
 * Parent in the overlay whose Id is "routes", takes that route's current pen width as the icon
 * size and copies the route's lock flag. Points with OrderInRoute -2 or -3 are sized from their
 * own bitmap scaled by zoom instead, unless selected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GMap.NET.WindowsForms;
using GMap.NET;
using System.Drawing;
using Mapper.OverlayObjects;

namespace Mapper.Markers
{
    [Serializable]
    public class RoutepointMarker : GMapMarker, ISerializable
    {
        /// <summary>
        /// Only read by getScaleFactor for the current zoom.
        /// </summary>
        private GMapControl gmap;

        public string Name { get; set; }

        public string Parent { get; set; }

        public int OrderInRoute { get; set; }

        public int Elevation { get; set; }

        public string GridRef { get; set; }

        /// <summary>
        /// Dispose leaves the plain bitmap alone when it is one of this dictionary's values;
        /// nothing in this class adds entries to it.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> iconCache = new Dictionary<string, Bitmap>();
        private Bitmap BitmapLocked;
        private Bitmap BitmapSelected;
        private Bitmap BitmapLockedSelected;

        /// <summary>
        /// Overwritten from the parent route on every render in which that route is found, so
        /// setting it directly lasts only until the next draw.
        /// </summary>
        public bool IsLocked { get; internal set; } = false;

        public bool IsSelected { get; internal set; } = false;

        public void setSelected(bool selected)
        {
            IsSelected = selected;
        }

        public RoutepointMarker(GMapControl gmap, PointLatLng p, string name, Bitmap Bitmap, Bitmap BitmapSelected, Bitmap BitmapLocked, Bitmap BitmapLockedSelected)
                : base(p)
        {
            this.gmap = gmap;
            Name = name;
            this.Bitmap = Bitmap;
            this.BitmapLocked = BitmapLocked;
            this.BitmapSelected = BitmapSelected;
            this.BitmapLockedSelected = BitmapLockedSelected;
        }

        public Bitmap Bitmap
        {
            get;
            set;
        }

        public override void OnRender(Graphics g)
        {
            // Fallback size when Parent is empty or no matching route exists; Bitmap must not be
            // null when rendering.
            double width = Bitmap.Width;
            if (Parent != null && Parent.Length > 0)
            {
                // The lookup scans all overlays and routes on every draw.
                MapperRoute route = getParentRoute(Parent);
                if (route != null)
                {
                    width = route.Stroke.Width;
                    IsLocked = route.IsLocked;
                }
            }

            double factor = getScaleFactor();

            // Every branch locks the plain bitmap, even those that draw another one.
            lock (Bitmap)
            {
                if (IsSelected && !IsLocked)
                {
                    // Selected icons are 1.2 times the route width: a stroke of 10 gives a 12 by
                    // 12 icon with offset (-6, -6), centring it on the point.
                    Size = new Size(Convert.ToInt32(width * 1.2), Convert.ToInt32(width * 1.2));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(BitmapSelected, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
                else if (IsSelected && IsLocked)
                {
                    Size = new Size(Convert.ToInt32(width * 1.2), Convert.ToInt32(width * 1.2));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(BitmapLockedSelected, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
                else if (OrderInRoute == -2)
                {
                    Size = new Size(Convert.ToInt32(Bitmap.Width * factor), Convert.ToInt32(Bitmap.Height * factor));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(Bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
                else if (OrderInRoute == -3)
                {
                    Size = new Size(Convert.ToInt32(Bitmap.Width * factor), Convert.ToInt32(Bitmap.Height * factor));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(Bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
                else if (IsLocked)
                {
                    Size = new Size(Convert.ToInt32(width), Convert.ToInt32(width));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(BitmapLocked, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
                else
                {
                    Size = new Size(Convert.ToInt32(width), Convert.ToInt32(width));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(Bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                }
            }
        }

        /// <summary>
        /// Returns 1/2^(16 - zoom) with the exponent capped at 2: zoom 16 gives 1, zoom 15 gives
        /// 0.5, zoom 14 and below give 0.25, and zoom 17 gives 2.
        /// </summary>
        private double getScaleFactor()
        {
            double factor = 1;
            if (gmap.Zoom == 16) return factor;

            factor = 16 - gmap.Zoom;
            if (factor > 2) factor = 2;
            factor = Math.Pow(2, factor);
            factor = 1 / factor;
            return factor;
        }

        /// <summary>
        /// Only the plain bitmap is disposed; the selected and locked bitmaps are not touched here.
        /// </summary>
        public override void Dispose()
        {
            if (Bitmap != null)
            {
                if (!iconCache.ContainsValue(Bitmap))
                {
                    Bitmap.Dispose();
                    Bitmap = null;
                }
            }
            base.Dispose();
        }

        /// <summary>
        /// If several overlays have Id "routes", the last one wins; the first route in it whose
        /// Name matches is returned, or null.
        /// </summary>
        private MapperRoute getParentRoute(string routeName)
        {
            GMapOverlay routesOverlay = null;
            foreach (GMapOverlay overlay in Overlay.Control.Overlays)
            {
                if (overlay.Id.Equals("routes"))
                {
                    routesOverlay = overlay;
                }
            }

            if (routesOverlay == null) return null;

            // The foreach casts each route to MapperRoute, so any other route type in this overlay
            // throws InvalidCastException.
            foreach (MapperRoute tmpRoute in routesOverlay.Routes)
            {
                if (tmpRoute.Name.Equals(routeName)) return tmpRoute;
            }

            return null;
        }
    }
}
