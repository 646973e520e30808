/*
 * Shared helpers for the map application: picking a tile provider from a stored name, converting
 * colours between hex text and Color, bearing and angle maths, classifying markers by runtime type
 * name, logging, and UK postcode lookup. The postcode path runs a grid reference through
 * gridRefToEastNorth into "easting|northing" text, parses it back, converts it to latitude and
 * longitude with LatLonConversions, and sends those to a web geocoding service whose reply is
 * reduced to one postcode or "". ColorToHex writes the #AARRGGBB form that ToColor reads back. The
 * file also has a WebClient that keeps cookies across requests and a FolderBrowserDialog extension
 * that queues keystrokes before showing the dialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GMap;
using GMap.NET.MapProviders;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using System.Data.SQLite;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;

namespace Mapper.Common
{
    class Common
    {
        /// <summary>
        /// Map control handed in by the constructor; it is the only instance state the class holds.
        /// </summary>
        GMapControl gmap;


        public Common(GMapControl gmap)
        {
            this.gmap = gmap;
        }
        /// <summary>
        /// Matches the name exactly and case-sensitively and returns that provider's shared
        /// Instance, so repeated calls give the same object. Case labels mostly equal the class
        /// name but not always: "Lithuania 2.5d MapProvider" gives Lithuania3dMapProvider,
        /// "CloudMade" gives CloudMadeMapProvider and "4UMapsProvider" gives ForUMapsProvider. A
        /// stored name must therefore match the label, not the type name.
        /// </summary>
        public GMapProvider getMapProvider(string mapProvider)
        {
            switch (mapProvider)
            {
                case "MBTilesMapProvider":
                    return MBTilesMapProvider.Instance;
                case "OpenStreetMapProvider":
                    return OpenStreetMapProvider.Instance;
                case "OpenStreet4UMapProvider":
                    return OpenStreet4UMapProvider.Instance;
                case "OpenCycleMapProvider":
                    return OpenCycleMapProvider.Instance;
                case "OpenCycleLandscapeMapProvider":
                    return OpenCycleLandscapeMapProvider.Instance;
                case "OpenCycleTransportMapProvider":
                    return OpenCycleTransportMapProvider.Instance;
                case "OpenSeaMapHybridProvider":
                    return OpenSeaMapHybridProvider.Instance;
                case "WikiMapiaMapProvider":
                    return WikiMapiaMapProvider.Instance;
                case "BingMapProvider":
                    return BingMapProvider.Instance;
                case "BingSatelliteMapProvider":
                    return BingSatelliteMapProvider.Instance;
                case "BingHybridMapProvider":
                    return BingHybridMapProvider.Instance;
                case "BingOSMapProvider":
                    return BingOSMapProvider.Instance;
                case "YahooMapProvider":
                    return YahooMapProvider.Instance;
                case "YahooSatelliteMapProvider":
                    return YahooSatelliteMapProvider.Instance;
                case "YahooHybridMapProvider":
                    return YahooHybridMapProvider.Instance;
                case "GoogleMapProvider":
                    return GoogleMapProvider.Instance;
                case "GoogleSatelliteMapProvider":
                    return GoogleSatelliteMapProvider.Instance;
                case "GoogleHybridMapProvider":
                    return GoogleHybridMapProvider.Instance;
                case "GoogleTerrainMapProvider":
                    return GoogleTerrainMapProvider.Instance;
                case "GoogleChinaMapProvider":
                    return GoogleChinaMapProvider.Instance;
                case "GoogleChinaSatelliteMapProvider":
                    return GoogleChinaSatelliteMapProvider.Instance;
                case "GoogleChinaHybridMapProvider":
                    return GoogleChinaHybridMapProvider.Instance;
                case "GoogleChinaTerrainMapProvider":
                    return GoogleChinaTerrainMapProvider.Instance;
                case "GoogleKoreaMapProvider":
                    return GoogleKoreaMapProvider.Instance;
                case "GoogleKoreaSatelliteMapProvider":
                    return GoogleKoreaSatelliteMapProvider.Instance;
                case "GoogleKoreaHybridMapProvider":
                    return GoogleKoreaHybridMapProvider.Instance;
                case "NearMapProvider":
                    return NearMapProvider.Instance;
                case "NearSatelliteMapProvider":
                    return NearSatelliteMapProvider.Instance;
                case "NearHybridMapProvider":
                    return NearHybridMapProvider.Instance;
                case "YandexMapProvider":
                    return YandexMapProvider.Instance;
                case "YandexSatelliteMapProvider":
                    return YandexSatelliteMapProvider.Instance;
                case "YandexHybridMapProvider":
                    return YandexHybridMapProvider.Instance;
                case "LithuaniaMapProvider":
                    return LithuaniaMapProvider.Instance;
                case "LithuaniaReliefMapProvider":
                    return LithuaniaReliefMapProvider.Instance;
                case "Lithuania 2.5d MapProvider":
                    return Lithuania3dMapProvider.Instance;
                case "LithuaniaOrtoFotoMapProvider":
                    return LithuaniaOrtoFotoMapProvider.Instance;
                case "LithuaniaOrtoFotoMapOldProvider":
                    return LithuaniaOrtoFotoOldMapProvider.Instance;
                case "LithuaniaHybridMapProvider":
                    return LithuaniaHybridMapProvider.Instance;
                case "LithuaniaHybridMapOldProvider":
                    return LithuaniaHybridOldMapProvider.Instance;
                case "LithuaniaTOP50Provider":
                    return LithuaniaTOP50.Instance;
                case "LatviaMapProvider":
                    return LatviaMapProvider.Instance;
                case "MapBenderProvider":
                    return MapBenderWMSProvider.Instance;
                case "TurkeyMapProvider":
                    return TurkeyMapProvider.Instance;
                case "CloudMade":
                    return CloudMadeMapProvider.Instance;
                case "SpainMapProvider":
                    return SpainMapProvider.Instance;
                case "CzechOldMapProvider":
                    return CzechMapProviderOld.Instance;
                case "CzechSatelliteOldMapProvider":
                    return CzechSatelliteMapProviderOld.Instance;
                case "CzechHybridOldMapProvider":
                    return CzechHybridMapProviderOld.Instance;
                case "CzechTuristOldMapProvider":
                    return CzechTuristMapProviderOld.Instance;
                case "CzechHistoryOldMapProvider":
                    return CzechHistoryMapProviderOld.Instance;
                case "CzechMapProvider":
                    return CzechMapProvider.Instance;
                case "CzechSatelliteMapProvider":
                    return CzechSatelliteMapProvider.Instance;
                case "CzechHybridMapProvider":
                    return CzechHybridMapProvider.Instance;
                case "CzechTuristMapProvider":
                    return CzechTuristMapProvider.Instance;
                case "CzechTuristWinterMapProvider":
                    return CzechTuristWinterMapProvider.Instance;
                case "CzechHistoryMapProvider":
                    return CzechHistoryMapProvider.Instance;
                case "CzechGeographicMapProvider":
                    return CzechGeographicMapProvider.Instance;
                case "ArcGIS_Imagery_World_2D_MapProvider":
                    return ArcGIS_Imagery_World_2D_MapProvider.Instance;
                case "ArcGIS_ShadedRelief_World_2D_MapProvider":
                    return ArcGIS_ShadedRelief_World_2D_MapProvider.Instance;
                case "ArcGIS_StreetMap_World_2D_MapProvider":
                    return ArcGIS_StreetMap_World_2D_MapProvider.Instance;
                case "ArcGIS_Topo_US_2D_MapProvider":
                    return ArcGIS_Topo_US_2D_MapProvider.Instance;
                case "ArcGIS_World_Physical_MapProvider":
                    return ArcGIS_World_Physical_MapProvider.Instance;
                case "ArcGIS_World_Shaded_Relief_MapProvider":
                    return ArcGIS_World_Shaded_Relief_MapProvider.Instance;
                case "ArcGIS_World_Street_MapProvider":
                    return ArcGIS_World_Street_MapProvider.Instance;
                case "ArcGIS_World_Terrain_Base_MapProvider":
                    return ArcGIS_World_Terrain_Base_MapProvider.Instance;
                case "ArcGIS_World_Topo_MapProvider":
                    return ArcGIS_World_Topo_MapProvider.Instance;
                case "ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider":
                    return ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider.Instance;
                case "SwedenMapProvider":
                    return SwedenMapProvider.Instance;
                case "NewZealandMapProvider":
                    return NewZealandMapProvider.Instance;
                case "MichelinMapProvider":
                    return MichelinMapProvider.Instance;
                case "FranceIgnMapProvider":
                    return FranceIgnMapProvider.Instance;
                case "OpenTopoMapProvider":
                    return OpenTopoMapProvider.Instance;
                case "OrdnanceSurveyMapProvider":
                    return OrdnanceSurveyProvider.Instance;
                case "SpainIgnMapProvider":
                    return SpainIgnMapProvider.Instance;
                case "SwissMobilityMapProvider":
                    return SwissMobilityMapProvider.Instance;
                case "MapydotczMapProvider":
                    return MapydotczMapProvider.Instance;
                case "4UMapsProvider":
                    return ForUMapsProvider.Instance;
                // Unknown names, names with different casing and null all land here and give the
                // Ordnance Survey provider instead of an error.
                default:
                    return OrdnanceSurveyProvider.Instance;
            }
        }
        /// <summary>
        /// Strips everything but hex digits, then reads 6 digits as RRGGBB or 8 as AARRGGBB.
        /// Example: "#FF8000" becomes "FF8000" and gives opaque (255,128,0); "#80FF0000" gives red
        /// at alpha 128. Any other digit count, or a failed parse, gives opaque white.
        /// </summary>
        public Color ToColor(string colorString)
        {
            Color defaultColor = System.Drawing.Color.FromArgb(255, 255, 255);

            colorString = ExtractHexDigits(colorString);

            Color theColor = defaultColor;

            // The 6- and 8-digit cases exclude each other, so at most one branch runs; when
            // neither applies, theColor keeps the white default.
            if (colorString.Length == 6)
            {
                string redStr = colorString.Substring(0, 2);
                string greenStr = colorString.Substring(2, 2);
                string blueStr = colorString.Substring(4, 2);

                try
                {
                    byte red = byte.Parse(redStr, System.Globalization.NumberStyles.HexNumber);
                    byte green = byte.Parse(greenStr, System.Globalization.NumberStyles.HexNumber);
                    byte blue = byte.Parse(blueStr, System.Globalization.NumberStyles.HexNumber);

                    theColor = Color.FromArgb(red, green, blue);
                }
                catch (Exception)
                {
                    return defaultColor;
                }
            }

            if (colorString.Length == 8) // caters for Alpha
            {
                string alphaStr = colorString.Substring(0, 2);
                string redStr = colorString.Substring(2, 2);
                string greenStr = colorString.Substring(4, 2);
                string blueStr = colorString.Substring(6, 2);

                try
                {
                    byte alpha = byte.Parse(alphaStr, System.Globalization.NumberStyles.HexNumber);
                    byte red = byte.Parse(redStr, System.Globalization.NumberStyles.HexNumber);
                    byte green = byte.Parse(greenStr, System.Globalization.NumberStyles.HexNumber);
                    byte blue = byte.Parse(blueStr, System.Globalization.NumberStyles.HexNumber);

                    theColor = Color.FromArgb(alpha, red, green, blue);
                }
                catch (Exception)
                {
                    return defaultColor;
                }
            }
            return theColor;
        }

        /// <summary>
        /// Tests each character on its own against the pattern and keeps those that match, so
        /// "#ff-00-ff" gives "ff00ff". The pattern is rebuilt on every call.
        /// </summary>
        private string ExtractHexDigits(string colorString)
        {
            Regex reg = new Regex("[abcdefABCDEF\\d]+", RegexOptions.Compiled); // regular expression to remove unwanted characters from colour string 

            StringBuilder hexDigits = new StringBuilder();
            foreach (char chr in colorString)
            {
                if (reg.IsMatch(chr.ToString()))
                    hexDigits.Append(chr.ToString());
            }

            return hexDigits.ToString();
        }

        /// <summary>
        /// Writes #AARRGGBB with two uppercase hex digits per channel and alpha first, which is the
        /// 8-digit form ToColor parses; opaque (255,128,0) gives "#FFFF8000".
        /// </summary>
        public string ColorToHex(System.Drawing.Color color)
        {
            return String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Initial great-circle bearing from start to end, taken as atan2 of the forward-azimuth
        /// terms. Inputs are degrees; the result is radians in -π..π, zero toward north and
        /// positive toward east. Example: (0,0) to (0,1) gives atan2(sin 1°, 0) = π/2, which
        /// RadianToDegree turns into 90.
        /// </summary>
        public double CalcBearing(double dLatStart, double dLongStart, double dLatEnd, double dLongEnd)
        {
            dLatStart = DegreeToRadian(dLatStart);
            dLongStart = DegreeToRadian(dLongStart);
            dLatEnd = DegreeToRadian(dLatEnd);
            dLongEnd = DegreeToRadian(dLongEnd);

            return Math.Atan2(
                Math.Sin(dLongEnd - dLongStart) * Math.Cos(dLatEnd),
                Math.Cos(dLatStart) * Math.Sin(dLatEnd) - Math.Sin(dLatStart) * Math.Cos(dLatEnd) * Math.Cos(dLongEnd - dLongStart));
        }
        /// <summary>
        /// Degrees to radians; 180 gives π.
        /// </summary>
        public double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
        public double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }
        /// <summary>
        /// Kinds of marker; getMarkerType can return every one of these except Tile.
        /// </summary>
        public enum MarkerTypes
        {
            Unknown,
            Routepoint,
            Photo,
            Location,
            Tile,
            Waypoint,
            Trackpoint
        }
        /// <summary>
        /// Classifies by the lowercased simple name of the runtime type, so the namespace is
        /// ignored and a subclass with its own name counts as Unknown. The item must not be null,
        /// because GetType is called on it.
        /// </summary>
        public MarkerTypes getMarkerType(object item)
        {
            Type type = item.GetType();

            if (type.Name.ToLower().Equals("waypointmarker"))
            {

                return MarkerTypes.Waypoint;
            }
            else if (type.Name.ToLower().Equals("locationmarker"))
            {
                return MarkerTypes.Location;
            }
            else if (type.Name.ToLower().Equals("photomarker"))
            {
                return MarkerTypes.Photo;
            }
            else if (type.Name.ToLower().Equals("routepointmarker"))
            {
                return MarkerTypes.Routepoint;
            }
            else if (type.Name.ToLower().Equals("trackpointmarker"))
            {
                return MarkerTypes.Trackpoint;
            }
            else
                return MarkerTypes.Unknown;
        }
        public string version()
        {
            Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            string version = String.Format("{0}.{1}.{2}", ver.Major, ver.Minor, ver.Build);
            return version;
        }
        /// <summary>
        /// Appends one line to Error.txt in a Mapper folder under the user's documents folder.
        /// File.AppendText creates the file if needed but not the folder. The writer is disposed on
        /// each call, so each line reaches disk at once, and any I/O error goes to the caller.
        /// </summary>
        public void writeLog(string mess)
        {
            string appDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Mapper\" + @"Error.txt";

           
            using (StreamWriter w = File.AppendText(appDataDir))
            {
                w.WriteLine(mess);
            }

        }

        /// <summary>
        /// Keeps ASCII letters and digits, dot, underscore and space and drops everything else,
        /// accented letters included; "a/b:c?.gpx" gives "abc.gpx".
        /// </summary>
        public string RemoveSpecialCharacters(string str)

        {

            StringBuilder sb = new StringBuilder();

            foreach (char c in str)

            {

                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_' || c == ' ')

                {

                    sb.Append(c);

                }

            }

            return sb.ToString();

        }
        /// <summary>
        /// Reverse-geocodes through the postcodes.io query, with coordinates written to five
        /// decimals, and deserializes the JSON reply into PostcodesIoPostcodesResponse. Download
        /// and deserialization errors are not caught here and reach the caller.
        /// </summary>
        public string getPostCode(double latitude, double longitude)
        {
            string s = "";
            string geocodeUrl = "https://api.postcodes.io/postcodes?lon=" + longitude.ToString("F5") + "&lat=" + latitude.ToString("F5");

            // web client call the URL  
            byte[] data;
            using (WebClient webclient = new WebClient())
            {
                data = webclient.DownloadData(geocodeUrl);
            }

            // deserialize the data stream from the POSTCODES.IO reponse  
            var deserialized = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(PostcodesIoPostcodesResponse));
            PostcodesIoPostcodesResponse r;
            using (MemoryStream stream = new MemoryStream(data))
            {
                r = (PostcodesIoPostcodesResponse)deserialized.ReadObject(stream);
            }

            // you could loop through multiple results in case multiple postcodes are returned
            if (r != null && r.results!=null && r.results.Length>0)
            {
                s=r.results[0].postcode;
            }
            return s;
        }
        /// <summary>
        /// Turns a grid reference into "easting|northing" in metres. The first letter picks a 500
        /// km square and the second a 100 km square within it, both by index in the five-wide
        /// letter table (column = index % 5, row = index / 5). The remaining digits split in half
        /// for easting and northing and are scaled up to metres.
        /// </summary>
        public static string gridRefToEastNorth(string gridRef)
        {
            string letters = "VWXYZQRSTULMNOPFGHJKABCDE";

            string formattedGridRef = gridRef.ToUpper().Replace(" ", "");
            // The integer division index / 5 happens before the multiply, so Math.Floor does not
            // change the value. Example "TQ 3000 8000": T is index 8, giving easting 500000 and
            // northing 0; Q is index 5, adding 0 east and 100000 north.
            double eastingOrder = (letters.IndexOf(formattedGridRef[0]) % 5) * 500000 - 1000000;  // 1m scale here
            double northingOrder = Math.Floor(letters.IndexOf(formattedGridRef[0]) / 5 * 500000.0 - 500000);
            double eastingEtc = (letters.IndexOf(formattedGridRef[1]) % 5) * 100000;
            double northingEtc = Math.Floor(letters.IndexOf(formattedGridRef[1]) / 5 * 100000.0);

            // Digits per axis is half the digits after the letters; with 4 each the multiplier is
            // 10, so 3000 and 8000 become 30000 and 80000, and the example yields "530000|180000".
            int digits = (formattedGridRef.Length - 2) / 2;
            int multiplier = (int)Math.Pow(10, (5 - digits));

            double easting = eastingOrder + eastingEtc + int.Parse(formattedGridRef.Substring(2, digits)) * multiplier;
            double northing = northingOrder + northingEtc + (int.Parse(formattedGridRef.Substring(digits + 2, digits)) * multiplier);
            // The '|'-joined text is split again by the grid-reference overloads below.
            return easting.ToString() + "|" + northing.ToString();
        }

        /// <summary>
        /// Runs the grid reference through gridRefToEastNorth and LatLonConversions and then into
        /// the coordinate lookup, so it returns that method's result and passes on its errors. The
        /// conversion runs once for latitude and again for longitude.
        /// </summary>
        public string getPostCode(string gridRef)
        {
            string eastNorth = gridRefToEastNorth(gridRef);
            string[] parts = eastNorth.Split('|');
            double easting = Double.Parse(parts[0]);
            double northing = Double.Parse(parts[1]);
            double latitude = LatLonConversions.ConvertOSToLatLon(easting, northing).Latitude;
            double longitude = LatLonConversions.ConvertOSToLatLon(easting, northing).Longitude;

            return getPostCode(latitude, longitude);


        }
        /// <summary>
        /// Same parsing as getPostCode(string), returning only the latitude; getLng below is its
        /// longitude twin.
        /// </summary>
        public double getLat(string gridRef)
        {
            string eastNorth = gridRefToEastNorth(gridRef);
            string[] parts = eastNorth.Split('|');
            double easting = Double.Parse(parts[0]);
            double northing = Double.Parse(parts[1]);
            double latitude = LatLonConversions.ConvertOSToLatLon(easting, northing).Latitude;
            return latitude;
        }
        public double getLng(string gridRef)
        {
            string eastNorth = gridRefToEastNorth(gridRef);
            string[] parts = eastNorth.Split('|');
            double easting = Double.Parse(parts[0]);
            double northing = Double.Parse(parts[1]);
            double longitude = LatLonConversions.ConvertOSToLatLon(easting, northing).Longitude;
            return longitude;
        }
        /// <summary>
        /// Queries the Google geocoding XML endpoint and scans every address_component of every
        /// result, reading long name, short name and type by child position 0, 1 and 2. It returns
        /// the first postal_code long name longer than four characters. Any exception, including a
        /// component with fewer than three children, ends in the empty string.
        /// </summary>
        public string getPostCodeO(double lat,double lng)
        {
            try
            {
                string url =
                    "https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + lat.ToString("F5") + "," + lng.ToString("F5") + "&sensor=true&key=YOUR_API_KEY";

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(url);



                XmlNodeList xmlnode = xmldoc.SelectNodes("/GeocodeResponse/result/address_component");



                foreach (XmlNode xmln in xmlnode)
                {
                    string _longname = xmln.ChildNodes.Item(0).InnerText;
                    string _shortname = xmln.ChildNodes.Item(1).InnerText;
                    string _type = xmln.ChildNodes.Item(2).InnerText;

                    if (_type == "postal_code")
                    {


                        int count = _longname.Length;
                        // Names of four characters or fewer are passed over and the scan goes on,
                        // so a later, longer postal_code can still be returned.
                        if (_longname.Length > 4)
                        {
                            return _longname;

                        }


                    }

                }
            }
            catch (Exception ex)
            {
            }
            return "";
        }
        /// <summary>
        /// Fetches the same Google XML as text; any download error is swallowed and leaves s empty,
        /// which falls through to the empty-string result.
        /// </summary>
        public string getPostCode2(double lat,double lng)
        {
            string s = "";
            try
            {
                using (var w = new WebClient())
                {
                    var url = "https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + lat.ToString("F5") + "," + lng.ToString("F5") + "&sensor=true&key=YOUR_API_KEY";

                    var stream = w.OpenRead(url);
                    using (var sr = new StreamReader(stream))
                    {
                        s = sr.ReadToEnd();
                    }


                }

            }
            catch (Exception ex)
            {
            }



            // Parse the XML pulled from Google
            if (s.StartsWith("<?xml"))
            {
                // Only text that starts with an XML declaration is parsed. The chosen result is
                // the first whose first type child is postal_code, and the postcode comes from the
                // first long_name of that result's first address_component.
                var xml = XDocument.Parse(s);

                var resultElement = xml.Descendants("result")
                            .Where(el => el.Element("type").Value == "postal_code")
                            .FirstOrDefault();

                if (resultElement != null)
                {
                    var postalCode = resultElement.Element("address_component").Elements("long_name").FirstOrDefault();
                    return postalCode.Value;

                }
                else
                {
                    return "";
                }

            }
            else
                return "";
        

        }
        
        
    }
    /// <summary>
    /// WebClient whose requests share one CookieContainer, so cookies set by one response are sent
    /// with later requests from the same instance.
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        public CookieAwareWebClient()
        {
            CookieContainer = new CookieContainer();
        }

        public CookieContainer CookieContainer { get; private set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            // The cast needs an HTTP or HTTPS address; other schemes produce another WebRequest
            // type and the cast throws.
            var request = (HttpWebRequest)base.GetWebRequest(address);
            request.CookieContainer = CookieContainer;
            return request;
        }
    }
    /// <summary>
    /// Extension overloads of ShowDialog that add a scrollIntoView flag.
    /// </summary>
    static class FolderBrowserDialogExtension
    {
        public static DialogResult ShowDialog(this FolderBrowserDialog dialog, bool scrollIntoView)
        {
            // FolderBrowserDialog has no instance ShowDialog taking (owner, bool), so this call
            // binds to the overload below with no owner.
            return dialog.ShowDialog(null, scrollIntoView);
        }

        public static DialogResult ShowDialog(this FolderBrowserDialog dialog, IWin32Window owner, bool scrollIntoView)
        {
            if (scrollIntoView)
            {
                // SendKeys.Send queues Tab, Tab, Right before the modal dialog starts; the dialog
                // handles them once it is active, moving focus twice and then pressing Right on
                // the focused control.
                SendKeys.Send("{TAB}{TAB}{RIGHT}");
            }
            // Instance methods take precedence over extension methods, so this calls
            // FolderBrowserDialog.ShowDialog(owner) and does not recurse.
            return dialog.ShowDialog(owner);
        }
    }
}
