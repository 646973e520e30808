/*
 * Provides a singleton tourist-map tile source fetched over HTTP, with OpenStreetMap handling from
 * the base class and itself as its only overlay. Each tile address is packed into one
 * dash-separated path segment with zoom first, and the maximum zoom is raised to 19.
 */
using System;
using GMap.NET.Internals;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// mapy.cz tourist map provider
    /// </summary>
    public class MapydotczMapProvider : OpenStreetMapProviderBase
    {
        #region Static Members

        public static readonly MapydotczMapProvider Instance;

        readonly Guid id = new Guid("1CFEA6E0-0CDC-43B5-AE23-6DB5AEDC5A72");
        readonly string name = "MapydotczMap";

        GMapProvider[] overlays;

        //http://mapserver.mapy.cz/turist-m/16-41381-27597
        static readonly string UrlFormat = "https://mapserver.mapy.cz/turist-m/{0}-{1}-{2}";

        #endregion

        MapydotczMapProvider()
        {
            RefererUrl = "http://mapy.cz";

            Copyright = string.Format("© mapy.cz, © mapy.cz - Map data ©{0} OpenStreetMap", DateTime.Today.Year);
            MaxZoom = 19;
        }


        static MapydotczMapProvider()
        {
            Instance = new MapydotczMapProvider();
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
                // Return the array with just ourselves
                if (overlays == null)
                {
                    overlays = new GMapProvider[] { this };
                }
                return overlays;
            }
        }

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            string url = MakeTileImageUrl(pos, zoom);
            // Exceptions from the HTTP fetch are not caught here and pass on to the caller.
            return GetTileImageUsingHttp(url);
        }

        string MakeTileImageUrl(GPoint pos, int zoom)
        {
            // Example: zoom 16, X 41381, Y 27597 produces the segment 16-41381-27597, which has no
            // file extension.
            return string.Format(UrlFormat, zoom, pos.X, pos.Y);
        }
    }
}
