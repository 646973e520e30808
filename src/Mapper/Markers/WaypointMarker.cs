/*
 * Draws a named waypoint with its symbol bitmap scaled by zoom, a selected or hover bitmap, a
 * black cross when locked, and a text label on a translucent yellow box. Rendering casts the map
 * control's Parent to Form1 to read its symbol type thresholds, so the control must sit directly
 * on a Form1 or the cast throws. Symbol types below SYMBOL_TYPE_EXCLAMATION are drawn with the
 * icon's bottom near the point; all others are centred on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms.Markers;
using Mapper;
using System.Runtime.Serialization;
using GMap.NET.WindowsForms;

namespace Mapper.Markers
{
    public class WaypointMarker : GMarkerGoogle, ISerializable
    {
        private readonly Font _font;

        /// <summary>
        /// Built from the same position and bitmap in the constructor and only ever disposed.
        /// </summary>
        private GMarkerGoogle _innerMarker;

        public string FilePath;
        /// <summary>
        /// Set by the constructor and by setLabel, but the label drawn in OnRender uses Name;
        /// setLabel does not change ToolTipText.
        /// </summary>
        private string _caption;

        private Bitmap bitmap;
        private Bitmap bitmapSelected;

        private GMapControl gmap;

        /// <summary>
        /// Stored from the constructor's showLabel; OnRender reads ShowLabel, which starts false.
        /// </summary>
        public bool DefaultShowLabel
        {
            get;
            set;
        }
        public bool ShowLabel { get; set; } = false;
        public bool IsLocked
        {
            get;
            set;
        }
        public bool IsInPackage
        {
            get;
            set;
        }
        public bool IsReadonly { get; internal set; } = false;
        public System.Drawing.Color Color
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Sym{ get; set; } = "";
        public string Desc { get; set; } = "";
        public int Symbol_type { get; set; }
        public string ExtraInfo { get; set; } = "";

        /// <summary>
        /// Label background: yellow with alpha 151, so the map shows through.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.FromArgb(151, 255, 255, 0));

        public bool IsSelected { get; internal set; } = false;

        public void setSelected(bool selected)
        {
            IsSelected = selected;
        }

        /// <summary>
        /// The country argument is stored in ExtraInfo. Each marker creates its own Arial 12 font,
        /// which Dispose releases.
        /// </summary>
        public WaypointMarker(GMapControl gmap, PointLatLng p, string name, string filePath, string caption, Bitmap Bitmap, Bitmap BitmapSelected, string symbol, int symbolType, string desc, string country, bool showLabel)
            : base(p, Bitmap)
        {
            this.gmap = gmap;
            _font = new Font("Arial", 12);
            _innerMarker = new GMarkerGoogle(p, Bitmap);
            _caption = caption;
            this.bitmap = Bitmap;
            this.bitmapSelected = BitmapSelected;
            this.FilePath = filePath;
            Name = name;
            Sym = symbol;
            Symbol_type = symbolType;
            Desc = desc;
            ToolTipText = caption;
            DefaultShowLabel = showLabel;
            ExtraInfo = country;
        }

        public void setLabel(string caption)
        {
            _caption = caption;
        }

        public override void OnRender(Graphics g)
        {
            if (this.IsVisible)
            {
                // abort early if the waypoint won't be visible
                if (Math.Abs(this.LocalPosition.X) < gmap.Width && Math.Abs(this.LocalPosition.Y) < gmap.Height)
                {
                    bool symbol_only = true;
                    Form1 form1 = (Form1)gmap.Parent;

                    if (Symbol_type < form1.SYMBOL_TYPE_EXCLAMATION) symbol_only = false;

                    double zoomFactor = getScaleFactor();

                    // Reset on every draw before one of the anchoring rules below sets it.
                    Offset = new Point(0, 0);
                    lock (bitmap)
                    {
                        // Selection always uses the selected bitmap; hovering does so only when
                        // the symbol type is not SYMBOL_TYPE_NONE.
                        if (IsSelected || (IsMouseOver && Symbol_type!=form1.SYMBOL_TYPE_NONE))
                        {
                            Size = new Size(Convert.ToInt32(bitmapSelected.Width * zoomFactor), Convert.ToInt32(bitmapSelected.Height * zoomFactor));
                            if (symbol_only)
                            {
                                Offset = new Point(-Convert.ToInt32(bitmapSelected.Width * zoomFactor * 0.5),
                                    -Convert.ToInt32(bitmapSelected.Height * zoomFactor * 0.5));
                            }
                            else
                            {
                                // Puts the icon's bottom 12 px below the point: a 64 px bitmap at
                                // factor 0.5 is 32 px high, with its top 20 px above the point.
                                Offset = new Point(-Convert.ToInt32(bitmapSelected.Width * zoomFactor * 0.5), -Size.Height + 12);
                            }
                            g.DrawImage(bitmapSelected, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                        }
                        else
                        {
                            Size = new Size(Convert.ToInt32(bitmap.Width * zoomFactor), Convert.ToInt32(bitmap.Height * zoomFactor));
                            if (symbol_only)
                            {
                                Offset = new Point(-Convert.ToInt32(bitmap.Width * zoomFactor * 0.5),
                                    -Convert.ToInt32(bitmap.Height * zoomFactor * 0.5));
                                g.DrawImage(bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                            }
                            else
                            {
                                Offset = new Point(-Convert.ToInt32(bitmap.Width * zoomFactor * 0.5), -Size.Height + 12);
                                g.DrawImage(bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
                            }
                        }

                        // The cross is centred at LocalPosition minus Offset, the marker's own
                        // point, not the icon's centre, with arms of Size.Width/6 (integer
                        // division). A pen width of 3 × 0.5 = 1.5 rounds to 2 under
                        // Convert.ToInt32; at 0.25 it becomes 1.
                        if (IsLocked)
                        {
                            Pen p = new Pen(Color.Black, Convert.ToInt32(3 * zoomFactor));
                            float x = Size.Width / 6;
                            g.DrawLine(p, LocalPosition.X - x - Offset.X, LocalPosition.Y - x - Offset.Y, LocalPosition.X + x - Offset.X, LocalPosition.Y + x - Offset.Y);
                            g.DrawLine(p, LocalPosition.X + x - Offset.X, LocalPosition.Y - x - Offset.Y, LocalPosition.X - x - Offset.X, LocalPosition.Y + x - Offset.Y);
                            p.Dispose();
                        }
                    }


                    symbol_only = true;
                    if ((ShowLabel || IsMouseOver) && Symbol_type != form1.SYMBOL_TYPE_NONE)
                    {
                        // Size is recomputed from the plain bitmap, so after drawing a label Size
                        // reflects the unselected icon even when the selected one was drawn.
                        Size = new Size(Convert.ToInt32(bitmap.Width * zoomFactor), Convert.ToInt32(bitmap.Height * zoomFactor));
                        string name = Name;
                        // On hover the description is added on a second line.
                        if (IsMouseOver && Desc!=null && Desc.Length>0) name += "\n"+Desc;
                        // The label wraps at 300 px, and its box is sized to the measured text.
                        SizeF size = g.MeasureString(name, _font, 300);
                        PointF point;
                        if (symbol_only)
                        {
                            if (Symbol_type == form1.SYMBOL_TYPE_NONE)
                            {
                                point = new PointF(LocalPosition.X + Size.Width / 2 - size.Width / 2, LocalPosition.Y - size.Height);
                            }
                            else
                            {
                                // Places the label 5 px right of the scaled icon width and a
                                // quarter of its height above the point: with a 32 px icon, that
                                // is X + 37 and Y - 8.
                                point = new PointF(LocalPosition.X + Size.Width + 5, LocalPosition.Y - Size.Height / 4);
                            }
                        }
                        else
                        {
                            point = new PointF(LocalPosition.X - size.Width / 2, LocalPosition.Y - size.Height / 2);
                        }


                        RectangleF bgrect = new RectangleF(point.X, point.Y, size.Width, size.Height);
                        g.FillRectangle(brush, bgrect);
                        g.DrawString(name, _font, Brushes.Black, bgrect);
                    }
                }
            }
        }

        /// <summary>
        /// Half the size used by routes, with the exponent capped at 1.5: zoom 16 gives 0.5, 15
        /// gives 0.25, 14.5 and below give about 0.177, and 17 gives 1.
        /// </summary>
        private double getScaleFactor()
        {
            double factor = 1;
            if (gmap.Zoom == 16) return factor / 2;

            factor = 16 - gmap.Zoom;
            if (factor > 1.5) factor = 1.5;
            factor = Math.Pow(2, factor);
            factor = 1 / factor;
            factor /= 2;
            return factor;
        }

        public override void Dispose()
        {
            // The inner marker, font and brush are disposed here. The bitmaps passed in are not.
            if (_innerMarker != null)
            {
                _innerMarker.Dispose();
                _innerMarker = null;
            }
            _font.Dispose();
            brush.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Restores only what GMarkerGoogle deserializes; none of this class's own fields are read
        /// from info.
        /// </summary>
        protected WaypointMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Writes only the base marker's data; this class's fields are not stored.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
