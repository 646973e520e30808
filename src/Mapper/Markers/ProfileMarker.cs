using System;
using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapper.Markers
{
    /// <summary>
    /// Marks on the map the point chosen on an elevation profile: its bitmap centred on the point.
    /// </summary>
    public class ProfileMarker : GMapMarker
    {
        public Bitmap Bitmap { get; set; }

        public ProfileMarker(PointLatLng p, Bitmap bitmap)
            : base(p)
        {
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
