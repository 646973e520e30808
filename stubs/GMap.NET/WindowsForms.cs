// Stand-in for the Windows Forms part of the GMap.NET library, written from this program's calls:
// the map control, which paints the provider's tiles centred on Position at Zoom and then each
// visible overlay's routes and markers; the overlays, markers and routes; and tile decoding.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using GMap.NET.MapProviders;
using GMap.NET.ObjectModel;
using GMap.NET.WindowsForms.ToolTips;

namespace GMap.NET.ObjectModel
{
    /// <summary>
    /// The list type of the control's overlays and of an overlay's markers and routes.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
    }
}

namespace GMap.NET.WindowsForms
{
    public class GMapImageProxy
    {
        public static readonly GMapImageProxy Instance = new GMapImageProxy();

        /// <summary>
        /// Decodes tile bytes (PNG, JPEG, ...); bytes that are no image throw.
        /// </summary>
        public PureImage FromArray(byte[] data)
        {
            // GDI+ reads the stream for as long as the image lives, so it is left open.
            return new PureImage(data, Image.FromStream(new MemoryStream(data)));
        }
    }

    public class GMapControl : UserControl
    {
        private GMapProvider mapProvider = GMapProviders.EmptyProvider;
        private PointLatLng position;
        private double zoom;
        private readonly GMapToolTip toolTip = new GMapToolTip();
        private bool dragging;
        private Point dragStart;
        private GPoint dragCentre;

        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.WhiteSmoke;
            Overlays.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GMapOverlay overlay in e.NewItems) overlay.Control = this;
                }
                Invalidate();
            };
            // The tile cache file and its table are made when the control starts.
            Manager.PrimaryCache.Open().Dispose();
        }

        public ObservableList<GMapOverlay> Overlays { get; } = new ObservableList<GMapOverlay>();

        public GMaps Manager
        {
            get
            {
                return GMaps.Instance;
            }
        }

        public int MinZoom { get; set; } = 1;
        public int MaxZoom { get; set; } = 19;

        /// <summary>
        /// Setting a provider takes its zoom range as the control's.
        /// </summary>
        public GMapProvider MapProvider
        {
            get
            {
                return mapProvider;
            }
            set
            {
                mapProvider = value;
                MinZoom = value.MinZoom;
                MaxZoom = value.MaxZoom;
                Zoom = zoom;
            }
        }

        public PointLatLng Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whole levels, kept between MinZoom and MaxZoom.
        /// </summary>
        public double Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                zoom = Math.Max(MinZoom, Math.Min(MaxZoom, Math.Round(value)));
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the route's LocalPoints, the pixels of its Points in this view.
        /// </summary>
        public void UpdateRouteLocalPosition(GMapRoute route)
        {
            GPoint topLeft = TopLeft();
            route.LocalPoints.Clear();
            foreach (PointLatLng point in route.Points)
            {
                GPoint pixel = mapProvider.Projection.FromLatLngToPixel(point, (int)zoom);
                route.LocalPoints.Add(new GPoint(pixel.X - topLeft.X, pixel.Y - topLeft.Y));
            }
        }

        private GPoint TopLeft()
        {
            GPoint centre = mapProvider.Projection.FromLatLngToPixel(position, (int)zoom);
            return new GPoint(centre.X - Width / 2, centre.Y - Height / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int z = (int)zoom;
            GPoint topLeft = TopLeft();
            int size = PureProjection.TileSize;
            long tiles = 1L << z;
            for (long y = (long)Math.Floor(topLeft.Y / (double)size); y * size < topLeft.Y + Height; y++)
            {
                for (long x = (long)Math.Floor(topLeft.X / (double)size); x * size < topLeft.X + Width; x++)
                {
                    if (y < 0 || y >= tiles) continue;
                    PureImage tile = GetTile(new GPoint((x % tiles + tiles) % tiles, y), z);
                    if (tile != null) g.DrawImage(tile.Img, (int)(x * size - topLeft.X), (int)(y * size - topLeft.Y), size, size);
                }
            }

            GMapMarker toolTipMarker = null;
            foreach (GMapOverlay overlay in Overlays)
            {
                if (!overlay.IsVisibile) continue;
                foreach (GMapRoute route in overlay.Routes)
                {
                    if (!route.IsVisible) continue;
                    UpdateRouteLocalPosition(route);
                    route.OnRender(g);
                }
                foreach (GMapMarker marker in overlay.Markers)
                {
                    if (!marker.IsVisible) continue;
                    GPoint pixel = mapProvider.Projection.FromLatLngToPixel(marker.Position, z);
                    marker.LocalPosition = new Point((int)(pixel.X - topLeft.X) + marker.Offset.X, (int)(pixel.Y - topLeft.Y) + marker.Offset.Y);
                    marker.OnRender(g);
                    if (marker.IsMouseOver && !string.IsNullOrEmpty(marker.ToolTipText)) toolTipMarker = marker;
                }
            }
            if (toolTipMarker != null) toolTip.OnRender(g, toolTipMarker, Font);
            base.OnPaint(e);
        }

        /// <summary>
        /// From the memory cache; when not there, loads it in the background (from the tile cache,
        /// else from the provider, keeping what comes in both caches) and repaints when it comes.
        /// </summary>
        private PureImage GetTile(GPoint pos, int z)
        {
            GMapProvider provider = mapProvider;
            if (provider.InvertedAxisY) pos = new GPoint(pos.X, (1L << z) - 1 - pos.Y);
            string key = provider.DbId + "/" + z + "/" + pos.X + "/" + pos.Y;
            PureImage tile;
            if (Manager.MemoryCache.TryGet(key, out tile)) return tile;
            Manager.MemoryCache.Put(key, null);
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    PureImage image;
                    byte[] data = Manager.PrimaryCache.GetImageFromCache(provider.DbId, pos, z);
                    if (data != null)
                    {
                        image = GMapImageProxy.Instance.FromArray(data);
                    }
                    else
                    {
                        // One tile at a time from a provider, as a provider may hold one connection.
                        lock (provider)
                        {
                            image = provider.GetTileImage(pos, z);
                        }
                        if (image == null) return;
                    }
                    Manager.MemoryCache.Put(key, image);
                    if (IsHandleCreated) BeginInvoke((Action)(() => Invalidate()));
                    if (data == null) Manager.PrimaryCache.PutImageToCache(image.Data, provider.DbId, pos, z);
                }
                catch (Exception)
                {
                    // A tile that cannot be had (or a control already gone) stays blank.
                }
            });
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                dragStart = e.Location;
                dragCentre = mapProvider.Projection.FromLatLngToPixel(position, (int)zoom);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                Position = mapProvider.Projection.FromPixelToLatLng(
                    new GPoint(dragCentre.X - (e.X - dragStart.X), dragCentre.Y - (e.Y - dragStart.Y)), (int)zoom);
            }
            bool changed = false;
            foreach (GMapOverlay overlay in Overlays)
            {
                foreach (GMapMarker marker in overlay.Markers)
                {
                    bool over = overlay.IsVisibile && overlay.IsHitTestVisible && marker.IsVisible
                        && new Rectangle(marker.LocalPosition, marker.Size).Contains(e.Location);
                    if (over != marker.IsMouseOver)
                    {
                        marker.IsMouseOver = over;
                        changed = true;
                    }
                }
            }
            if (changed) Invalidate();
        }

        /// <summary>
        /// One level a notch, within both the control's and the provider's zoom range.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            double z = Math.Max(mapProvider.MinZoom, Math.Min(mapProvider.MaxZoom, zoom + Math.Sign(e.Delta)));
            if (z != zoom) Zoom = z;
        }
    }

    public class GMapOverlay
    {
        public GMapOverlay(string id)
        {
            Id = id;
            Markers.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GMapMarker marker in e.NewItems) marker.Overlay = this;
                }
                Control?.Invalidate();
            };
            Routes.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GMapRoute route in e.NewItems) route.Overlay = this;
                }
                Control?.Invalidate();
            };
        }

        public string Id { get; }
        public ObservableList<GMapMarker> Markers { get; } = new ObservableList<GMapMarker>();
        public ObservableList<GMapRoute> Routes { get; } = new ObservableList<GMapRoute>();
        public bool IsVisibile { get; set; } = true;
        public bool IsHitTestVisible { get; set; } = true;
        public GMapControl Control { get; internal set; }

        /// <summary>
        /// Removes all markers and routes.
        /// </summary>
        public void Clear()
        {
            Markers.Clear();
            Routes.Clear();
        }
    }

    /// <summary>
    /// A marker draws itself in OnRender at LocalPosition, the pixel of its Position in the view
    /// moved by its Offset; Size is the area that the pointer hovers over.
    /// </summary>
    [Serializable]
    public abstract class GMapMarker : ISerializable, IDisposable
    {
        protected GMapMarker(PointLatLng position)
        {
            Position = position;
        }

        protected GMapMarker(SerializationInfo info, StreamingContext context)
        {
            Position = new PointLatLng(info.GetDouble("Lat"), info.GetDouble("Lng"));
            IsVisible = info.GetBoolean("IsVisible");
            ToolTipText = info.GetString("ToolTipText");
        }

        public PointLatLng Position { get; set; }
        public Point LocalPosition { get; internal set; }
        public Point Offset { get; set; }
        public Size Size { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsMouseOver { get; internal set; }
        public string ToolTipText { get; set; }
        public GMapOverlay Overlay { get; internal set; }

        public virtual void OnRender(Graphics g)
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Lat", Position.Lat);
            info.AddValue("Lng", Position.Lng);
            info.AddValue("IsVisible", IsVisible);
            info.AddValue("ToolTipText", ToolTipText);
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A line through Points, drawn with Stroke through LocalPoints (set by the control first).
    /// </summary>
    public class GMapRoute
    {
        public GMapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
        }

        public List<PointLatLng> Points { get; }
        public List<GPoint> LocalPoints { get; } = new List<GPoint>();
        public string Name { get; set; }
        public Pen Stroke { get; set; } = new Pen(Color.FromArgb(144, Color.MidnightBlue), 5);
        public bool IsVisible { get; set; } = true;
        public bool IsHitTestVisible { get; set; }
        public GMapOverlay Overlay { get; internal set; }

        public virtual void OnRender(Graphics g)
        {
            if (LocalPoints.Count < 2) return;
            Point[] points = new Point[LocalPoints.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new Point((int)LocalPoints[i].X, (int)LocalPoints[i].Y);
            }
            g.DrawLines(Stroke, points);
        }
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    /// <summary>
    /// A marker showing a bitmap with its foot on the point.
    /// </summary>
    [Serializable]
    public class GMarkerGoogle : GMapMarker
    {
        private readonly Bitmap bitmap;

        public GMarkerGoogle(PointLatLng p, Bitmap bitmap)
            : base(p)
        {
            this.bitmap = bitmap;
            Size = bitmap.Size;
            Offset = new Point(-Size.Width / 2, -Size.Height);
        }

        protected GMarkerGoogle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void OnRender(Graphics g)
        {
            if (bitmap != null) g.DrawImage(bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
        }
    }
}

namespace GMap.NET.WindowsForms.ToolTips
{
    /// <summary>
    /// The box that shows a marker's ToolTipText while the pointer is over it.
    /// </summary>
    public class GMapToolTip
    {
        internal void OnRender(Graphics g, GMapMarker marker, Font font)
        {
            SizeF text = g.MeasureString(marker.ToolTipText, font);
            Rectangle box = new Rectangle(marker.LocalPosition.X + marker.Size.Width + 4, marker.LocalPosition.Y,
                (int)text.Width + 8, (int)text.Height + 6);
            g.FillRectangle(Brushes.LightYellow, box);
            g.DrawRectangle(Pens.Gray, box);
            g.DrawString(marker.ToolTipText, font, Brushes.Black, box.X + 4, box.Y + 3);
        }
    }
}
