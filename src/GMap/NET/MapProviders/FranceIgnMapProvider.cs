using System;
using GMap.NET;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// FranceIgnMap provider: the Géoportail maps of IGN France, whose tile addresses carry the
    /// key saved in the FranceIgnMapProvider_Pass setting.
    /// </summary>
    public class FranceIgnMapProvider : GMapProvider
    {
        public static readonly FranceIgnMapProvider Instance;

        readonly Guid id = new Guid("8A6C3F2E-1B4D-4E7A-9C5F-2D8E6B1A4C73");

        readonly string name = "FranceIgnMap";

        FranceIgnMapProvider()
        {
            RefererUrl = "https://www.geoportail.gouv.fr/";
            Copyright = string.Format("©{0} IGN France", DateTime.Today.Year);
            MinZoom = 6;
            MaxZoom = 18;
            // Top-left corner is 51.2 N, 5.3 W; 15 degrees wide and 9.2 high, down to 42 N.
            Area = new RectLatLng(51.2, -5.3, 15.0, 9.2);
        }

        static FranceIgnMapProvider()
        {
            Instance = new FranceIgnMapProvider();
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
            string url = MakeTileImageUrl(pos, zoom);

            return GetTileImageUsingHttp(url);
        }

        #region -- urlformat --
        static readonly string UrlFormat = "https://wxs.ign.fr/{0}/geoportail/wmts?SERVICE=WMTS&REQUEST=GetTile&VERSION=1.0.0&LAYER=GEOGRAPHICALGRIDSYSTEMS.MAPS&STYLE=normal&TILEMATRIXSET=PM&TILEMATRIX={1}&TILEROW={2}&TILECOL={3}&FORMAT=image/jpeg";
        #endregion

        /// <summary>
        /// The key is read from the setting each time, so a key saved in the Map Provider screen
        /// is used from the next tile on.
        /// </summary>
        internal string MakeTileImageUrl(GPoint pos, int zoom)
        {
            return string.Format(UrlFormat, Mapper.Properties.Settings.Default.FranceIgnMapProvider_Pass, zoom, pos.Y, pos.X);
        }
    }
}
