/*
 * Draws one point of a track as a square icon centred on its position. Its size is the pen width
 * of the parent track, found by Name in the overlay whose Id is "tracks"; when selected it uses a
 * separate bitmap 1.2 times larger. It does no zoom scaling of its own: the size follows the
 * track's stroke, which MapperTrack recomputes from zoom whenever it renders.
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
    public class TrackpointMarker : GMapMarker, ISerializable
    {
        private GMapControl gmap;

        public string Name { get; set; }

        public string Parent { get; set; }

        public int OrderInTrack { get; set; }

        public int Elevation { get; set; }

        public string GridRef { get; set; }

        /// <summary>
        /// Dispose skips the plain bitmap when it is one of this dictionary's values; this class
        /// never adds to it.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> iconCache = new Dictionary<string, Bitmap>();
        private Bitmap BitmapSelected;

        public bool IsSelected { get; internal set; } = false;

        public void setSelected(bool selected)
        {
            IsSelected = selected;
        }

        public TrackpointMarker(GMapControl gmap, PointLatLng p, string name, Bitmap Bitmap, Bitmap BitmapSelected)
                : base(p)
        {
            this.gmap = gmap;
            Name = name;
            this.Bitmap = Bitmap;
            this.BitmapSelected = BitmapSelected;
        }

        public Bitmap Bitmap
        {
            get;
            set;
        }

        public override void OnRender(Graphics g)
        {
            // Used when Parent is empty or no matching track is found; Bitmap must not be null
            // here.
            double width = Bitmap.Width;
            if (Parent != null && Parent.Length > 0)
            {
                MapperTrack track = getParentTrack(Parent);
                if (track != null)
                {
                    width = track.Stroke.Width;
                }
            }

            lock (Bitmap)
            {
                if (IsSelected)
                {
                    // Example: a stroke width of 6 gives 7.2, which rounds to a 7 by 7 icon;
                    // integer division makes the offset (-3, -3).
                    Size = new Size(Convert.ToInt32(width * 1.2), Convert.ToInt32(width * 1.2));
                    Offset = new System.Drawing.Point(-Size.Width / 2, -Size.Height / 2);
                    g.DrawImage(BitmapSelected, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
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
        /// Disposes only the plain bitmap, and only when it is not cached; the selected bitmap is
        /// left alone.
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
        /// Takes the last overlay with Id "tracks" and returns the first track in it with a
        /// matching Name, or null. Each entry is cast to MapperTrack, so another route type there
        /// throws.
        /// </summary>
        private MapperTrack getParentTrack(string trackName)
        {
            GMapOverlay routesOverlay = null;
            foreach (GMapOverlay overlay in Overlay.Control.Overlays)
            {
                if (overlay.Id.Equals("tracks"))
                {
                    routesOverlay = overlay;
                }
            }

            if (routesOverlay == null) return null;

            foreach (MapperTrack tmpRoute in routesOverlay.Routes)
            {
                if (tmpRoute.Name.Equals(trackName)) return tmpRoute;
            }

            return null;
        }
    }
}
