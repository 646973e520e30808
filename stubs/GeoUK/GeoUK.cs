// Stand-in for the GeoUK library, written from this program's calls (GpxFunctions.getGridRef and
// LatLonConversions). WGS84/ETRS89 to OSGB36 by the Ordnance Survey's published Helmert transform,
// and the British National Grid Transverse Mercator projection, following the formulae of the
// Ordnance Survey's "A guide to coordinate systems in Great Britain".
using System;

namespace GeoUK.Coordinates
{
    public class Cartesian
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Cartesian(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// Latitude and longitude in degrees, height in metres above the ellipsoid.
    /// </summary>
    public class LatitudeLongitude
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double EllipsoidalHeight { get; set; }

        public LatitudeLongitude(double latitude, double longitude, double ellipsoidalHeight = 0)
        {
            Latitude = latitude;
            Longitude = longitude;
            EllipsoidalHeight = ellipsoidalHeight;
        }
    }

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
}

namespace GeoUK.Ellipsoids
{
    public class Ellipsoid
    {
        public double SemiMajorAxis { get; }
        public double SemiMinorAxis { get; }
        public double EccentricitySquared { get; }

        public Ellipsoid(double semiMajorAxis, double semiMinorAxis)
        {
            SemiMajorAxis = semiMajorAxis;
            SemiMinorAxis = semiMinorAxis;
            EccentricitySquared = (semiMajorAxis * semiMajorAxis - semiMinorAxis * semiMinorAxis) / (semiMajorAxis * semiMajorAxis);
        }
    }

    public class Wgs84 : Ellipsoid
    {
        public Wgs84() : base(6378137.000, 6356752.314245)
        {
        }
    }

    public class Airy1830 : Ellipsoid
    {
        public Airy1830() : base(6377563.396, 6356256.909)
        {
        }
    }
}

namespace GeoUK.Projections
{
    /// <summary>
    /// A Transverse Mercator projection; the true origin's latitude and longitude are in degrees.
    /// </summary>
    public class Projection
    {
        public double ScaleFactor { get; }
        public double TrueOriginLatitude { get; }
        public double TrueOriginLongitude { get; }
        public double TrueOriginEasting { get; }
        public double TrueOriginNorthing { get; }

        public Projection(double scaleFactor, double trueOriginEasting, double trueOriginNorthing, double trueOriginLatitude, double trueOriginLongitude)
        {
            ScaleFactor = scaleFactor;
            TrueOriginEasting = trueOriginEasting;
            TrueOriginNorthing = trueOriginNorthing;
            TrueOriginLatitude = trueOriginLatitude;
            TrueOriginLongitude = trueOriginLongitude;
        }
    }

    public class BritishNationalGrid : Projection
    {
        public BritishNationalGrid() : base(0.9996012717, 400000, -100000, 49, -2)
        {
        }
    }
}

namespace GeoUK
{
    using GeoUK.Coordinates;
    using GeoUK.Ellipsoids;
    using GeoUK.Projections;

    public static class Convert
    {
        const double Deg = Math.PI / 180;

        public static Cartesian ToCartesian(Ellipsoid ellipsoid, LatitudeLongitude coordinates)
        {
            double phi = coordinates.Latitude * Deg;
            double lambda = coordinates.Longitude * Deg;
            double h = coordinates.EllipsoidalHeight;
            double e2 = ellipsoid.EccentricitySquared;
            double nu = ellipsoid.SemiMajorAxis / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
            return new Cartesian((nu + h) * Math.Cos(phi) * Math.Cos(lambda),
                (nu + h) * Math.Cos(phi) * Math.Sin(lambda),
                ((1 - e2) * nu + h) * Math.Sin(phi));
        }

        /// <summary>
        /// Cartesian to latitude, longitude and height on the ellipsoid, iterating the latitude.
        /// </summary>
        public static LatitudeLongitude ToLatitudeLongitude(Ellipsoid ellipsoid, Cartesian coordinates)
        {
            double e2 = ellipsoid.EccentricitySquared;
            double p = Math.Sqrt(coordinates.X * coordinates.X + coordinates.Y * coordinates.Y);
            double phi = Math.Atan2(coordinates.Z, p * (1 - e2));
            double nu = ellipsoid.SemiMajorAxis;
            for (int i = 0; i < 10; i++)
            {
                nu = ellipsoid.SemiMajorAxis / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
                phi = Math.Atan2(coordinates.Z + e2 * nu * Math.Sin(phi), p);
            }
            double h = p / Math.Cos(phi) - nu;
            return new LatitudeLongitude(phi / Deg, Math.Atan2(coordinates.Y, coordinates.X) / Deg, h);
        }

        public static EastingNorthing ToEastingNorthing(Ellipsoid ellipsoid, Projection projection, Cartesian coordinates)
        {
            LatitudeLongitude latLon = ToLatitudeLongitude(ellipsoid, coordinates);
            double phi = latLon.Latitude * Deg;
            double a = ellipsoid.SemiMajorAxis;
            double e2 = ellipsoid.EccentricitySquared;
            double f0 = projection.ScaleFactor;
            double sin = Math.Sin(phi);
            double cos = Math.Cos(phi);
            double tan2 = Math.Tan(phi) * Math.Tan(phi);
            double nu = a * f0 / Math.Sqrt(1 - e2 * sin * sin);
            double rho = a * f0 * (1 - e2) / Math.Pow(1 - e2 * sin * sin, 1.5);
            double eta2 = nu / rho - 1;
            double m = Meridional(ellipsoid, projection, phi);

            double i = m + projection.TrueOriginNorthing;
            double ii = nu / 2 * sin * cos;
            double iii = nu / 24 * sin * Math.Pow(cos, 3) * (5 - tan2 + 9 * eta2);
            double iiiA = nu / 720 * sin * Math.Pow(cos, 5) * (61 - 58 * tan2 + tan2 * tan2);
            double iv = nu * cos;
            double v = nu / 6 * Math.Pow(cos, 3) * (nu / rho - tan2);
            double vi = nu / 120 * Math.Pow(cos, 5) * (5 - 18 * tan2 + tan2 * tan2 + 14 * eta2 - 58 * tan2 * eta2);
            double dl = (latLon.Longitude - projection.TrueOriginLongitude) * Deg;

            double northing = i + ii * dl * dl + iii * Math.Pow(dl, 4) + iiiA * Math.Pow(dl, 6);
            double easting = projection.TrueOriginEasting + iv * dl + v * Math.Pow(dl, 3) + vi * Math.Pow(dl, 5);
            return new EastingNorthing(easting, northing);
        }

        /// <summary>
        /// Easting and northing back to latitude and longitude on the projection's ellipsoid (height 0).
        /// </summary>
        public static LatitudeLongitude ToLatitudeLongitude(Ellipsoid ellipsoid, Projection projection, EastingNorthing coordinates)
        {
            double a = ellipsoid.SemiMajorAxis;
            double e2 = ellipsoid.EccentricitySquared;
            double f0 = projection.ScaleFactor;
            double phi0 = projection.TrueOriginLatitude * Deg;
            double n = coordinates.Northing - projection.TrueOriginNorthing;

            double phi = n / (a * f0) + phi0;
            double m = Meridional(ellipsoid, projection, phi);
            while (Math.Abs(n - m) >= 0.00001)
            {
                phi = (n - m) / (a * f0) + phi;
                m = Meridional(ellipsoid, projection, phi);
            }

            double sin = Math.Sin(phi);
            double sec = 1 / Math.Cos(phi);
            double tan = Math.Tan(phi);
            double tan2 = tan * tan;
            double nu = a * f0 / Math.Sqrt(1 - e2 * sin * sin);
            double rho = a * f0 * (1 - e2) / Math.Pow(1 - e2 * sin * sin, 1.5);
            double eta2 = nu / rho - 1;

            double vii = tan / (2 * rho * nu);
            double viii = tan / (24 * rho * Math.Pow(nu, 3)) * (5 + 3 * tan2 + eta2 - 9 * tan2 * eta2);
            double ix = tan / (720 * rho * Math.Pow(nu, 5)) * (61 + 90 * tan2 + 45 * tan2 * tan2);
            double x = sec / nu;
            double xi = sec / (6 * Math.Pow(nu, 3)) * (nu / rho + 2 * tan2);
            double xii = sec / (120 * Math.Pow(nu, 5)) * (5 + 28 * tan2 + 24 * tan2 * tan2);
            double xiiA = sec / (5040 * Math.Pow(nu, 7)) * (61 + 662 * tan2 + 1320 * tan2 * tan2 + 720 * Math.Pow(tan2, 3));
            double de = coordinates.Easting - projection.TrueOriginEasting;

            double latitude = phi - vii * de * de + viii * Math.Pow(de, 4) - ix * Math.Pow(de, 6);
            double longitude = projection.TrueOriginLongitude * Deg + x * de - xi * Math.Pow(de, 3) + xii * Math.Pow(de, 5) - xiiA * Math.Pow(de, 7);
            return new LatitudeLongitude(latitude / Deg, longitude / Deg);
        }

        // The meridional arc M from the true origin's latitude to phi, scaled by F0.
        static double Meridional(Ellipsoid ellipsoid, Projection projection, double phi)
        {
            double a = ellipsoid.SemiMajorAxis;
            double b = ellipsoid.SemiMinorAxis;
            double n = (a - b) / (a + b);
            double phi0 = projection.TrueOriginLatitude * Deg;
            double dp = phi - phi0;
            double sp = phi + phi0;
            return b * projection.ScaleFactor * ((1 + n + 5.0 / 4 * n * n + 5.0 / 4 * n * n * n) * dp
                - (3 * n + 3 * n * n + 21.0 / 8 * n * n * n) * Math.Sin(dp) * Math.Cos(sp)
                + (15.0 / 8 * n * n + 15.0 / 8 * n * n * n) * Math.Sin(2 * dp) * Math.Cos(2 * sp)
                - 35.0 / 24 * n * n * n * Math.Sin(3 * dp) * Math.Cos(3 * sp));
        }
    }

    /// <summary>
    /// The seven-parameter Helmert transform between ETRS89 (taken as WGS84) and OSGB36, good to a
    /// few metres.
    /// </summary>
    public static class Transform
    {
        public static Cartesian Etrs89ToOsgb36(Cartesian coordinates)
        {
            return Helmert(coordinates, 1);
        }

        public static Cartesian Osgb36ToEtrs89(Cartesian coordinates)
        {
            return Helmert(coordinates, -1);
        }

        // The Ordnance Survey's parameters: translations in metres, scale in ppm, rotations in
        // arc seconds. The reverse direction uses the same parameters with their signs changed.
        static Cartesian Helmert(Cartesian c, double sign)
        {
            double arcSecond = Math.PI / (180 * 3600);
            double tx = sign * -446.448;
            double ty = sign * 125.157;
            double tz = sign * -542.060;
            double s = 1 + sign * 20.4894e-6;
            double rx = sign * -0.1502 * arcSecond;
            double ry = sign * -0.2470 * arcSecond;
            double rz = sign * -0.8421 * arcSecond;
            return new Cartesian(tx + s * c.X - rz * c.Y + ry * c.Z,
                ty + rz * c.X + s * c.Y - rx * c.Z,
                tz - ry * c.X + rx * c.Y + s * c.Z);
        }
    }
}
