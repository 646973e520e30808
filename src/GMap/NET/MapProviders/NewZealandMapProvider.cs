/*
 * Defines a singleton Mercator tile provider for a New Zealand map server, limited to zoom 8 and
 * above and to a fixed geographic Area. Tiles are fetched over HTTP from a zoom/x/y PNG path. The
 * row number is flipped so that rows count from the bottom of the grid.
 */
using System;
using GMap.NET.Internals;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// *** Useful Zoom levels from ***... The new zoom levels are 
    /// 8 = 1:2,000,000
    /// 10 = 1:750,000
    /// 12 = 1:250,000
    /// 14 = 1:50,000
    /// 16 = 1:10,000  
    /// </summary>
    public class NewZealandMapProvider : GMapProvider
    {
        public static readonly NewZealandMapProvider Instance;

        GMapProvider[] overlays;

        readonly Guid id = new Guid("F035F23A-DDFD-4771-83C4-D54AA3588D9F");
        readonly string name = "NewZealandMap";

        static readonly string UrlFormat = "http://nz1.nztopomaps.com/{0}/{1}/{2}.png";

        NewZealandMapProvider()
        {
            Copyright = string.Format("©{0} nztopomaps.com, ©{0}", DateTime.Today.Year);
            MinZoom = 8;
            // The rectangle is anchored at latitude -33.74, longitude 165.245, with extents of
            // 14.5 and 15 degrees.
            Area = new RectLatLng(-33.74, 165.245, 14.5, 15);           
        }

        static NewZealandMapProvider()
        {
            Instance = new NewZealandMapProvider();
        }

        public override Guid Id
        {
            get
            {
                return id;
            }
        }

        public override string Name
        {
            get
            {
                return name;
            }
        }

        public override GMapProvider[] Overlays
        {
            get
            {
                if (overlays == null)
                {
                    // Created on the first read and reused after that.
                    overlays = new GMapProvider[] { this };
                }
                return overlays;
            }
        }

        public override PureProjection Projection
        {
            get
            {
                return MercatorProjection.Instance;
            }
        }

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            string url = MakeTileImageUrl(pos, zoom, LanguageStr);

            return GetTileImageUsingHttp(url);
        }

        string MakeTileImageUrl(GPoint pos, int zoom, string language)
        {
            // At zoom z the grid has 2^z rows, so row Y maps to 2^z - 1 - Y. For zoom 8, Y 10
            // becomes 255 - 10 = 245.
            return string.Format(UrlFormat, zoom, pos.X, (1 << zoom) - 1 - pos.Y);
        }
    }
}
