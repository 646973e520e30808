/*
 * Serves colour raster map tiles from a WMTS REST endpoint in Web Mercator, for a fixed rectangle
 * and zoom 8–19, through one shared instance. GetTileImage puts the zoom and tile indices into a
 * path template and downloads the JPEG over HTTP.
 */
using System;
using GMap.NET;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// SwissTopoMap provider
    /// http://www.swisstopo.admin.ch/
    /// http://api.geo.admin.ch/services/sdiservices.html#wmts
    /// </summary>
    public class SwissMobilityMapProvider : GMapProvider
    {
        public static readonly SwissMobilityMapProvider Instance;

        readonly Guid id = new Guid("28a4d4f2-c500-4997-b71b-82a66399cb2c");

        readonly string name = "SwissMobilityMap";

        SwissMobilityMapProvider()
        {
            MinZoom = 8;
            MaxZoom = 19;
            RefererUrl = "https://map.wanderland.ch";
            Copyright = string.Format("©{0} map.wanderland.ch, ©{0}", DateTime.Today.Year);
            // Corner at 47.76, 5.97, followed by spans of about 4.58 and 2.03 degrees.
            Area = new RectLatLng(47.76, 5.97, 4.580000000000001, 2.030000000000001);
        }

        static SwissMobilityMapProvider()
        {
            Instance = new SwissMobilityMapProvider();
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

        GMapProvider[] overlays;
        /// <summary>
        /// Single-element array holding this provider, created on first read.
        /// </summary>
        public override GMapProvider[] Overlays
        {
            get
            {
                if (overlays == null)
                {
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
        /// <summary>
        /// 3857 selects the Web Mercator tile grid, which matches Projection; {0} zoom, {1} X and
        /// {2} Y form the z/x/y path.
        /// </summary>
        static readonly string UrlFormat = "http://wmts10.geo.admin.ch/1.0.0/ch.swisstopo.pixelkarte-farbe/default/current/3857/{0}/{1}/{2}.jpeg";

        string MakeTileImageUrl(GPoint pos, int zoom, string language)
        {
            // For zoom 12, X 2140 and Y 1440, the URL ends with /3857/12/2140/1440.jpeg.
            string url = string.Format(UrlFormat, zoom, pos.X, pos.Y);
            return url;
        }
    }
}
