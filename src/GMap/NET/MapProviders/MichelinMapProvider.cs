/*
 * Supplies a singleton street-map tile source that uses the Mercator projection and zoom 2 through
 * 19. It builds each request URL from a fixed query-string template and fetches the PNG over HTTP.
 * The provider is its own only overlay, created the first time Overlays is read.
 */
using System;
using GMap.NET.Internals;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// Provides the Michelin streetmap.
    /// </summary>
    public class MichelinMapProvider : GMapProvider
    {
        public static readonly MichelinMapProvider Instance;

        GMapProvider[] overlays;

        readonly Guid id = new Guid("5E06B164-5DEA-404d-ACC8-6DAB6C226976");
        readonly string name = "MichelinMap";

        //zoom, x, y https://map1.viamichelin.com/map/mapdirect??map=viamichelin&z=8&x=130&y=85&format=png&version=201606031210&layer=background&locale=default&protocol=https
        static readonly string UrlFormat = "https://map1.viamichelin.com/map/mapdirect??map=viamichelin&z={0}&x={1}&y={2}&format=png&version=201606031210&layer=background&locale=default&protocol=https";

        MichelinMapProvider()
        {
            Copyright = string.Format("©{0} viamichelin.com, ©{0}", DateTime.Today.Year);
            MinZoom = 2;
            MaxZoom = 19;
        }

        static MichelinMapProvider()
        {
            Instance = new MichelinMapProvider();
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
                    // Built once and then reused, so every read returns the same one-element array
                    // that holds this instance.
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

            // Exceptions from the HTTP fetch are not caught here.
            return GetTileImageUsingHttp(url);
        }

        string MakeTileImageUrl(GPoint pos, int zoom, string language)
        {
            // Fills z, x and y in that order. For example, zoom 8, X 130, Y 85 sets
            // z=8&x=130&y=85, and the other query values stay fixed.
            return string.Format(UrlFormat, zoom, pos.X, pos.Y);
        }
    }
}
