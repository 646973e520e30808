using System;
using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapper.Markers
{
    /// <summary>
    /// A found location: its bitmap centred on the point, with the text as its tooltip.
    /// </summary>
    public class LocationMarker : GMapMarker
    {
        public string Name { get; set; }

        public string Parent { get; set; }

        public string Desc { get; set; }

        public Bitmap Bitmap { get; set; }

        public LocationMarker(PointLatLng p, string name, string desc, string text, Bitmap bitmap)
            : base(p)
        {
            Name = name;
            Desc = desc;
            ToolTipText = text;
            Bitmap = bitmap;
            Size = new Size(bitmap.Width, bitmap.Height);
            Offset = new Point(-Size.Width / 2, -Size.Height / 2);
        }

        public override void OnRender(Graphics g)
        {
            g.DrawImage(Bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
        }
    }
}
