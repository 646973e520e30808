namespace Mapper
{
    public class EastingNorthing
    {
        public double Easting { get; set; }
        public double Northing { get; set; }

        public EastingNorthing(double easting, double northing)
        {
            Easting = easting;
            Northing = northing;
        }
    }

    /// <summary>
    /// British National Grid helpers: grid square letters, grid references and the way back from
    /// easting/northing to WGS84 latitude/longitude.
    /// </summary>
    public static class LatLonConversions
    {
        // The letter grid of Common.gridRefToEastNorth: 500 km squares from (-1000 km, -500 km),
        // then 100 km squares within them, five to a row from the south west.
        const string letters = "VWXYZQRSTULMNOPFGHJKABCDE";

        /// <summary>
        /// OSGB36 easting/northing in metres to WGS84 latitude/longitude in degrees, by the
        /// Helmert transform (good to a few metres).
        /// </summary>
        public static GeoUK.Coordinates.LatitudeLongitude ConvertOSToLatLon(double easting, double northing)
        {
            GeoUK.Coordinates.LatitudeLongitude osgb36 = GeoUK.Convert.ToLatitudeLongitude(new GeoUK.Ellipsoids.Airy1830(), new GeoUK.Projections.BritishNationalGrid(), new GeoUK.Coordinates.EastingNorthing(easting, northing));
            GeoUK.Coordinates.Cartesian osgb36Cartesian = GeoUK.Convert.ToCartesian(new GeoUK.Ellipsoids.Airy1830(), osgb36);
            GeoUK.Coordinates.Cartesian wgs84Cartesian = GeoUK.Transform.Osgb36ToEtrs89(osgb36Cartesian);
            return GeoUK.Convert.ToLatitudeLongitude(new GeoUK.Ellipsoids.Wgs84(), wgs84Cartesian);
        }

        /// <summary>
        /// The two grid square letters, e.g. "SU" for 442000, 112000. Outside the National Grid
        /// (0 to 700 km east, 0 to 1300 km north) the result is "".
        /// </summary>
        public static string GetBngSquare(double easting, double northing)
        {
            if (easting < 0 || easting >= 700000 || northing < 0 || northing >= 1300000)
            {
                return "";
            }
            int e = (int)easting;
            int n = (int)northing;
            int first = (n + 500000) / 500000 * 5 + (e + 1000000) / 500000;
            int second = n % 500000 / 100000 * 5 + e % 500000 / 100000;
            return letters.Substring(first, 1) + letters.Substring(second, 1);
        }

        /// <summary>
        /// A ten figure grid reference to the metre, e.g. "SU 42000 12000", which
        /// Common.gridRefToEastNorth reads back.
        /// </summary>
        public static string MapReference(EastingNorthing eastingNorthing)
        {
            int e = (int)eastingNorthing.Easting % 100000;
            int n = (int)eastingNorthing.Northing % 100000;
            return GetBngSquare(eastingNorthing.Easting, eastingNorthing.Northing) + " " + e.ToString("00000") + " " + n.ToString("00000");
        }
    }
}
