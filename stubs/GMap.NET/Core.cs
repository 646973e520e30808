// Stand-in for the core of the GMap.NET library, written from this program's calls: coordinates,
// the Web Mercator projection, tile images and the tile caches (in memory, and in an SQLite file).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using GMap.NET.CacheProviders;
using GMap.NET.Internals;

namespace GMap.NET
{
    /// <summary>
    /// A point in degrees.
    /// </summary>
    [Serializable]
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; }
        public double Lng { get; }
    }

    /// <summary>
    /// A rectangle given by its top-left (north-west) corner, its width in degrees of longitude
    /// and its height in degrees of latitude.
    /// </summary>
    public struct RectLatLng
    {
        private readonly double top, left, width, height;

        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            top = lat;
            left = lng;
            width = widthLng;
            height = heightLat;
        }

        public static RectLatLng FromLTRB(double leftLng, double topLat, double rightLng, double bottomLat)
        {
            return new RectLatLng(topLat, leftLng, rightLng - leftLng, topLat - bottomLat);
        }

        public bool Contains(PointLatLng point)
        {
            return point.Lng >= left && point.Lng <= left + width && point.Lat <= top && point.Lat >= top - height;
        }
    }

    /// <summary>
    /// A point in pixels or in tiles.
    /// </summary>
    public struct GPoint
    {
        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; }
        public long Y { get; }
    }

    /// <summary>
    /// One tile: its bytes as served, and the image decoded from them.
    /// </summary>
    public class PureImage
    {
        internal PureImage(byte[] data, Image img)
        {
            Data = data;
            Img = img;
        }

        internal byte[] Data { get; }
        internal Image Img { get; }
    }

    public abstract class PureProjection
    {
        internal const int TileSize = 256;

        public abstract GPoint FromLatLngToPixel(PointLatLng point, int zoom);

        public abstract PointLatLng FromPixelToLatLng(GPoint pixel, int zoom);

        /// <summary>
        /// Great-circle distance in kilometres (haversine, on the WGS-84 equatorial radius).
        /// </summary>
        public double GetDistance(PointLatLng p1, PointLatLng p2)
        {
            double lat1 = p1.Lat * Math.PI / 180, lat2 = p2.Lat * Math.PI / 180;
            double dLat = lat2 - lat1, dLng = (p2.Lng - p1.Lng) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6378.137 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }

    /// <summary>
    /// The tile manager that the control uses: the tile cache file and the tiles in memory.
    /// </summary>
    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        public SQLitePureImageCache PrimaryCache { get; } = new SQLitePureImageCache();

        public MemoryCache MemoryCache { get; } = new MemoryCache();

        /// <summary>
        /// Compacts the tile cache file.
        /// </summary>
        public void OptimizeMapDb(string file)
        {
            // The program builds the path with backslashes; SQLite opens the file itself.
            using (SQLiteConnection connection = SQLitePureImageCache.Connect(file.Replace('\\', Path.DirectorySeparatorChar)))
            using (SQLiteCommand command = new SQLiteCommand("VACUUM", connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}

namespace GMap.NET.Projections
{
    /// <summary>
    /// Web Mercator on 256-pixel tiles: at zoom z the world is 256 * 2^z pixels square.
    /// </summary>
    public class MercatorProjection : PureProjection
    {
        public static readonly MercatorProjection Instance = new MercatorProjection();

        const double MaxLatitude = 85.05112878;

        public override GPoint FromLatLngToPixel(PointLatLng point, int zoom)
        {
            double lat = Math.Min(Math.Max(point.Lat, -MaxLatitude), MaxLatitude) * Math.PI / 180;
            double lng = Math.Min(Math.Max(point.Lng, -180), 180);
            double size = (double)TileSize * (1L << zoom);
            double x = (lng + 180) / 360 * size;
            double y = (0.5 - Math.Log((1 + Math.Sin(lat)) / (1 - Math.Sin(lat))) / (4 * Math.PI)) * size;
            return new GPoint((long)Math.Round(x), (long)Math.Round(y));
        }

        public override PointLatLng FromPixelToLatLng(GPoint pixel, int zoom)
        {
            double size = (double)TileSize * (1L << zoom);
            double x = Math.Min(Math.Max(pixel.X, 0), size) / size - 0.5;
            double y = 0.5 - Math.Min(Math.Max(pixel.Y, 0), size) / size;
            double lat = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
            return new PointLatLng(lat, 360 * x);
        }
    }
}

namespace GMap.NET.Internals
{
    /// <summary>
    /// Tiles in memory, keyed by provider, zoom and tile. A key held with no image is a tile
    /// asked for and not (or not yet) found, so it is not asked for again until Clear.
    /// </summary>
    public class MemoryCache
    {
        private readonly Dictionary<string, PureImage> tiles = new Dictionary<string, PureImage>();

        public void Clear()
        {
            lock (tiles)
            {
                tiles.Clear();
            }
        }

        internal bool TryGet(string key, out PureImage image)
        {
            lock (tiles)
            {
                return tiles.TryGetValue(key, out image);
            }
        }

        internal void Put(string key, PureImage image)
        {
            lock (tiles)
            {
                // Keeps memory bounded: about 1000 decoded tiles at most.
                if (tiles.Count > 1000) tiles.Clear();
                tiles[key] = image;
            }
        }
    }
}

namespace GMap.NET.CacheProviders
{
    /// <summary>
    /// The tile cache file CacheLocation + TileDBv5/en/Data.gmdb: one table of tile bytes keyed by
    /// provider DbId, x, y and zoom, with the time each tile was stored.
    /// </summary>
    public class SQLitePureImageCache
    {
        /// <summary>
        /// Ends with a directory separator, as the program appends the rest of the path to it.
        /// </summary>
        public string CacheLocation { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GMap.NET") + Path.DirectorySeparatorChar;

        internal static SQLiteConnection Connect(string file)
        {
            SQLiteConnection connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Opens the cache file, creating it and its table when missing.
        /// </summary>
        internal SQLiteConnection Open()
        {
            string file = Path.Combine(CacheLocation, "TileDBv5", "en", "Data.gmdb");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            SQLiteConnection connection = Connect(file);
            using (SQLiteCommand command = new SQLiteCommand("CREATE TABLE IF NOT EXISTS Tiles (Type INTEGER NOT NULL, X INTEGER NOT NULL, "
                + "Y INTEGER NOT NULL, Zoom INTEGER NOT NULL, Tile BLOB NOT NULL, CacheTime DATETIME NOT NULL, "
                + "PRIMARY KEY (Type, X, Y, Zoom))", connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        internal void PutImageToCache(byte[] tile, int type, GPoint pos, int zoom)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO Tiles (Type, X, Y, Zoom, Tile, CacheTime) "
                + "VALUES (@type, @x, @y, @zoom, @tile, @time)", connection))
            {
                command.Parameters.AddWithValue("@type", type);
                command.Parameters.AddWithValue("@x", pos.X);
                command.Parameters.AddWithValue("@y", pos.Y);
                command.Parameters.AddWithValue("@zoom", zoom);
                command.Parameters.AddWithValue("@tile", tile);
                command.Parameters.AddWithValue("@time", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        internal byte[] GetImageFromCache(int type, GPoint pos, int zoom)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = new SQLiteCommand("SELECT Tile FROM Tiles WHERE Type = @type AND X = @x AND Y = @y AND Zoom = @zoom", connection))
            {
                command.Parameters.AddWithValue("@type", type);
                command.Parameters.AddWithValue("@x", pos.X);
                command.Parameters.AddWithValue("@y", pos.Y);
                command.Parameters.AddWithValue("@zoom", zoom);
                return command.ExecuteScalar() as byte[];
            }
        }

        /// <summary>
        /// Deletes the tiles stored before date, of one provider or (null) of all; returns how
        /// many were deleted.
        /// </summary>
        public int DeleteOlderThan(DateTime date, int? providerDbId)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = new SQLiteCommand("DELETE FROM Tiles WHERE CacheTime < @date"
                + (providerDbId.HasValue ? " AND Type = @type" : ""), connection))
            {
                command.Parameters.AddWithValue("@date", date);
                if (providerDbId.HasValue) command.Parameters.AddWithValue("@type", providerDbId.Value);
                return command.ExecuteNonQuery();
            }
        }
    }
}
