/*
 * Serves raster map tiles from a WMTS endpoint on the GoogleMapsCompatible tile grid, for a fixed
 * rectangle and zoom 7–17, through one shared instance. GetTileImage builds a GetTile URL from the
 * zoom and the tile column and row, then downloads it over HTTP.
 */
using System;
using GMap.NET;
using GMap.NET.Projections;



namespace GMap.NET.MapProviders
{
    /// <summary>
    /// SpainIgnMap provider
    /// </summary>
    public class SpainIgnMapProvider : GMapProvider
    {
        public static readonly SpainIgnMapProvider Instance;

        readonly Guid id = new Guid("356e859d-a2d3-4521-8d55-5ae45cad4ad5");

        readonly string name = "SpainIgnMap";

        readonly PointLatLng Center = new PointLatLng(40.4168, 3.7038);

        /// <summary>
        /// Indexed by zoom in MakeTileImageUrl, so zoom must stay below its 20 entries; the
        /// MinZoom–MaxZoom range of 7–17 does.
        /// </summary>
        readonly string[] levels = { "0", "1", "2", "3", "4", "MTNSIGPAC", "MTN2000", "MTN2000", "MTN2000", "MTN2000", "MTN2000", "MTN200", "MTN200", "MTN200", "MTN25", "MTN25", "ORTOFOTOS", "ORTOFOTOS", "ORTOFOTOS", "ORTOFOTOS" };

        SpainIgnMapProvider()
        {
            // The current year is fixed when the static constructor creates the single instance.
            Copyright = string.Format("©{0} www.ign.es", DateTime.Today.Year);
            MinZoom = 7;
            MaxZoom = 17;
            Area = new RectLatLng(43.8741381814747, -9.700927734375, 14.34814453125, 7.8605775962932);
        }

        static SpainIgnMapProvider()
        {
            Instance = new SpainIgnMapProvider();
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
        /// Created on first read and reused; the provider is its own only layer.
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
                // Matches the GoogleMapsCompatible tile matrix set named in the URL, which uses
                // the spherical Mercator grid.
                return MercatorProjection.Instance;
            }
        }

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            string url = MakeTileImageUrl(pos, zoom, LanguageStr);

            return GetTileImageUsingHttp(url);
        }

        #region -- urlformat --
        
        /// <summary>
        /// {1} gives the zoom as TileMatrix, {2} the X index as TileCol and {3} the Y index as
        /// TileRow; tiles are requested as JPEG.
        /// </summary>
        static readonly string UrlFormat = "http://www.ign.es/wmts/mapa-raster?layer=MTN&style=default&tilematrixset=GoogleMapsCompatible&Service=WMTS&Request=GetTile&Version=1.0.0&Format=image/jpeg&TileMatrix={1}&TileCol={2}&TileRow={3}";

        #endregion

        string MakeTileImageUrl(GPoint pos, int zoom, string language)
        {
            // For zoom 10, X 500 and Y 380, the query ends with
            // TileMatrix=10&TileCol=500&TileRow=380.
            return string.Format(UrlFormat, levels[zoom], zoom, pos.X, pos.Y);
        }
    }
}
