/*
 * These tests start the main window from a prepared `TestHome` and check what it loads and draws.
 * They cover GPX routes, tracks and waypoints, MBTiles maps, cached tiles, elevations, grid
 * references and GPX writing. Drawing is checked by painting the map control into a bitmap while
 * messages are pumped. Expected pixels come from converting a latitude and longitude through the
 * Mercator projection at the map's zoom. Cache tiles, SRTM elevation zips and GPX files are
 * written to disk before `Start()`, so the window reads them as it opens.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using Mapper.Markers;
using Mapper.OverlayObjects;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Three route points with an ARGB colour of FF0000FF, which is opaque blue. The route is
        /// read back as `Color.Blue`.
        /// </summary>
        const string Route = "<rte><name>Walk</name><extensions><mmtcolor>#FF0000FF</mmtcolor></extensions>" +
            "<rtept lat=\"51.060\" lon=\"-1.340\"/><rtept lat=\"51.070\" lon=\"-1.320\"/><rtept lat=\"51.065\" lon=\"-1.290\"/></rte>";

        /// <summary>
        /// Shows the window and gives back what the map control paints, once the check holds.
        /// </summary>
        static Bitmap Paint(Form1 mapper, Func<Bitmap, bool> done)
        {
            // The form must be shown before the map control paints anything useful.
            mapper.Show();
            Bitmap shot = null;
            // Each pass repaints into a new bitmap and stops once `done` holds. If the check never
            // holds, the last bitmap is still returned, so the caller's assertion reports the
            // failure.
            TestHome.Pump(() =>
            {
                shot = new Bitmap(mapper._gMap.Width, mapper._gMap.Height);
                mapper._gMap.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
                return done(shot);
            });
            return shot;
        }

        static Point Local(Form1 mapper, PointLatLng point)
        {
            // The zoom is truncated to an integer, so the pixel is right only at a whole zoom.
            int zoom = (int)mapper._gMap.Zoom;
            GPoint centre = MercatorProjection.Instance.FromLatLngToPixel(mapper._gMap.Position, zoom);
            GPoint pixel = MercatorProjection.Instance.FromLatLngToPixel(point, zoom);
            // Offsets the point's world pixel from the map centre's pixel and adds half the
            // control size. For example, a point 40 pixels east of the centre in a 600-pixel-wide
            // control lands at x = 340.
            return new Point((int)(pixel.X - centre.X) + mapper._gMap.Width / 2, (int)(pixel.Y - centre.Y) + mapper._gMap.Height / 2);
        }

        static bool Near(Bitmap shot, Point point, Func<Color, bool> colour)
        {
            // Checks the 5x5 pixel square around the point, which allows for rounding in the line
            // drawing. The point must lie at least 2 pixels inside the bitmap, or `GetPixel`
            // throws.
            for (int x = point.X - 2; x <= point.X + 2; x++)
                for (int y = point.Y - 2; y <= point.Y + 2; y++)
                    if (colour(shot.GetPixel(x, y))) return true;
            return false;
        }

        [Fact]
        public void WindowOpensWithRoutesTracksAndWaypointsOfItsFolders()
        {
            using (TestHome home = new TestHome())
            {
                home.Gpx(home.RoutesDir, "Walk", Route);
                home.Gpx(home.TracksDir, "Ride", "<trk><name>Ride</name><extensions><mmtcolor>#FFFF0000</mmtcolor></extensions><trkseg>" +
                    "<trkpt lat=\"51.050\" lon=\"-1.350\"/><trkpt lat=\"51.045\" lon=\"-1.320\"/></trkseg></trk>");
                home.Gpx(home.WaypointsDir, "Pair", "<wpt lat=\"51.075\" lon=\"-1.300\"><name>Shown</name><sym>exclamation</sym></wpt>" +
                    "<wpt lat=\"51.055\" lon=\"-1.300\"><name>Hidden</name><extensions><mmtvisible>false</mmtvisible></extensions></wpt>");
                Form1 mapper = home.Start();

                MapperRoute route = (MapperRoute)mapper.routeFunctions.routes.Routes.Single();
                // Each route point becomes a `RoutepointMarker` whose parent is the route's name.
                Assert.Equal(3, mapper.markerFunctions.markers.Markers.OfType<RoutepointMarker>().Count(m => m.Parent == "Walk"));
                MapperTrack track = (MapperTrack)mapper.trackFunctions.tracks.Routes.Single();
                // Sorting by name makes the order fixed: "Hidden" first, then "Shown".
                WaypointMarker[] waypoints = mapper.waypointFunctions.waypoints.Markers.Cast<WaypointMarker>().OrderBy(w => w.Name).ToArray();
                Assert.Equal(new[] { "Hidden", "Shown" }, waypoints.Select(w => w.Name));
                // A waypoint with `mmtvisible` false is loaded but not visible.
                Assert.False(waypoints[0].IsVisible);
                Assert.True(waypoints[1].IsVisible);

                // Halfway along a segment, the route is drawn blue and the track red.
                Point routePoint = Local(mapper, new PointLatLng(51.0675, -1.305));
                Point trackPoint = Local(mapper, new PointLatLng(51.0475, -1.335));
                Func<Color, bool> blue = c => c.B > 200 && c.R < 100, red = c => c.R > 200 && c.B < 100;
                // Paints until the route shows, then both colours are checked on that same bitmap.
                Bitmap shot = Paint(mapper, b => Near(b, routePoint, blue));
                Assert.True(Near(shot, routePoint, blue));
                Assert.True(Near(shot, trackPoint, red));
            }
        }

        [Fact]
        public void MBTilesMapShowsItsTilesCentredOnItsCentre()
        {
            using (TestHome home = new TestHome())
            {
                string file = home.MBTiles("('minzoom', '10'), ('maxzoom', '10'), ('format', 'png'), ('center', '-1.4,50.9,10')");
                Settings.Default.CurrentProvider = "MBTilesMapProvider";
                Settings.Default.CurrentMap = file;
                Form1 mapper = home.Start();

                // The metadata centre gives longitude -1.4 and latitude 50.9 in that order, and
                // the map starts there.
                Assert.Equal(50.9, mapper._gMap.Position.Lat, 6);
                Assert.Equal(-1.4, mapper._gMap.Position.Lng, 6);
                Point centre = new Point(mapper._gMap.Width / 2, mapper._gMap.Height / 2);
                Bitmap shot = Paint(mapper, b => b.GetPixel(centre.X, centre.Y).ToArgb() == Color.Lime.ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), shot.GetPixel(centre.X, centre.Y).ToArgb());
            }
        }

        [Fact]
        public void CachedOpenStreetMapTilesShowWithNoNetwork()
        {
            using (TestHome home = new TestHome())
            {
                Form1 mapper = home.Start();
                Assert.Same(OpenStreetMapProvider.Instance, mapper._gMap.MapProvider);
                // The map-centre pixel at the current zoom, divided by the 256-pixel tile size,
                // gives the tile that covers the centre.
                GPoint pixel = MercatorProjection.Instance.FromLatLngToPixel(mapper._gMap.Position, (int)mapper._gMap.Zoom);
                string cache = Path.Combine(mapper._gMap.Manager.PrimaryCache.CacheLocation, "TileDBv5", "en", "Data.gmdb");
                using (SQLiteConnection db = new SQLiteConnection("Data Source=" + cache))
                {
                    db.Open();
                    SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO Tiles (Type, X, Y, Zoom, Tile, CacheTime) VALUES (@type, @x, @y, @zoom, @tile, @time)", db);
                    command.Parameters.AddWithValue("@type", OpenStreetMapProvider.Instance.DbId);
                    command.Parameters.AddWithValue("@x", pixel.X / 256);
                    command.Parameters.AddWithValue("@y", pixel.Y / 256);
                    command.Parameters.AddWithValue("@zoom", (int)mapper._gMap.Zoom);
                    command.Parameters.AddWithValue("@tile", TestHome.Tile(Color.Orange));
                    // A current cache time keeps the tile fresh. The orange tile must be painted
                    // from the cache alone.
                    command.Parameters.AddWithValue("@time", DateTime.Now);
                    command.ExecuteNonQuery();
                }

                Point centre = new Point(mapper._gMap.Width / 2, mapper._gMap.Height / 2);
                Bitmap shot = Paint(mapper, b => b.GetPixel(centre.X, centre.Y).ToArgb() == Color.Orange.ToArgb());
                Assert.Equal(Color.Orange.ToArgb(), shot.GetPixel(centre.X, centre.Y).ToArgb());
            }
        }

        [Fact]
        public void RoutePointsCarryGridReferenceAndElevation()
        {
            using (TestHome home = new TestHome())
            {
                // 3-arc-second SRTM tiles where every cell has one height (a zip with no tile in it
                // too), beside one point of a tile with no file.
                Action<string, string, byte> tile = (id, entry, height) =>
                {
                    // Elevation zips go under `Personal/Mapper/Maps/Elevations`, in a folder named
                    // by the first three characters of the tile id, such as "N51".
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Mapper", "Maps", "Elevations", id.Substring(0, 3));
                    Directory.CreateDirectory(folder);
                    string zip = Path.Combine(folder, id + ".SRTMGL1.hgt.zip");
                    // The old zip is removed first, because `ZipArchiveMode.Create` needs a new
                    // file.
                    File.Delete(zip);
                    using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                    using (Stream hgt = archive.CreateEntry(entry).Open())
                    {
                        // 1201 x 1201 cells of two bytes each. SRTM heights are big-endian, so
                        // writing the second byte of each pair sets every cell to `height`, which
                        // is at most 255 here.
                        byte[] cells = new byte[1201 * 1201 * 2];
                        for (int i = 0; i < cells.Length; i += 2) cells[i + 1] = height;
                        hgt.Write(cells, 0, cells.Length);
                    }
                };
                tile("N51W002", "n51w002.hgt", 123);
                // The entry name may be upper case or lower case. Both forms must be read.
                tile("N51E000", "N51E000.hgt", 77);
                // This zip holds no height entry, so points in N52W002 get no elevation.
                tile("N52W002", "readme.txt", 50);
                // The four points fall in N51W002 (123), in N40E010 with no zip (no data), in
                // N51E000 (77) and in N52W002 with only a readme (no data).
                home.Gpx(home.RoutesDir, "Walk", "<rte><name>Walk</name><rtept lat=\"51.06\" lon=\"-1.34\"/><rtept lat=\"40.5\" lon=\"10.5\"/>" +
                    "<rtept lat=\"51.5\" lon=\"0\"/><rtept lat=\"52.5\" lon=\"-1.5\"/></rte>");
                Form1 mapper = home.Start();

                RoutepointMarker[] points = mapper.markerFunctions.markers.Markers.OfType<RoutepointMarker>().OrderBy(m => m.OrderInRoute).ToArray();
                // The first point lies in the SU grid square, and the space follows the two
                // letters.
                Assert.StartsWith("SU ", points[0].GridRef);
                Assert.Equal(new[] { 123, mapper.elevations.noData, 77, mapper.elevations.noData }, points.Select(p => p.Elevation));
            }
        }

        [Fact]
        public void WrittenGpxFileReadsBackTheSame()
        {
            using (TestHome home = new TestHome())
            {
                // Adds a width, a locked flag and a hidden flag to the blue route, so every
                // extension is read back.
                string path = home.Gpx(home.RoutesDir, "Walk", Route.Replace("</extensions>", "<mmtwidth>7</mmtwidth><mmtlocked>true</mmtlocked><mmtvisible>false</mmtvisible></extensions>"));
                // A track of two segments beside hidden waypoints, one with extra info.
                string ride = home.Gpx(home.TracksDir, "Ride", "<wpt lat=\"51.055\" lon=\"-1.3\"><name>Cafe</name><extensions><mmtshowlabel>true</mmtshowlabel>" +
                    "<mmtvisible>false</mmtvisible><mmtextrainfo>Fish &amp; Chips</mmtextrainfo></extensions></wpt><wpt lat=\"51.058\" lon=\"-1.31\"><name>Pub</name>" +
                    "<extensions><mmtshowlabel>true</mmtshowlabel><mmtvisible>false</mmtvisible></extensions></wpt><trk><name>Ride</name><trkseg><trkpt lat=\"51.05\" lon=\"-1.35\">" +
                    "<ele>12.5</ele><time>2023-05-01T10:00:00Z</time></trkpt></trkseg><trkseg><trkpt lat=\"51.04\" lon=\"-1.3\"><ele>14.5</ele></trkpt></trkseg></trk>");
                Form1 mapper = home.Start();
                // The file is deleted, so whatever is read back below comes from the window's own
                // write.
                File.Delete(path);
                // Saved where the decimal separator is a comma.
                CultureInfo culture = CultureInfo.CurrentCulture;
                // German uses a comma as the decimal separator. The written coordinates and
                // heights must still read back as the same numbers.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    mapper.gpxFunctions.writeGpxFile(path);
                    mapper.gpxFunctions.writeGpxFile(ride);
                }
                finally
                {
                    // Restored in `finally`, so a failed write does not leave later tests in
                    // German culture.
                    CultureInfo.CurrentCulture = culture;
                }

                var rte = mapper.gpxFunctions.ReadGpxFile(path).rtes.Single();
                Assert.Equal("Walk", rte.name);
                Assert.Equal(new[] { 51.060, 51.070, 51.065 }, rte.rtepts.Select(p => p.lat));
                Assert.Equal(new[] { -1.340, -1.320, -1.290 }, rte.rtepts.Select(p => p.lon));
                Assert.Equal(Color.Blue.ToArgb(), rte.routeColor.ToArgb());
                Assert.Equal(7, rte.routeWidth);
                Assert.True(rte.isLocked);
                Assert.False(rte.isVisible);

                var gpx = mapper.gpxFunctions.ReadGpxFile(ride);
                // The two segments' points come back together in one `trkseg` point list.
                Assert.Equal(new[] { 51.05, 51.04 }, gpx.trks.Single().trkseg.trkpts.Select(p => p.lat));
                Assert.Equal(new[] { 12.5, 14.5 }, gpx.trks.Single().trkseg.trkpts.Select(p => p.ele));
                // The time string must come back exactly as it was written.
                Assert.Equal("2023-05-01T10:00:00Z", gpx.trks.Single().trkseg.trkpts[0].dateTimeString);
                // The escaped "&amp;" reads back as "&". A waypoint with no extra info gives an
                // empty string.
                Assert.Equal(new[] { "Cafe:Fish & Chips", "Pub:" }, gpx.wpts.Select(w => w.name + ":" + w.extraInfo));
                Assert.All(gpx.wpts, w => Assert.False(w.isVisible));
                Assert.All(gpx.wpts, w => Assert.True(w.showLabel));
            }
        }

        [Fact]
        public void MBTilesWithoutZoomsOrCentreTakeThemFromTilesAndBounds()
        {
            using (TestHome home = new TestHome())
            {
                // The metadata has no zooms and no centre. The zooms come from the tiles, and the
                // centre from the middle of the bounds: ((-2 + -1) / 2, (50 + 52) / 2) = (-1.5,
                // 51).
                MBTilesMapProvider.Instance.setMap(home.MBTiles("('format', 'pbf'), ('bounds', '-2,50,-1,52')"));
                Assert.Equal(10, MBTilesMapProvider.Instance.MinZoom);
                Assert.Equal(10, MBTilesMapProvider.Instance.MaxZoom);
                Assert.Equal(new PointLatLng(51, -1.5), MBTilesMapProvider.Instance.Center());
                // The "pbf" format marks the map as vector.
                Assert.True(MBTilesMapProvider.Instance.IsVector());
                // Latitude 53 lies north of the bounds' top at 52.
                Assert.False(MBTilesMapProvider.Instance.withinMap(new PointLatLng(53, -1.5)));
                // Before any map is loaded, tiles are asked for at the default zooms.
                Assert.Null(((MBTilesMapProvider)Activator.CreateInstance(typeof(MBTilesMapProvider), true)).GetTileImage(new GPoint(0, 0), 10));
            }
        }

        [Fact]
        public void GridReferencesReadBackToTheirPointAndStopAtTheGridsEdge()
        {
            using (TestHome home = new TestHome())
            {
                Form1 mapper = home.Start();
                Mapper.Common.Common common = new Mapper.Common.Common(mapper._gMap);
                // Points in southern England, Shetland and the south-west edge must survive the
                // round trip to a grid reference to four decimal places.
                foreach (PointLatLng point in new[] { new PointLatLng(51.06, -1.34), new PointLatLng(60.15, -1.15), new PointLatLng(50.1, -5.5) })
                {
                    string gridRef = mapper.gpxFunctions.getGridRef(point);
                    Assert.Equal(point.Lat, common.getLat(gridRef), 4);
                    Assert.Equal(point.Lng, common.getLng(gridRef), 4);
                }
                Assert.StartsWith("HU", mapper.gpxFunctions.getGridRef(new PointLatLng(60.15, -1.15)));
                // A point outside the grid, here in Italy, gets an empty reference.
                Assert.Equal("", mapper.gpxFunctions.getGridRef(new PointLatLng(40.5, 10.5)));
            }
        }
    }
}
