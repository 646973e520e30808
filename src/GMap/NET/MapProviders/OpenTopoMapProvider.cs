using System;
using GMap.NET;
using GMap.NET.MapProviders;

namespace GMap.NET.MapProviders
{
    /// <summary>
    ///     OpenTopoMap Map Provider
    /// </summary>
    public class OpenTopoMapProvider : OpenStreetMapProviderBase
    {
        public static readonly OpenTopoMapProvider Instance;

        private GMapProvider[] overlays;

        private readonly Guid id = new Guid("5C1D2B4E-8E0A-4F63-9A3C-7E2F4B1D6A90");
        private readonly string name = "OpenTopoMap";

        /// <summary>
        /// The placeholders are server letter, zoom, x and y in that order.
        /// </summary>
        private static readonly string UrlFormat = "https://{0}.tile.opentopomap.org/{1}/{2}/{3}.png";

        private OpenTopoMapProvider()
        {
            RefererUrl = "https://opentopomap.org";
            MinZoom = 2;
            MaxZoom = 17;
            Copyright = string.Format("© OpenTopoMap (CC-BY-SA), © OpenStreetMap - Map data ©{0} OpenStreetMap", DateTime.Today.Year);
        }

        static OpenTopoMapProvider()
        {
            Instance = new OpenTopoMapProvider();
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
                return null;
            }
        }

        string MakeTileImageUrl(GPoint pos, int zoom)
        {
            char letter = "abc"[GetServerNum(pos, 3)];
            return string.Format(UrlFormat, letter, zoom, pos.X, pos.Y);
        }
    }
}
