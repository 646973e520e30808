/*
 * Serves map tiles for a fixed bounding area, with zoom limited to 8–19, through one shared
 * instance. GetTileImage turns a tile position and zoom into a quadkey, puts it into UrlFormat
 * together with a server number and the access key, and fetches the image over HTTP. The key is
 * the field default unless the application setting holds text.
 */
using System;
using System.Text;
using GMap.NET;
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// OrdnanceSurveyProvider provider
    /// API Reference: http://msdn.microsoft.com/en-us/library/bb259689.aspx
    /// </summary>
    public class OrdnanceSurveyProvider : GMapProvider
    {
        /// <summary>
        /// Created once by the static constructor; the private constructor blocks any other
        /// instance.
        /// </summary>
        public static readonly OrdnanceSurveyProvider Instance;
        /// <summary>
        /// Access key placed in the key query parameter of every tile URL; the constructor replaces
        /// it when the setting is non-empty.
        /// </summary>
        private string pass = "YOUR_BING_MAPS_KEY";

        readonly Guid id = new Guid("30ac27aa-fd89-4eee-8437-b90ebf2d4d26");

        readonly string name = "OrdnanceSurveyMap";

        OrdnanceSurveyProvider()
        {
            // Set reerrer url if you want to use another one.
            RefererUrl = "http://www.bing.com/maps/";

            // Both {0} placeholders take the current year, fixed when the single instance is
            // built.
            Copyright = string.Format("©{0} Microsoft Corporation, ©{0}", DateTime.Today.Year);
            MinZoom = 8;
            MaxZoom = 19;
            // Bounds the area this provider covers, given as a corner latitude and longitude
            // followed by the two spans.
            Area = new RectLatLng(58.6350001085, -7.57216793459, 9.2536987305, 8.675000203500005);
            // Custom FSC Key Sample (pass)
            string passFromSettings = Mapper.Properties.Settings.Default.OsMapProvider_Pass;
            if (passFromSettings.Length > 0) pass = passFromSettings;
        }

        static OrdnanceSurveyProvider()
        {
            Instance = new OrdnanceSurveyProvider();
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

        /// <summary>
        /// Built on first read and then reused; this provider is its only layer.
        /// </summary>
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
            string url = MakeTileImageUrl(pos, zoom, LanguageStr);

            return GetTileImageUsingHttp(url);
        }

        #region -- urlformat --
        /// <summary>
        /// {0} takes the server number, {1} the quadkey and {2} the access key; the market and
        /// layer options are fixed in the query.
        /// </summary>
        static readonly string UrlFormat = "https://t{0}.ssl.ak.dynamic.tiles.virtualearth.net/comp/ch/{1}?mkt=en-GB&it=G,OS,BX,L,LA&n=z&shading=hill&og=136&key={2}";
        #endregion

        /// <summary>
        /// Interleaves the bits of X and Y from the highest level down, one base-4 digit per level,
        /// where X adds 1 and Y adds 2. For X=3, Y=5 at level 3, the masks 4, 2 and 1 give the
        /// digits 2, 1 and 3, so the result is "213"; level 0 gives an empty string.
        /// </summary>
        public string TileXYToQuadKey(long tileX, long tileY, int levelOfDetail)
        {
            StringBuilder quadKey = new StringBuilder();
            for (int i = levelOfDetail; i > 0; i--)
            {
                char digit = '0';
                int mask = 1 << (i - 1);
                if ((tileX & mask) != 0)
                {
                    digit++;
                }
                if ((tileY & mask) != 0)
                {
                    digit++;
                    digit++;
                }
                quadKey.Append(digit);
            }
            return quadKey.ToString();
        }

        string MakeTileImageUrl(GPoint pos, int zoom, string language)
        {
            string quad = TileXYToQuadKey(pos.X, pos.Y, zoom);
            // The value from GetServerNum, called with a count of 4, fills the number in the host
            // name.
            return string.Format(UrlFormat, GetServerNum(pos, 4), quad, pass);
        }
    }
}
