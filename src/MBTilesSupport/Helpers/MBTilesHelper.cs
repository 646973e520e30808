using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using LanneVio.MBTiles;

namespace MBTilesSupport.Helpers
{
    /// <summary>
    /// Reads an MBTiles file (SQLite, tables metadata and tiles) read-only: the metadata once when
    /// created, then one tile per GetTileStream call. Each call opens its own connection, as the
    /// map asks for tiles from several threads.
    /// </summary>
    public class MBTilesHelper
    {
        private readonly string connectionString;

        public int MinZoom { get; private set; }
        public int MaxZoom { get; private set; }
        // Null when the metadata has no bounds ("W,S,E,N" in degrees).
        public GeoExtent Bounds { get; private set; }
        // Null when the metadata has no center ("lon,lat,zoom"): X is the longitude, Y the latitude.
        public CoordinatePair Center { get; private set; }
        public string Format { get; private set; }

        public MBTilesHelper(string dbPath)
        {
            connectionString = new SQLiteConnectionStringBuilder { DataSource = dbPath, ReadOnly = true }.ConnectionString;
            Dictionary<string, string> metadata = new Dictionary<string, string>();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT name, value FROM metadata", connection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        metadata[reader.GetString(0)] = Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture);
                    }
                }

                string minZoom = getValue(metadata, "minzoom");
                string maxZoom = getValue(metadata, "maxzoom");
                if (minZoom == null || maxZoom == null)
                {
                    // Missing zoom levels come from the tiles themselves; an empty table leaves 0.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT MIN(zoom_level), MAX(zoom_level) FROM tiles", connection))
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            minZoom = minZoom ?? Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
                            maxZoom = maxZoom ?? Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture);
                        }
                    }
                }
                if (minZoom != null) MinZoom = int.Parse(minZoom, CultureInfo.InvariantCulture);
                if (maxZoom != null) MaxZoom = int.Parse(maxZoom, CultureInfo.InvariantCulture);
            }

            string bounds = getValue(metadata, "bounds");
            if (bounds != null)
            {
                string[] b = bounds.Split(',');
                Bounds = new GeoExtent { West = parse(b[0]), South = parse(b[1]), East = parse(b[2]), North = parse(b[3]) };
            }
            string center = getValue(metadata, "center");
            if (center != null)
            {
                string[] c = center.Split(',');
                Center = new CoordinatePair { X = parse(c[0]), Y = parse(c[1]) };
            }
            Format = getValue(metadata, "format");
        }

        /// <summary>
        /// The tile's bytes, or null when the file has no such tile. y is the TMS row (counted from
        /// the south), as the map provider sets InvertedAxisY.
        /// </summary>
        public byte[] GetTileStream(long x, long y, int zoom)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT tile_data FROM tiles WHERE zoom_level = @zoom AND tile_column = @x AND tile_row = @y", connection))
                {
                    command.Parameters.AddWithValue("@zoom", zoom);
                    command.Parameters.AddWithValue("@x", x);
                    command.Parameters.AddWithValue("@y", y);
                    return command.ExecuteScalar() as byte[];
                }
            }
        }

        // A metadata value, or null when it is missing or empty.
        private static string getValue(Dictionary<string, string> metadata, string name)
        {
            string value;
            if (metadata.TryGetValue(name, out value) && value.Trim().Length > 0) return value.Trim();
            return null;
        }

        private static double parse(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
