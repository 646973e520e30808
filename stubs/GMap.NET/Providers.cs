// Stand-in for the map providers of the GMap.NET library, written from this program's calls: the
// provider base class, and the built-in providers that the program names. Their tile servers are
// not reached from here, so the built-in ones serve no tiles of their own (GetTileImage returns
// null): their tiles come only from the tile cache. Each Name + "Provider" is the key that
// Common.getMapProvider switches on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using GMap.NET.Projections;
using GMap.NET.WindowsForms;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        private readonly string name;

        protected GMapProvider()
        {
        }

        /// <summary>
        /// For the built-in stand-ins, which are told apart by their name alone.
        /// </summary>
        protected GMapProvider(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// For a built-in stand-in, made from its name, so it stays the same from run to run.
        /// </summary>
        public virtual Guid Id
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
                }
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The key of this provider's tiles in the tile cache, made from Id.
        /// </summary>
        public int DbId
        {
            get
            {
                return BitConverter.ToInt32(Id.ToByteArray(), 0) & int.MaxValue;
            }
        }

        public int MinZoom { get; set; } = 1;
        public int MaxZoom { get; set; } = 19;
        public RectLatLng Area { get; set; }

        /// <summary>
        /// Rows counted from the bottom (as in MBTiles): the control asks for row 2^zoom - 1 - y.
        /// </summary>
        public bool InvertedAxisY { get; set; }
        public string RefererUrl { get; set; }
        public string Copyright { get; set; }
        public string LanguageStr { get; set; } = "en";

        public virtual GMapProvider[] Overlays
        {
            get
            {
                return new GMapProvider[] { this };
            }
        }

        public virtual PureProjection Projection
        {
            get
            {
                return MercatorProjection.Instance;
            }
        }

        public virtual PureImage GetTileImage(GPoint pos, int zoom)
        {
            return null;
        }

        /// <summary>
        /// Fetches one tile; a failed request throws.
        /// </summary>
        protected PureImage GetTileImageUsingHttp(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = "Mapper";
            if (!string.IsNullOrEmpty(RefererUrl)) request.Referer = RefererUrl;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream data = new MemoryStream())
            {
                stream.CopyTo(data);
                return GMapImageProxy.Instance.FromArray(data.ToArray());
            }
        }

        /// <summary>
        /// Spreads tiles over max servers: a number from 0 to max - 1.
        /// </summary>
        protected int GetServerNum(GPoint pos, int max)
        {
            return (int)((pos.X + 2 * pos.Y) % max);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public abstract class OpenStreetMapProviderBase : GMapProvider
    {
        protected OpenStreetMapProviderBase()
        {
        }

        protected OpenStreetMapProviderBase(string name)
            : base(name)
        {
        }
    }

    public static class GMapProviders
    {
        public static readonly EmptyProvider EmptyProvider = EmptyProvider.Instance;

        /// <summary>
        /// The built-in providers.
        /// </summary>
        public static List<GMapProvider> List { get; } = new List<GMapProvider>
        {
            ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider.Instance, ArcGIS_Imagery_World_2D_MapProvider.Instance,
            ArcGIS_ShadedRelief_World_2D_MapProvider.Instance, ArcGIS_StreetMap_World_2D_MapProvider.Instance,
            ArcGIS_Topo_US_2D_MapProvider.Instance, ArcGIS_World_Physical_MapProvider.Instance,
            ArcGIS_World_Shaded_Relief_MapProvider.Instance, ArcGIS_World_Street_MapProvider.Instance,
            ArcGIS_World_Terrain_Base_MapProvider.Instance, ArcGIS_World_Topo_MapProvider.Instance,
            BingMapProvider.Instance, BingHybridMapProvider.Instance, BingOSMapProvider.Instance, BingSatelliteMapProvider.Instance,
            CloudMadeMapProvider.Instance, CzechGeographicMapProvider.Instance, CzechHistoryMapProvider.Instance,
            CzechHybridMapProvider.Instance, CzechMapProvider.Instance, CzechSatelliteMapProvider.Instance,
            CzechTuristMapProvider.Instance, CzechTuristWinterMapProvider.Instance, CzechHistoryMapProviderOld.Instance,
            CzechHybridMapProviderOld.Instance, CzechMapProviderOld.Instance, CzechSatelliteMapProviderOld.Instance,
            CzechTuristMapProviderOld.Instance, EmptyProvider.Instance, GoogleChinaHybridMapProvider.Instance,
            GoogleChinaMapProvider.Instance, GoogleChinaSatelliteMapProvider.Instance, GoogleChinaTerrainMapProvider.Instance,
            GoogleHybridMapProvider.Instance, GoogleKoreaHybridMapProvider.Instance, GoogleKoreaMapProvider.Instance,
            GoogleKoreaSatelliteMapProvider.Instance, GoogleMapProvider.Instance, GoogleSatelliteMapProvider.Instance,
            GoogleTerrainMapProvider.Instance, LatviaMapProvider.Instance, Lithuania3dMapProvider.Instance,
            LithuaniaHybridMapProvider.Instance, LithuaniaHybridOldMapProvider.Instance, LithuaniaMapProvider.Instance,
            LithuaniaOrtoFotoMapProvider.Instance, LithuaniaOrtoFotoOldMapProvider.Instance, LithuaniaReliefMapProvider.Instance,
            LithuaniaTOP50.Instance, MapBenderWMSProvider.Instance, NearHybridMapProvider.Instance, NearMapProvider.Instance,
            NearSatelliteMapProvider.Instance, OpenCycleLandscapeMapProvider.Instance, OpenCycleMapProvider.Instance,
            OpenCycleTransportMapProvider.Instance, OpenSeaMapHybridProvider.Instance, OpenStreet4UMapProvider.Instance,
            OpenStreetMapProvider.Instance, OpenStreetMapQuestHybridProvider.Instance, OpenStreetMapQuestProvider.Instance,
            SpainMapProvider.Instance, SwedenMapProvider.Instance, TurkeyMapProvider.Instance, WikiMapiaMapProvider.Instance,
            YahooHybridMapProvider.Instance, YahooMapProvider.Instance, YahooSatelliteMapProvider.Instance,
            YandexHybridMapProvider.Instance, YandexMapProvider.Instance, YandexSatelliteMapProvider.Instance,
        };
    }

    // The built-in providers: one instance each, told apart by name.
    public class ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider : GMapProvider { public static readonly ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider Instance = new ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider(); ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider() : base("ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_Map") { } }
    public class ArcGIS_Imagery_World_2D_MapProvider : GMapProvider { public static readonly ArcGIS_Imagery_World_2D_MapProvider Instance = new ArcGIS_Imagery_World_2D_MapProvider(); ArcGIS_Imagery_World_2D_MapProvider() : base("ArcGIS_Imagery_World_2D_Map") { } }
    public class ArcGIS_ShadedRelief_World_2D_MapProvider : GMapProvider { public static readonly ArcGIS_ShadedRelief_World_2D_MapProvider Instance = new ArcGIS_ShadedRelief_World_2D_MapProvider(); ArcGIS_ShadedRelief_World_2D_MapProvider() : base("ArcGIS_ShadedRelief_World_2D_Map") { } }
    public class ArcGIS_StreetMap_World_2D_MapProvider : GMapProvider { public static readonly ArcGIS_StreetMap_World_2D_MapProvider Instance = new ArcGIS_StreetMap_World_2D_MapProvider(); ArcGIS_StreetMap_World_2D_MapProvider() : base("ArcGIS_StreetMap_World_2D_Map") { } }
    public class ArcGIS_Topo_US_2D_MapProvider : GMapProvider { public static readonly ArcGIS_Topo_US_2D_MapProvider Instance = new ArcGIS_Topo_US_2D_MapProvider(); ArcGIS_Topo_US_2D_MapProvider() : base("ArcGIS_Topo_US_2D_Map") { } }
    public class ArcGIS_World_Physical_MapProvider : GMapProvider { public static readonly ArcGIS_World_Physical_MapProvider Instance = new ArcGIS_World_Physical_MapProvider(); ArcGIS_World_Physical_MapProvider() : base("ArcGIS_World_Physical_Map") { } }
    public class ArcGIS_World_Shaded_Relief_MapProvider : GMapProvider { public static readonly ArcGIS_World_Shaded_Relief_MapProvider Instance = new ArcGIS_World_Shaded_Relief_MapProvider(); ArcGIS_World_Shaded_Relief_MapProvider() : base("ArcGIS_World_Shaded_Relief_Map") { } }
    public class ArcGIS_World_Street_MapProvider : GMapProvider { public static readonly ArcGIS_World_Street_MapProvider Instance = new ArcGIS_World_Street_MapProvider(); ArcGIS_World_Street_MapProvider() : base("ArcGIS_World_Street_Map") { } }
    public class ArcGIS_World_Terrain_Base_MapProvider : GMapProvider { public static readonly ArcGIS_World_Terrain_Base_MapProvider Instance = new ArcGIS_World_Terrain_Base_MapProvider(); ArcGIS_World_Terrain_Base_MapProvider() : base("ArcGIS_World_Terrain_Base_Map") { } }
    public class ArcGIS_World_Topo_MapProvider : GMapProvider { public static readonly ArcGIS_World_Topo_MapProvider Instance = new ArcGIS_World_Topo_MapProvider(); ArcGIS_World_Topo_MapProvider() : base("ArcGIS_World_Topo_Map") { } }
    public class BingMapProvider : GMapProvider { public static readonly BingMapProvider Instance = new BingMapProvider(); BingMapProvider() : base("BingMap") { } }
    public class BingHybridMapProvider : GMapProvider { public static readonly BingHybridMapProvider Instance = new BingHybridMapProvider(); BingHybridMapProvider() : base("BingHybridMap") { } }
    public class BingOSMapProvider : GMapProvider { public static readonly BingOSMapProvider Instance = new BingOSMapProvider(); BingOSMapProvider() : base("BingOSMap") { } }
    public class BingSatelliteMapProvider : GMapProvider { public static readonly BingSatelliteMapProvider Instance = new BingSatelliteMapProvider(); BingSatelliteMapProvider() : base("BingSatelliteMap") { } }
    // Common.getMapProvider's case "CloudMade" has no "Provider" suffix, so no name reaches it.
    public class CloudMadeMapProvider : GMapProvider { public static readonly CloudMadeMapProvider Instance = new CloudMadeMapProvider(); CloudMadeMapProvider() : base("CloudMade") { } }
    public class CzechGeographicMapProvider : GMapProvider { public static readonly CzechGeographicMapProvider Instance = new CzechGeographicMapProvider(); CzechGeographicMapProvider() : base("CzechGeographicMap") { } }
    public class CzechHistoryMapProvider : GMapProvider { public static readonly CzechHistoryMapProvider Instance = new CzechHistoryMapProvider(); CzechHistoryMapProvider() : base("CzechHistoryMap") { } }
    public class CzechHybridMapProvider : GMapProvider { public static readonly CzechHybridMapProvider Instance = new CzechHybridMapProvider(); CzechHybridMapProvider() : base("CzechHybridMap") { } }
    public class CzechMapProvider : GMapProvider { public static readonly CzechMapProvider Instance = new CzechMapProvider(); CzechMapProvider() : base("CzechMap") { } }
    public class CzechSatelliteMapProvider : GMapProvider { public static readonly CzechSatelliteMapProvider Instance = new CzechSatelliteMapProvider(); CzechSatelliteMapProvider() : base("CzechSatelliteMap") { } }
    public class CzechTuristMapProvider : GMapProvider { public static readonly CzechTuristMapProvider Instance = new CzechTuristMapProvider(); CzechTuristMapProvider() : base("CzechTuristMap") { } }
    public class CzechTuristWinterMapProvider : GMapProvider { public static readonly CzechTuristWinterMapProvider Instance = new CzechTuristWinterMapProvider(); CzechTuristWinterMapProvider() : base("CzechTuristWinterMap") { } }
    public class CzechHistoryMapProviderOld : GMapProvider { public static readonly CzechHistoryMapProviderOld Instance = new CzechHistoryMapProviderOld(); CzechHistoryMapProviderOld() : base("CzechHistoryOldMap") { } }
    public class CzechHybridMapProviderOld : GMapProvider { public static readonly CzechHybridMapProviderOld Instance = new CzechHybridMapProviderOld(); CzechHybridMapProviderOld() : base("CzechHybridOldMap") { } }
    public class CzechMapProviderOld : GMapProvider { public static readonly CzechMapProviderOld Instance = new CzechMapProviderOld(); CzechMapProviderOld() : base("CzechOldMap") { } }
    public class CzechSatelliteMapProviderOld : GMapProvider { public static readonly CzechSatelliteMapProviderOld Instance = new CzechSatelliteMapProviderOld(); CzechSatelliteMapProviderOld() : base("CzechSatelliteOldMap") { } }
    public class CzechTuristMapProviderOld : GMapProvider { public static readonly CzechTuristMapProviderOld Instance = new CzechTuristMapProviderOld(); CzechTuristMapProviderOld() : base("CzechTuristOldMap") { } }
    public class EmptyProvider : GMapProvider { public static readonly EmptyProvider Instance = new EmptyProvider(); EmptyProvider() : base("None") { } }
    public class GoogleChinaHybridMapProvider : GMapProvider { public static readonly GoogleChinaHybridMapProvider Instance = new GoogleChinaHybridMapProvider(); GoogleChinaHybridMapProvider() : base("GoogleChinaHybridMap") { } }
    public class GoogleChinaMapProvider : GMapProvider { public static readonly GoogleChinaMapProvider Instance = new GoogleChinaMapProvider(); GoogleChinaMapProvider() : base("GoogleChinaMap") { } }
    public class GoogleChinaSatelliteMapProvider : GMapProvider { public static readonly GoogleChinaSatelliteMapProvider Instance = new GoogleChinaSatelliteMapProvider(); GoogleChinaSatelliteMapProvider() : base("GoogleChinaSatelliteMap") { } }
    public class GoogleChinaTerrainMapProvider : GMapProvider { public static readonly GoogleChinaTerrainMapProvider Instance = new GoogleChinaTerrainMapProvider(); GoogleChinaTerrainMapProvider() : base("GoogleChinaTerrainMap") { } }
    public class GoogleHybridMapProvider : GMapProvider { public static readonly GoogleHybridMapProvider Instance = new GoogleHybridMapProvider(); GoogleHybridMapProvider() : base("GoogleHybridMap") { } }
    public class GoogleKoreaHybridMapProvider : GMapProvider { public static readonly GoogleKoreaHybridMapProvider Instance = new GoogleKoreaHybridMapProvider(); GoogleKoreaHybridMapProvider() : base("GoogleKoreaHybridMap") { } }
    public class GoogleKoreaMapProvider : GMapProvider { public static readonly GoogleKoreaMapProvider Instance = new GoogleKoreaMapProvider(); GoogleKoreaMapProvider() : base("GoogleKoreaMap") { } }
    public class GoogleKoreaSatelliteMapProvider : GMapProvider { public static readonly GoogleKoreaSatelliteMapProvider Instance = new GoogleKoreaSatelliteMapProvider(); GoogleKoreaSatelliteMapProvider() : base("GoogleKoreaSatelliteMap") { } }
    public class GoogleMapProvider : GMapProvider { public static readonly GoogleMapProvider Instance = new GoogleMapProvider(); GoogleMapProvider() : base("GoogleMap") { } }
    public class GoogleSatelliteMapProvider : GMapProvider { public static readonly GoogleSatelliteMapProvider Instance = new GoogleSatelliteMapProvider(); GoogleSatelliteMapProvider() : base("GoogleSatelliteMap") { } }
    public class GoogleTerrainMapProvider : GMapProvider { public static readonly GoogleTerrainMapProvider Instance = new GoogleTerrainMapProvider(); GoogleTerrainMapProvider() : base("GoogleTerrainMap") { } }
    public class LatviaMapProvider : GMapProvider { public static readonly LatviaMapProvider Instance = new LatviaMapProvider(); LatviaMapProvider() : base("LatviaMap") { } }
    public class Lithuania3dMapProvider : GMapProvider { public static readonly Lithuania3dMapProvider Instance = new Lithuania3dMapProvider(); Lithuania3dMapProvider() : base("Lithuania 2.5d Map") { } }
    public class LithuaniaHybridMapProvider : GMapProvider { public static readonly LithuaniaHybridMapProvider Instance = new LithuaniaHybridMapProvider(); LithuaniaHybridMapProvider() : base("LithuaniaHybridMap") { } }
    public class LithuaniaHybridOldMapProvider : GMapProvider { public static readonly LithuaniaHybridOldMapProvider Instance = new LithuaniaHybridOldMapProvider(); LithuaniaHybridOldMapProvider() : base("LithuaniaHybridMapOld") { } }
    public class LithuaniaMapProvider : GMapProvider { public static readonly LithuaniaMapProvider Instance = new LithuaniaMapProvider(); LithuaniaMapProvider() : base("LithuaniaMap") { } }
    public class LithuaniaOrtoFotoMapProvider : GMapProvider { public static readonly LithuaniaOrtoFotoMapProvider Instance = new LithuaniaOrtoFotoMapProvider(); LithuaniaOrtoFotoMapProvider() : base("LithuaniaOrtoFotoMap") { } }
    public class LithuaniaOrtoFotoOldMapProvider : GMapProvider { public static readonly LithuaniaOrtoFotoOldMapProvider Instance = new LithuaniaOrtoFotoOldMapProvider(); LithuaniaOrtoFotoOldMapProvider() : base("LithuaniaOrtoFotoMapOld") { } }
    public class LithuaniaReliefMapProvider : GMapProvider { public static readonly LithuaniaReliefMapProvider Instance = new LithuaniaReliefMapProvider(); LithuaniaReliefMapProvider() : base("LithuaniaReliefMap") { } }
    public class LithuaniaTOP50 : GMapProvider { public static readonly LithuaniaTOP50 Instance = new LithuaniaTOP50(); LithuaniaTOP50() : base("LithuaniaTOP50") { } }
    public class MapBenderWMSProvider : GMapProvider { public static readonly MapBenderWMSProvider Instance = new MapBenderWMSProvider(); MapBenderWMSProvider() : base("MapBender") { } }
    public class NearHybridMapProvider : GMapProvider { public static readonly NearHybridMapProvider Instance = new NearHybridMapProvider(); NearHybridMapProvider() : base("NearHybridMap") { } }
    public class NearMapProvider : GMapProvider { public static readonly NearMapProvider Instance = new NearMapProvider(); NearMapProvider() : base("NearMap") { } }
    public class NearSatelliteMapProvider : GMapProvider { public static readonly NearSatelliteMapProvider Instance = new NearSatelliteMapProvider(); NearSatelliteMapProvider() : base("NearSatelliteMap") { } }
    public class OpenCycleLandscapeMapProvider : OpenStreetMapProviderBase { public static readonly OpenCycleLandscapeMapProvider Instance = new OpenCycleLandscapeMapProvider(); OpenCycleLandscapeMapProvider() : base("OpenCycleLandscapeMap") { } }
    public class OpenCycleMapProvider : OpenStreetMapProviderBase { public static readonly OpenCycleMapProvider Instance = new OpenCycleMapProvider(); OpenCycleMapProvider() : base("OpenCycleMap") { } }
    public class OpenCycleTransportMapProvider : OpenStreetMapProviderBase { public static readonly OpenCycleTransportMapProvider Instance = new OpenCycleTransportMapProvider(); OpenCycleTransportMapProvider() : base("OpenCycleTransportMap") { } }
    public class OpenSeaMapHybridProvider : OpenStreetMapProviderBase { public static readonly OpenSeaMapHybridProvider Instance = new OpenSeaMapHybridProvider(); OpenSeaMapHybridProvider() : base("OpenSeaMapHybrid") { } }
    public class OpenStreet4UMapProvider : OpenStreetMapProviderBase { public static readonly OpenStreet4UMapProvider Instance = new OpenStreet4UMapProvider(); OpenStreet4UMapProvider() : base("OpenStreet4UMap") { } }
    public class OpenStreetMapProvider : OpenStreetMapProviderBase { public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider(); OpenStreetMapProvider() : base("OpenStreetMap") { } }
    public class OpenStreetMapQuestHybridProvider : OpenStreetMapProviderBase { public static readonly OpenStreetMapQuestHybridProvider Instance = new OpenStreetMapQuestHybridProvider(); OpenStreetMapQuestHybridProvider() : base("OpenStreetMapQuestHybrid") { } }
    public class OpenStreetMapQuestProvider : OpenStreetMapProviderBase { public static readonly OpenStreetMapQuestProvider Instance = new OpenStreetMapQuestProvider(); OpenStreetMapQuestProvider() : base("OpenStreetMapQuest") { } }
    public class SpainMapProvider : GMapProvider { public static readonly SpainMapProvider Instance = new SpainMapProvider(); SpainMapProvider() : base("SpainMap") { } }
    public class SwedenMapProvider : GMapProvider { public static readonly SwedenMapProvider Instance = new SwedenMapProvider(); SwedenMapProvider() : base("SwedenMap") { } }
    public class TurkeyMapProvider : GMapProvider { public static readonly TurkeyMapProvider Instance = new TurkeyMapProvider(); TurkeyMapProvider() : base("TurkeyMap") { } }
    public class WikiMapiaMapProvider : GMapProvider { public static readonly WikiMapiaMapProvider Instance = new WikiMapiaMapProvider(); WikiMapiaMapProvider() : base("WikiMapiaMap") { } }
    public class YahooHybridMapProvider : GMapProvider { public static readonly YahooHybridMapProvider Instance = new YahooHybridMapProvider(); YahooHybridMapProvider() : base("YahooHybridMap") { } }
    public class YahooMapProvider : GMapProvider { public static readonly YahooMapProvider Instance = new YahooMapProvider(); YahooMapProvider() : base("YahooMap") { } }
    public class YahooSatelliteMapProvider : GMapProvider { public static readonly YahooSatelliteMapProvider Instance = new YahooSatelliteMapProvider(); YahooSatelliteMapProvider() : base("YahooSatelliteMap") { } }
    public class YandexHybridMapProvider : GMapProvider { public static readonly YandexHybridMapProvider Instance = new YandexHybridMapProvider(); YandexHybridMapProvider() : base("YandexHybridMap") { } }
    public class YandexMapProvider : GMapProvider { public static readonly YandexMapProvider Instance = new YandexMapProvider(); YandexMapProvider() : base("YandexMap") { } }
    public class YandexSatelliteMapProvider : GMapProvider { public static readonly YandexSatelliteMapProvider Instance = new YandexSatelliteMapProvider(); YandexSatelliteMapProvider() : base("YandexSatelliteMap") { } }
}
