/*
 * Builds, caches and draws the map markers for GPX waypoints, and writes waypoint edits back to
 * their GPX files through mapper.gpxFunctions. Waypoints come from single GPX objects, from a
 * folder scan (drawAllWaypoints, then drawWaypointsFromFile), or from the user. Each path ends in
 * the main createAndDisplayWaypoint overload, which resolves colour and symbol and skips
 * duplicates before adding a WaypointMarker to the shared "waypoints" overlay. Marker images are
 * drawn once per symbol and colour and kept in a list that every later marker reuses. The hide,
 * label and lock edits change marker properties and then rewrite the affected files, and
 * getCountries fills in region names from a reverse-geocoding service.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using GMap.NET.ObjectModel;
using Mapper.Common;
using Mapper.Markers;
using Mapper.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using static Mapper.Markers.WaypointMarker;
using static Mapper.Common.Common;
using System.Threading;
using Newtonsoft.Json;

namespace Mapper.Gpx
{
    public class WaypointFunctions
    {
        /// <summary>
        /// One cache entry: the normal and selected images drawn for one symbol type in one colour.
        /// </summary>
        class WaypointBitmap
        {
            public int symbolType;
            public Color colour;
            public Bitmap bitmap;
            public Bitmap selectedBitmap;
        }
        /// <summary>
        /// Supplies the map control, the SYMBOL_TYPE_* constants, the progress bar and
        /// gpxFunctions, which reads and writes GPX files.
        /// </summary>
        private Form1 mapper;
        private Common.Common common;
        private GMapControl gmap;
        /// <summary>
        /// The single overlay that holds every waypoint marker; duplicate checks, lookups and
        /// removals all search its Markers.
        /// </summary>
        public GMapOverlay waypoints;
        /// <summary>
        /// Appended as the key parameter of the Google geocode URL built in getCountryO.
        /// </summary>
        private string Google_Places_API = "YOUR_GOOGLE_API_KEY";
        /// <summary>
        /// Appended as api_key to the reverse-geocoding URL built in getCountry.
        /// </summary>
        private string Geocode_API = "YOUR_GEOCODE_API_KEY";
        /// <summary>
        /// The exclamation images come from resources rather than being drawn, so one shared pair
        /// is kept apart from the colour cache.
        /// </summary>
        private Bitmap shriekBitmap;
        private Bitmap shriekSelectedBitmap;
        private string overlayName = "waypoints";
        /// <summary>
        /// Cache searched by getWaypointBitmap and getWaypointSelectedBitmap; it only grows, one
        /// entry per symbol/colour pair first seen.
        /// </summary>
        private List<WaypointBitmap> bitmaps = new List<WaypointBitmap>();

        //A series of pens and brushes that can be shared to produce the waypoint bitmaps
        private Pen blackPen = new Pen(Brushes.Black, 3);
        /// <summary>
        /// Yellow at alpha 120 of 255, so the inner fill of the square, diamond and circle symbols
        /// lets the map show through.
        /// </summary>
        private Brush yellowBrush = new SolidBrush(Color.FromArgb(120, Color.Yellow));

        /// <summary>
        /// mapper._gMap must already exist, because the overlay is looked up or created on it here.
        /// </summary>
        public WaypointFunctions(Form1 form1)
        {
            mapper = form1;
            gmap = mapper._gMap;
            common = new Common.Common(gmap);
            // Reuses an overlay with Id "waypoints" if one is already on the map, so several
            // instances share one set of markers.
            waypoints = findWaypointsOverlay();
        }

        /// <summary>
        /// Returns the first overlay whose Id is "waypoints", otherwise creates one, adds it to the
        /// map and returns it, so repeated calls never add a second overlay.
        /// </summary>
        public GMapOverlay findWaypointsOverlay()
        {
            foreach (GMapOverlay overlay in gmap.Overlays)
            {
                if (overlay.Id.Equals(overlayName))
                    return overlay;
            }

            var newOverlay = new GMapOverlay(overlayName);
            gmap.Overlays.Add(newOverlay);
            return newOverlay;
        }

        //A new waypoint read in from a GPX file (created on a different device)
        public WaypointMarker createAndDisplayWaypoint(XmlSerializeGpx.Gpx gpxWaypoint)
        {
            // Only the first waypoint is used, so an empty wpts throws when indexed.
            PointLatLng point = new PointLatLng(gpxWaypoint.wpts[0].lat, gpxWaypoint.wpts[0].lon);
            
            // The file-level name is passed as both name and desc, so the "|" short-name split
            // runs on the name. The first waypoint's desc becomes extraDesc and its extraInfo
            // becomes country.
            return createAndDisplayWaypoint(point, gpxWaypoint.name, gpxWaypoint.filePath, gpxWaypoint.name, gpxWaypoint.isVisible, gpxWaypoint.isLocked,
                                            gpxWaypoint.showLabel, gpxWaypoint.defaultColor, gpxWaypoint.symbol, 
                                            gpxWaypoint.wpts[0].desc, false, false, gpxWaypoint.wpts[0].extraInfo);
        }

        //A new waypoint either from a gpx file, or created interatively on the map
        public WaypointMarker createAndDisplayWaypoint(XmlSerializeGpx.Wpt gpxWaypoint, string filePath, bool showLabel, bool isReadOnly)
        {
            // Like the overload above, the waypoint name is also passed as desc. isInPackage is
            // always false here, and readonly is left to the caller.
            PointLatLng point = new PointLatLng(gpxWaypoint.lat, gpxWaypoint.lon);

            return createAndDisplayWaypoint(point, gpxWaypoint.name, filePath, gpxWaypoint.name, gpxWaypoint.isVisible, gpxWaypoint.isLocked,
                                            showLabel, gpxWaypoint.waypointColor, gpxWaypoint.sym, gpxWaypoint.desc, false, isReadOnly, gpxWaypoint.extraInfo);
        }
        

        /// <summary>
        /// Main creation path: derives a short name and colour, maps the symbol text to a type,
        /// then returns the existing marker if one matches, or builds, configures and adds a new
        /// one.
        /// </summary>
        public WaypointMarker createAndDisplayWaypoint(PointLatLng point, string name, string filePath, string desc, bool isVisible, bool isLocked, bool showLabel, Color color, string symbol, string extraDesc, bool isInPackage, bool isReadOnly, string country)
        {
            string shortName = "";
            if (desc != null)
            {
                // A desc such as "Title|Longer notes" splits into two non-empty parts. The second
                // part, wrapped to 50-character lines, becomes the short name, and "..." is added
                // to the name.
                string[] descElements = desc.Split(new String[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (descElements.Length > 1)
                {
                    shortName = SpliceText(descElements[1], 50);
                    // The name changes before the duplicate check below, so that check compares
                    // the name with the "..." already added.
                    name = name + "...";
                }
            }

            Color c = color;
            // A colour whose ARGB value is zero, such as Color.Empty, has the Name "0". Only the
            // bitmaps use the Settings fallback; the marker's Color property below keeps the
            // colour as passed.
            if (color.Name.Equals("0")) //Special case for the text parser, which may not have a default colour specified
                c = ColorTranslator.FromHtml(Settings.Default.WaypointColour);

            int symbolType = mapper.SYMBOL_TYPE_CIRCLE;

            // Matching ignores case. A null symbol, or text not in this list, gives a circle.
            if (symbol != null)
            {
                if (symbol.ToLower().Equals("diamond"))
                {
                    symbolType = mapper.SYMBOL_TYPE_DIAMOND;
                }
                else if (symbol.ToLower().Equals("square"))
                {
                    symbolType = mapper.SYMBOL_TYPE_SQUARE;
                }
                else if (symbol.ToLower().Equals("star"))
                {
                    symbolType = mapper.SYMBOL_TYPE_STAR;
                }
                else if (symbol.ToLower().Equals("triangle"))
                {
                    symbolType = mapper.SYMBOL_TYPE_TRIANGLE;
                }
                else if (symbol.ToLower().Equals("none"))
                {
                    symbolType = mapper.SYMBOL_TYPE_NONE;
                }
                else if (symbol.ToLower().Equals("exclamation"))
                {
                    symbolType = mapper.SYMBOL_TYPE_EXCLAMATION;
                }
                else
                {
                    symbolType = mapper.SYMBOL_TYPE_CIRCLE;
                }
            }

            // A marker with the same FilePath and the same Name is returned as is, and the new
            // position, flags and colour are ignored. The foreach cast throws if the overlay holds
            // a marker of any other type.
            foreach (WaypointMarker waypoint in waypoints.Markers)
            {
                if (waypoint.FilePath.Equals(filePath) && waypoint.Name.Equals(name))
                {
                    return waypoint;
                }
            }

            // getWaypointBitmap must run before getWaypointSelectedBitmap: the first creates the
            // cache entry that the second reads. If they were swapped, a new symbol/colour pair
            // would get a blank selected image.
            WaypointMarker newWaypoint = new WaypointMarker(gmap, point, name, filePath, shortName,
                                                            getWaypointBitmap(symbolType, c), getWaypointSelectedBitmap(symbolType, c), symbol, symbolType, extraDesc, country, showLabel);
            newWaypoint.IsVisible = isVisible;
            newWaypoint.IsLocked = isLocked;
            newWaypoint.IsReadonly = isReadOnly;
            newWaypoint.ShowLabel = showLabel;
            newWaypoint.Color = color;
            newWaypoint.IsInPackage = isInPackage;
            // The marker appears on the map only once it is added to the overlay, and this is also
            // what later duplicate checks find.
            addWaypointToCache(newWaypoint);
            
            return newWaypoint;
        }

        public static string SpliceText(string text, int lineLength)
        {
            int charCount = 0;

            // The query is deferred and only runs once, in ToArray below, so charCount counts up a
            // single time. Since keys only grow, the groups stay in word order.
            var lines = from w in text.Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries)
                        group w by (charCount += w.Length + 1) / lineLength into g
                        select string.Join(" ", g);

            return string.Join("\n", lines.ToArray());
        }

        /// <summary>
        /// Adds without the duplicate check; createAndDisplayWaypoint does that check before
        /// calling here.
        /// </summary>
        public void addWaypointToCache(WaypointMarker waypoint)
        {
            waypoints.Markers.Add(waypoint);
        }

        //A user has manually created a new waypoint in the app - persist this to the waypoints file and display it
        public WaypointMarker createNewWaypoint(PointLatLng point, string name, string filePath, string desc, bool showLabel, Color color, string symbol, string extraDesc, string country)
        {
             
            // A user-made waypoint starts visible, unlocked, editable and not in a package. If a
            // marker with the same file and name exists, that one is returned, yet the file is
            // still written.
            WaypointMarker newWaypoint = createAndDisplayWaypoint(point, name, filePath, desc, true, false, showLabel,
                                                                  color, symbol, extraDesc, false, false, country);
            // Writes to disk after the marker is in the overlay.
            mapper.gpxFunctions.writeGpxFile(filePath);
            return newWaypoint;
        }

        /// <summary>
        /// Matches on Name alone across all files, returning the first marker whose type from
        /// common.getMarkerType is Waypoint, or null if none.
        /// </summary>
        public WaypointMarker findWaypoint(WaypointMarker waypoint)
        {
            foreach (GMapMarker gMapMarker in waypoints.Markers)
            {
                WaypointMarker marker = (WaypointMarker)gMapMarker;
                MarkerTypes mType = common.getMarkerType(marker);
                if (mType == MarkerTypes.Waypoint && marker.Name.Equals(waypoint.Name))
                {
                    return (WaypointMarker)gMapMarker;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the normal image for a symbol and colour, drawing and caching both images the
        /// first time the pair is seen. The same Bitmap object goes to every marker with that pair,
        /// so any change to it shows on all of them.
        /// </summary>
        private Bitmap getWaypointBitmap(int symbolType, Color colour)
        {
            if (symbolType == mapper.SYMBOL_TYPE_EXCLAMATION)  //Shreik - just use the one bitmap
            {
                if (shriekBitmap == null)
                    shriekBitmap = new Bitmap(Resources.wp_icon_shriek60);

                return shriekBitmap;
            }
            else
            {
                foreach(WaypointBitmap wpBitmap in bitmaps)
                {
                    // System.Drawing Color equality also compares named-colour state, so Color.Red
                    // and the same ARGB from FromArgb get separate entries.
                    if(wpBitmap.symbolType == symbolType && wpBitmap.colour == colour)
                    {
                        return wpBitmap.bitmap;
                    }
                }


                // Square: a translucent 70px yellow fill inside a 10px outline in the waypoint
                // colour, on a 100x100 canvas.
                if (symbolType == mapper.SYMBOL_TYPE_SQUARE)
                {
                    Bitmap bitmap = new Bitmap(100, 100);
                    Bitmap selectedBitmap = new Bitmap(100, 100);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                gfx.FillRectangle(yellowBrush, new Rectangle(15, 15, 70, 70));
                                gfx.DrawRectangle(pen, new Rectangle(10, 10, 80, 80));
                            }
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                // The selected image only adds a 3px black frame at the canvas
                                // edge, drawn first so the symbol paints over it.
                                gfx.DrawRectangle(blackPen, new Rectangle(0, 0, 100, 100));
                                gfx.FillRectangle(yellowBrush, new Rectangle(15, 15, 70, 70));
                                gfx.DrawRectangle(pen, new Rectangle(10, 10, 80, 80));
                            }
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
                else if (symbolType == mapper.SYMBOL_TYPE_DIAMOND)
                {
                    Bitmap bitmap = new Bitmap(100, 100);
                    Bitmap selectedBitmap = new Bitmap(100, 100);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                // Rotates 45° about the canvas centre (50,50) to make the square a
                                // diamond. The square is 56px: its half-diagonal of about 39.6px,
                                // plus 5px of half pen width, still fits inside the 50px
                                // half-canvas.
                                gfx.Transform = RotateAroundPoint(45, new Point(50, 50));
                                gfx.FillRectangle(yellowBrush, new Rectangle(27, 27, 46, 46));
                                gfx.DrawRectangle(pen, new Rectangle(22, 22, 56, 56));
                            }
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                gfx.Transform = RotateAroundPoint(45, new Point(50, 50));
                                // The 70px selection frame has a half-diagonal of about 49.5px
                                // once rotated, so its corners reach the canvas edge.
                                gfx.DrawRectangle(blackPen, new Rectangle(15, 15, 70, 70));
                                gfx.FillRectangle(yellowBrush, new Rectangle(27, 27, 46, 46));
                                gfx.DrawRectangle(pen, new Rectangle(22, 22, 56, 56));
                            }
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
                else if (symbolType == mapper.SYMBOL_TYPE_STAR)
                {
                    Bitmap bitmap = new Bitmap(100, 100);
                    Bitmap selectedBitmap = new Bitmap(100, 100);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                // With offsets 7 and half-length 43, the star centres at (50,50)
                                // and its tips reach from 7 to 93.
                                List<Point> points = constructStar(7, 7, 43);
                                // Half-pixel offset for the filled polygon; the star is filled
                                // only, with no outline.
                                gfx.PixelOffsetMode = PixelOffsetMode.Half;
                                gfx.FillPolygon(brush, points.ToArray());
                            }
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                // The selected star and triangle are marked by a 96px black ring
                                // instead of a frame.
                                gfx.DrawEllipse(blackPen, 2, 2, 96, 96);
                                List<Point> points = constructStar(7, 7, 43);
                                gfx.PixelOffsetMode = PixelOffsetMode.Half;
                                gfx.FillPolygon(brush, points.ToArray());
                            }
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
                else if (symbolType == mapper.SYMBOL_TYPE_TRIANGLE)
                {
                    Bitmap bitmap = new Bitmap(100, 100);
                    Bitmap selectedBitmap = new Bitmap(100, 100);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            // Vertices at top-centre and at the two bottom corners, inside the
                            // 100x100 canvas.
                            Point[] trianglePoints = { new Point(50, 4), new Point(85, 85), new Point(15, 85) };
                            gfx.PixelOffsetMode = PixelOffsetMode.Half;
                            gfx.FillPolygon(brush, trianglePoints);
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                gfx.DrawEllipse(blackPen, 2, 2, 96, 96);
                                Point[] trianglePoints = { new Point(50, 4), new Point(85, 85), new Point(15, 85) };
                                gfx.PixelOffsetMode = PixelOffsetMode.Half;
                                gfx.FillPolygon(brush, trianglePoints);
                            }
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
                else if (symbolType == mapper.SYMBOL_TYPE_NONE)
                {
                    // "None" is a 50x50 image: a 20px black dot centred at (25,25), and a full red
                    // disc when selected. The waypoint colour is not used, though each colour
                    // still gets its own cache entry.
                    Bitmap bitmap = new Bitmap(50, 50);
                    Bitmap selectedBitmap = new Bitmap(50, 50);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(Color.Black))
                        {
                            gfx.FillEllipse(brush, 15, 15, 20, 20);
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(Color.Red))
                        {
                            gfx.FillEllipse(brush, 0, 0, 50, 50);
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
                else    //Waypoint Circle
                {
                    // Circle, also the default: a 60px translucent yellow disc inside a 70px ring
                    // in the waypoint colour.
                    Bitmap bitmap = new Bitmap(100, 100);
                    Bitmap selectedBitmap = new Bitmap(100, 100);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            gfx.FillEllipse(yellowBrush, 20, 20, 60, 60);
                            // The Graphics, brush and pen are released at the end of their
                            // using blocks.
                            using (Pen newPen = new Pen(brush, 10))
                                gfx.DrawEllipse(newPen, 15, 15, 70, 70);
                        }
                    }

                    using (Graphics gfx = Graphics.FromImage(selectedBitmap))
                    {
                        using (Brush brush = new SolidBrush(colour))
                        {
                            using (Pen pen = new Pen(brush, 10))
                            {
                                // The 90px black ring sits outside the coloured ring to mark
                                // selection.
                                gfx.DrawEllipse(blackPen, 5, 5, 90, 90);
                                gfx.FillEllipse(yellowBrush, 20, 20, 60, 60);
                                gfx.DrawEllipse(pen, 15, 15, 70, 70);
                            }
                        }
                    }

                    WaypointBitmap newWpBitmap = new WaypointBitmap();
                    newWpBitmap.symbolType = symbolType;
                    newWpBitmap.colour = colour;
                    newWpBitmap.bitmap = bitmap;
                    newWpBitmap.selectedBitmap = selectedBitmap;
                    bitmaps.Add(newWpBitmap);
                    return bitmap;
                }
            }
        }

        /// <summary>
        /// Reads the selected image from the entry getWaypointBitmap made. If no entry exists, an
        /// unshared blank 100x100 bitmap is returned and nothing is cached.
        /// </summary>
        private Bitmap getWaypointSelectedBitmap(int symbolType, Color colour)
        {
            if (symbolType == mapper.SYMBOL_TYPE_EXCLAMATION)  //Shreik - just use the one bitmap
            {
                if (shriekSelectedBitmap == null)
                    shriekSelectedBitmap = new Bitmap(Resources.wp_icon_shriek_selected60);

                return shriekSelectedBitmap;
            }
            else
            {
                foreach (WaypointBitmap wpBitmap in bitmaps)
                {
                    if (wpBitmap.symbolType == symbolType && wpBitmap.colour == colour)
                    {
                        return wpBitmap.selectedBitmap;
                    }
                }

                return new Bitmap(100, 100);
            }
        }
        /// <summary>
        /// Builds a transform that rotates drawing by angle degrees about center rather than the
        /// origin, so a shape stays centred after rotation.
        /// </summary>
        private Matrix RotateAroundPoint(float angle, Point center)
        {

            Matrix matrix = new Matrix();
            matrix.RotateAt(angle, center);
            return matrix;
        }

        /// <summary>
        /// Six steps give a six-pointed star; the offsets move its bounding square away from the
        /// canvas corner.
        /// </summary>
        private List<Point> constructStar(int xOffset, int yOffset, float halfLength)
        {
            int steps = 6;
            return createShape(xOffset, yOffset, halfLength, steps);
        }

        /**
         * Construct the points of a shape evenly spaced around a circle.
         */
        private List<Point> createShape(int xOffset, int yOffset, float halfWidth, int steps)
        {
            // Inner notches sit at half the outer radius, which gives the points their depth.
            float radius_outer = halfWidth;
            float radius_inner = halfWidth / 2;

            // For 6 steps, 360/6 = 60° ≈ 1.047 rad between tips, and each notch lies halfway at
            // 30°.
            float angle = (float)ConvertToRadians(360.0 / steps);
            float half_angle = angle / 2.0f;

            List<Point> points = new List<Point>();

            float two_pi = (float)(2 * Math.PI);

            // Adds the rightmost tip (2·halfWidth + x, halfWidth + y), the same point the loop
            // adds at t = 0.
            points.Add(new Point((int)(halfWidth * 2) + xOffset, (int)halfWidth + yOffset));

            // Each pass adds an outer tip at angle t and an inner notch at t plus half a step. Y
            // grows downward, so the points run clockwise on screen. Example, halfWidth 43 and
            // offsets 7: the notch at 30° is at (43+18.6, 43+10.75) truncated, plus 7, which gives
            // (68,60).
            for (double t = 0; t < two_pi; t += angle)
            {
                points.Add(new Point((int)(halfWidth + radius_outer * Math.Cos(t)) + xOffset, (int)(halfWidth + radius_outer * Math.Sin(t)) + yOffset));
                points.Add(new Point((int)(halfWidth + radius_inner * Math.Cos(t + half_angle)) + xOffset, (int)(halfWidth + radius_inner * Math.Sin(t + half_angle)) + yOffset));
            }

            return points;
        }

        /// <summary>
        /// Degrees to radians, e.g. 60 gives π/3 ≈ 1.0472.
        /// </summary>
        public double ConvertToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }

        /// <summary>
        /// Loads every *.gpx under waypointsDir, one level deep or recursively per the
        /// ReadWaypointsSubdirs setting. Any file whose relative path has a segment starting with
        /// "_" is skipped. Hidden waypoints are drawn only when includeHidden is true.
        /// </summary>
        public void drawAllWaypoints(String waypointsDir, Boolean includeHidden)
        {
            Boolean displayingProgress = false;
            SearchOption so = SearchOption.TopDirectoryOnly;
            if(!Settings.Default.ReadWaypointsSubdirs)
            {
                so = SearchOption.TopDirectoryOnly;
            }
            else
            {
                so = SearchOption.AllDirectories;
            }

            // The bar is sized only when already visible. Its Maximum counts every .gpx file,
            // including ones skipped later, so count may finish below it.
            if(mapper.textProgressBar != null && mapper.textProgressBar.Visible)
            {
                //Find how many files within this directory
                string[] files = System.IO.Directory.GetFiles(waypointsDir, "*.gpx", so);
                mapper.textProgressBar.Minimum = 0;
                mapper.textProgressBar.Maximum = files.Length;
                displayingProgress = true;
            }

            int count = 0;
            
            //loop through the waypoint files, drawing the valid waypoints
            foreach (String file in Directory.EnumerateFiles(waypointsDir, "*.gpx", so))
            {
                Boolean isBadFile = false;
                //Check for directories we don't want to use, by detecting if the dir path starts with a '_' char
                string[] fileElements = file.Substring(waypointsDir.Length).Split(new char[]{Path.DirectorySeparatorChar});
                foreach(String element in fileElements)
                {
                    if (element.StartsWith("_"))
                        isBadFile = true;   //Ignore this file
                }

                if(!isBadFile)
                {
                    if(displayingProgress)
                    {
                        // The guard keeps Value within range if more files are enumerated than
                        // were counted. Value is set before count goes up, so it shows the number
                        // of files already done.
                        if(count <= mapper.textProgressBar.Maximum)
                            mapper.textProgressBar.Value = count;
                        mapper.textProgressBar.CustomText = "Reading Waypoint '" + Path.GetFileName(file)  + "'";
                        count++;
                    }
                    // Markers already in the overlay with the same file and name are kept rather
                    // than doubled, so calling this again after a rescan does not duplicate them.
                    drawWaypointsFromFile(file, includeHidden);
                }
            }

            if (displayingProgress)
            {
                if (count <= mapper.textProgressBar.Maximum)
                    mapper.textProgressBar.Value = count;
                mapper.textProgressBar.CustomText = "All Waypoints Read";
            }
            return;
        }

        //Read a named waypoint file and create waypoints from it
        public void drawWaypointsFromFile(String waypointFile, Boolean includeHidden)
        {
            // A missing file, a file that does not parse, or one with no waypoints adds nothing.
            if (!File.Exists(waypointFile))
                return;

            XmlSerializeGpx.Gpx gpxWpFile = mapper.gpxFunctions.ReadGpxFile(waypointFile);

            if (gpxWpFile == null || gpxWpFile.wpts.Count == 0)
                return;

            //For each waypoint definition in the WP file, draw a waypoint on the map
            foreach (var gpxWaypoint in gpxWpFile.wpts)
            {
                //Only show hidden waypoints when specified
                //It is a way to temporarily store waypoints but don't show them until the hiddens are asked for
                if (includeHidden || gpxWaypoint.isVisible)
                {
                    Boolean isInPackage = false;

                    // Every waypoint from a file with more than one entry is marked as in a
                    // package; the count includes hidden entries that are not drawn.
                    if (gpxWpFile.wpts.Count > 1)
                        isInPackage = true;

                    PointLatLng point = new PointLatLng(gpxWaypoint.lat, gpxWaypoint.lon);
                    // desc is passed as both desc and extraDesc, and extraInfo is passed as the
                    // country.
                    createAndDisplayWaypoint(point, gpxWaypoint.name, waypointFile, gpxWaypoint.desc, gpxWaypoint.isVisible, gpxWaypoint.isLocked, gpxWaypoint.showLabel, gpxWaypoint.waypointColor, gpxWaypoint.sym, gpxWaypoint.desc, isInPackage, false, gpxWaypoint.extraInfo);
                }
            }
        }

        /// <summary>
        /// Changes only the position in memory; unlike the edits below, nothing is written to disk
        /// here.
        /// </summary>
        public void moveWaypoint(WaypointMarker marker, PointLatLng newPosition)
        {
            marker.Position = newPosition;
        }

        //A user has manually changed the visibility of a waypoint from the right-click menu
        public void hideWaypoint(WaypointMarker waypoint, Boolean waypointVisible)
        {
            // A null marker is ignored. Otherwise the flag is set and the GPX file named by the
            // marker's FilePath is written.
            if (waypoint == null)
                return;

            waypoint.IsVisible = waypointVisible;
            mapper.gpxFunctions.writeGpxFile(waypoint.FilePath);
        }

        public void showLabel(WaypointMarker waypoint, bool showLabel)
        {
            if (waypoint == null)
                return;

            waypoint.ShowLabel = showLabel;
            mapper.gpxFunctions.writeGpxFile(waypoint.FilePath);
        }

        /// <summary>
        /// Updates only editable markers whose visibility actually changes, and collects each
        /// affected path once. Example: three changed markers in a.gpx and one in b.gpx give two
        /// file writes, not four.
        /// </summary>
        public void hideListedWaypoints(List<WaypointMarker> waypoints, Boolean waypointVisible)
        {
            if (waypoints == null || waypoints.Count == 0)
                return;

            List<String> files = new List<string>();
            foreach (WaypointMarker waypoint in waypoints)
            {
                if (!waypoint.IsReadonly && waypoint.IsVisible != waypointVisible)
                {
                    waypoint.IsVisible = waypointVisible;
                    if (!files.Contains(waypoint.FilePath))
                    {
                        files.Add(waypoint.FilePath);
                    }
                }
            }

            foreach (String file in files)
            {
                mapper.gpxFunctions.writeGpxFile(file);
            }
        }

        //A user has manually lock/unlocked a waypoint
        public void lockWaypoint(WaypointMarker waypoint, Boolean waypointLocked)
        {
            if (waypoint == null)
                return;

            waypoint.IsLocked = waypointLocked;
            mapper.gpxFunctions.writeGpxFile(waypoint.FilePath);
        }

        //A user has manually lock/unlocked multiple waypoints
        public void lockListedWaypoints(List<WaypointMarker> waypoints, Boolean waypointLocked)
        {
            // Works like hideListedWaypoints, with IsLocked instead of IsVisible: readonly and
            // unchanged markers are skipped, and each affected file is written once.
            if (waypoints == null || waypoints.Count == 0)
                return;

            List<String> files = new List<string>();
            foreach (WaypointMarker waypoint in waypoints)
            {
                if (!waypoint.IsReadonly && waypoint.IsLocked != waypointLocked)
                {
                    waypoint.IsLocked = waypointLocked;
                    if (!files.Contains(waypoint.FilePath))
                    {
                        files.Add(waypoint.FilePath);
                    }
                }
            }

            foreach (String file in files)
            {
                mapper.gpxFunctions.writeGpxFile(file);
            }
        }

        //A user has manually deleted the waypoint
        public void deleteWaypoint(WaypointMarker waypoint)
        {
            // Removes the marker from the map, then deletes the whole file at its FilePath, not
            // just this entry. Other markers loaded from the same file stay in the overlay.
            if (waypoint != null)
            {
                String file = waypoint.FilePath;
                removeWaypointFromCache(waypoint);
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        public void removeWaypointFromCache(WaypointMarker waypoint)
        {
            if (waypoint != null)
                waypoints.Markers.Remove(waypoint);
        }

        /// <summary>
        /// Empties the overlay, which stays on the map, so later waypoints are added to it again;
        /// the bitmap cache is kept.
        /// </summary>
        public void clearAllWaypoints()
        {
            waypoints.Clear();
        }

        /// <summary>
        /// For markers in the list that share waypointMarker's file and have no ExtraInfo or have
        /// "GB", looks up a region name. If any lookup gave a name, the file is written once. Each
        /// lookup waits one second first, so n matching markers take at least n seconds on the
        /// calling thread.
        /// </summary>
        public void getCountries(List<WaypointMarker> waypoints, WaypointMarker waypointMarker)
        {
            string file = waypointMarker.FilePath;
            bool update = false;
            foreach (WaypointMarker waypoint in waypoints)
            {
                if (waypoint.FilePath.Equals(file) && (waypoint.ExtraInfo == null || waypoint.ExtraInfo.Length == 0 || waypoint.ExtraInfo.Equals("GB")))    // Only update file contents if this is the first time the country has been determined, or corrected as GB
                {
                    string country = "";
                    country = getCountry(waypoint.Position);

                    // An empty result keeps the old ExtraInfo, and if nothing changed the file is
                    // not rewritten. A failed request throws from DownloadString, which stops the
                    // loop before any write.
                    if (country.Length > 0)
                    {
                        waypoint.ExtraInfo = country;
                        update = true;
                    }
                }
            }
            if (update)
                mapper.gpxFunctions.writeGpxFile(file, true);
        }

        private string getCountryO(PointLatLng latLng)
        {
            string stateName = "";
            string url = "https://maps.googleapis.com/maps/api/geocode/json?latlng=" + latLng.Lat.ToString() + "," + latLng.Lng.ToString() + "&key=" + Google_Places_API;

            string json;

            using (WebClient webClient = new WebClient())
                json = webClient.DownloadString(url);

            GoogleGeoCodeResponse googleGeoCodeResponse = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(json);

            if (googleGeoCodeResponse != null && googleGeoCodeResponse.results.Length > 0)
            {
                results location = googleGeoCodeResponse.results[googleGeoCodeResponse.results.Length - 1];
                // First address is exact address. Last one is most general. Use last for state and country, and first for country code.
                stateName = location.address_components[0].short_name;
            }
            return stateName;
        }

        /// <summary>
        /// Reverse-geocodes one point with the server named in Settings and returns the state, or
        /// the country if there is no state, or "" if neither is present or the response is null.
        /// </summary>
        private string getCountry(PointLatLng latLng)
        {
            //Need to introduce a delay here to prevent burst limits of the IO geocode server
            Thread.Sleep(1000);
            string stateName = "";
            // Invariant formatting always writes the coordinates with a "." decimal point, e.g.
            // 51.5 rather than 51,5 under a comma-decimal locale, so the query stays valid.
            string url = Settings.Default.GeocodeServer + "/reverse?lat=" + latLng.Lat.ToString(CultureInfo.InvariantCulture) + "&lon=" + latLng.Lng.ToString(CultureInfo.InvariantCulture) + "&api_key=" + Geocode_API;

            string json;

            using (WebClient webClient = new WebClient())
                json = webClient.DownloadString(url);

            // The reply is read through the same GoogleGeoCodeResponse type, using its Address
            // fields rather than results.
            GoogleGeoCodeResponse googleGeoCodeResponse = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(json);

            if (googleGeoCodeResponse != null)
            {
                // A non-empty state is preferred; the country is used only when the state is
                // missing or empty.
                if(googleGeoCodeResponse.Address != null && googleGeoCodeResponse.Address.state != null && googleGeoCodeResponse.Address.state.Length > 0)
                {
                    stateName = googleGeoCodeResponse.Address.state;
                }
                else
                {
                    if (googleGeoCodeResponse.Address != null && googleGeoCodeResponse.Address.country != null && googleGeoCodeResponse.Address.country.Length > 0)
                    {
                        stateName = googleGeoCodeResponse.Address.country;
                    }
                }
            }
            return stateName;
        }

    }
}
