/*
 * Builds a singleton tile provider that fetches PNG tiles over HTTP from a fixed server and limits
 * zoom to 2 through 18. The URL template is filled with zoom, then X, then Y. OpenStreetMap
 * handling comes from the base class, and the provider returns itself as its only overlay.
 */
using System;
using GMap.NET;
using GMap.NET.MapProviders;

namespace GMap.NET.MapProviders
{
    /// <summary>
    ///     4UMaps Map Provider
    /// </summary>
    public class ForUMapsProvider : OpenStreetMapProviderBase
    {
        public static readonly ForUMapsProvider Instance;

        private GMapProvider[] overlays;

        private readonly Guid id = new Guid("62E21720-737F-4E3D-A106-625347F6732E");
        private readonly string name = "4UMaps";

        private static readonly string UrlFormat = "https://tileserver.4umaps.com/{0}/{1}/{2}.png";

        private ForUMapsProvider()
        {
            RefererUrl = "http://opentopomap.org";
            MinZoom = 2;
            MaxZoom = 18;
            Copyright = string.Format("© OpenTopoMap, © OpenStreetMap - Map data ©{0} OpenStreetMap", DateTime.Today.Year);
        }

        static ForUMapsProvider()
        {
            Instance = new ForUMapsProvider();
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

            try
            {
                return GetTileImageUsingHttp(url);
            }
            catch (Exception) // Stop on server errors
            {
                // Any exception from the HTTP fetch, not only a server error, ends here and yields
                // a null image instead of reaching the caller.
                return null;
            }
        }

        string MakeTileImageUrl(GPoint pos, int zoom)
        {
            // Example: zoom 10, X 545, Y 361 gives the path 10/545/361.png under the server root.
            return string.Format(UrlFormat, zoom, pos.X, pos.Y);
        }
    }
}
