/*
 * Converts between GPX 1.1 files and the waypoints, routes and tracks shown on the map.
 * ReadGpxFile deserializes a file, then treats the metadata extension values (locked, visible,
 * colour, width, label, symbol, paused time, time zone, extra info) as file-wide defaults that
 * each waypoint, route and track may override with its own extensions. writeGpxFile goes the other
 * way: it gathers every marker, track and route whose FilePath matches the target path, ignoring
 * case, into a new Gpx. It then passes that Gpx to writeGpxToFile, which builds the XML text by
 * hand and writes an extension only where a value differs from what a reader would infer. The two
 * convert methods swap tracks and routes inside one Gpx, and getGridRef turns a map position into
 * a British National Grid reference.
 */
namespace Mapper.Gpx
{
    using Mapper.Common;
    using Mapper.Markers;
    using Microsoft.CSharp;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Xml;
    using System.Xml.Serialization;
    using static Mapper.Gpx.XmlSerializeGpx;

    public class GpxFunctions
    {
        /// <summary>
        /// The form is the source of the waypoint, track and route overlays that writeGpxFile
        /// reads, and of trackFunctions, which computes track distances.
        /// </summary>
        private Form1 mapper;
        private Common common;
        private GMap.NET.WindowsForms.GMapControl gmap;

        /// <summary>
        /// The form's _gMap must already be set, because the Common helper is built from that map
        /// control here and is used for every colour conversion.
        /// </summary>
        public GpxFunctions(Form1 form1)
        {
            this.mapper = form1;
            gmap = mapper._gMap;
            common = new Common(gmap);
        }

        /// <summary>
        /// Returns null when XmlSerializer throws InvalidOperationException, which is how it
        /// reports malformed XML or an unexpected root element. Other exceptions, such as a missing
        /// file reported by XmlReader.Create, reach the caller. After a successful read, the
        /// metadata defaults are resolved first, because the waypoint, route and track loops below
        /// copy them.
        /// </summary>
        public Gpx ReadGpxFile(string filePath)
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;
            var reader = XmlReader.Create(filePath, settings);
            // The namespace argument makes the serializer expect GPX 1.1 elements. A root element
            // in another namespace fails the check and leads to a null return.
            XmlSerializer ser = new XmlSerializer(typeof(Gpx), "http://www.topografix.com/GPX/1/1");
            Gpx gpx = null;
            string errorMessage;
            try
            {
                gpx = (Gpx)ser.Deserialize(reader);
            }
            catch (InvalidOperationException e)
            {
                errorMessage = e.Message;
            }
            reader.Close();

            if (gpx != null)
            {
                // The path is kept on the Gpx and copied to each route and track, so writeGpxFile
                // can later collect the items that belong to this file.
                gpx.filePath = filePath;
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
                // The file name is only a fallback. For example, "C:\maps\Walk.gpx" gives "Walk",
                // and a metadata name further down replaces it.
                if (gpx.name == null) gpx.name = fileNameWithoutExtension;

                // Locked is set only when mmtlocked reads "true" in any letter case. Any other
                // text, or no value, leaves the file unlocked.
                gpx.isLocked = false;
                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtlocked != null &&
                    gpx.metadata.extensions.mmtlocked.ToLower().Equals("true"))
                { 
                        gpx.isLocked = true;
                }

                // This flag works the other way round: only a case-insensitive "false" hides the
                // file, so a missing or unrecognised value leaves it visible.
                gpx.isVisible = true;
                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtvisible != null &&
                    gpx.metadata.extensions.mmtvisible.ToLower().Equals("false"))
                { 
                        gpx.isVisible = false;
                }

                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtcolor != null)
                { 
                    // Without mmtcolor, defaultColor keeps the value the Gpx object was created
                    // with. Waypoints, routes and tracks without their own colour inherit it.
                    gpx.defaultColor = common.ToColor(gpx.metadata.extensions.mmtcolor);
                }

                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtwidth != null)
                {
                    // TryParse sets result to 0 when the text is not a whole number, so a bad
                    // width becomes 0 instead of throwing. The extension writers treat a width of
                    // 0 as unchanged.
                    int result = 0;
                    Int32.TryParse(gpx.metadata.extensions.mmtwidth, out result);
                    gpx.defaultWidth = result;
                }

                gpx.showLabel = false;
                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtshowlabel != null &&
                    gpx.metadata.extensions.mmtshowlabel.ToLower().Equals("true"))
                { 
                    gpx.showLabel = true;
                }

                // An empty string instead of null lets the waypoint loop and writeGpxToFile
                // compare symbols without null checks on the file symbol.
                gpx.symbol = ""; // unless specified in file
                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtsymbol != null)
                {
                    gpx.symbol = gpx.metadata.extensions.mmtsymbol;
                }

                if (gpx.metadata != null && gpx.metadata.name != null)
                {
                    // The cleanup is decode, then strip, then trim. For example, " Café walk."
                    // decodes unchanged, loses the é to become " Caf walk.", and is trimmed of
                    // spaces and dots to "Caf walk". Waypoints, routes and tracks use the same
                    // steps.
                    gpx.name = WebUtility.HtmlDecode(gpx.metadata.name);
                    gpx.name = System.Text.RegularExpressions.Regex.Replace(gpx.name, @"[^\u0000-\u007F]+", string.Empty); // remove non-ASCII chars - fails for uni-code devanagari character - with square box
                    char[] charsToTrim = { ' ', '.' };
                    gpx.name = gpx.name.Trim(charsToTrim);
                }

                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtpausedmillis != null)
                { 
                    // Unlike the width above, this parse is strict: non-numeric text raises
                    // FormatException from Convert.ToInt64 to the caller.
                    gpx.pausedMillis = Convert.ToInt64(gpx.metadata.extensions.mmtpausedmillis);
                }

                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmttimezone != null)
                { 
                    gpx.timeZone = gpx.metadata.extensions.mmttimezone;
                }

                if (gpx.metadata != null && gpx.metadata.extensions != null &&
                    gpx.metadata.extensions.mmtextrainfo != null)
                { 
                    gpx.extraInfo = gpx.metadata.extensions.mmtextrainfo;
                }

                // The sort runs before missing names are filled in below. The default string
                // comparer puts null names first, and OrderBy keeps the file order among equal
                // names.
                if (gpx.wpts.Count > 0)
                {
                    gpx.wpts = gpx.wpts.OrderBy(o => o.name).ToList(); // sort by waypoint name

                    foreach (Wpt wpt in gpx.wpts)
                    {
                        // A waypoint without a name takes the already cleaned file name, and then
                        // goes through the same decode, strip and trim.
                        if (wpt.name == null) wpt.name = gpx.name;
                        wpt.name = WebUtility.HtmlDecode(wpt.name); // for ?&#39? stuff we pass in
                        wpt.name = System.Text.RegularExpressions.Regex.Replace(wpt.name, @"[^\u0000-\u007F]+", string.Empty); // remove non-ASCII chars - fails for uni-code devanagari character - with square box
                        char[] charsToTrim = { ' ', '.' };
                        wpt.name = wpt.name.Trim(charsToTrim);

                        if (wpt.desc == null) wpt.desc = "";

                        // A waypoint colour extension wins; otherwise the file default applies.
                        Color wpColor = gpx.defaultColor;
                        if (wpt.extensions != null && wpt.extensions.mmtcolor != null) wpColor = common.ToColor(wpt.extensions.mmtcolor);

                        wpt.waypointColor = wpColor;
                        // Each waypoint starts from the file's visibility. Its own mmtvisible
                        // hides it only on "false", and any other value makes it visible, even in
                        // a hidden file.
                        wpt.isVisible = gpx.isVisible;
                        if (wpt.extensions != null && wpt.extensions.mmtvisible != null)
                        {
                            if (wpt.extensions.mmtvisible.ToLower().Equals("false"))
                            {
                                wpt.isVisible = false;
                            }
                            else
                            {
                                wpt.isVisible = true;
                            }
                        }

                        // Lock state is inherited the same way, but only "true" locks. Any other
                        // explicit value unlocks the waypoint, even in a locked file.
                        wpt.isLocked = gpx.isLocked;
                        if (wpt.extensions != null && wpt.extensions.mmtlocked != null)
                        {
                            if (wpt.extensions.mmtlocked.ToLower().Equals("true"))
                            {
                                wpt.isLocked = true;
                            }
                            else
                            {
                                wpt.isLocked = false;
                            }
                        }

                        // The show-label flag follows the same rule: "true" shows the label, any
                        // other explicit value hides it, and no value inherits the file setting.
                        wpt.showLabel = gpx.showLabel;
                        if (wpt.extensions != null && wpt.extensions.mmtshowlabel != null)
                        {
                            if (wpt.extensions.mmtshowlabel.ToLower().Equals("true"))
                            {
                                wpt.showLabel = true;
                            }
                            else
                            {
                                wpt.showLabel = false;
                            }
                        }

                        // Resolution order is the standard sym tag, then the file symbol if sym is
                        // empty, and finally the mmtsymbol extension, which replaces both.
                        if (wpt.sym == null || wpt.sym.Length == 0) // symbol tag allowed - default to gpx default
                        {
                            wpt.sym = gpx.symbol;
                        }
                        if (wpt.extensions != null && wpt.extensions.mmtsymbol != null) // extension symol overrides
                        {
                            wpt.sym = wpt.extensions.mmtsymbol;
                        }

                        // Extra info is resolved in the same order: the waypoint's own value, then
                        // the file default if it is empty, then the extension, which overrides
                        // both.
                        if (wpt.extraInfo == null || wpt.extraInfo.Length == 0) // extra allowed - default to gpx default
                        {
                            wpt.extraInfo = gpx.extraInfo;
                        }
                        if (wpt.extensions != null && wpt.extensions.mmtextrainfo != null) // extension extra overrides
                        {
                            wpt.extraInfo = wpt.extensions.mmtextrainfo;
                        }
                    }
                }

                // Routes inherit the file's visibility, lock state, colour and width, and their
                // own extensions can override each one.
                if (gpx.rtes != null && gpx.rtes.Count > 0)
                {
                    foreach (Rte rte in gpx.rtes)
                    {
                        if (rte.name == null) rte.name = gpx.name;
                        rte.name = WebUtility.HtmlDecode(rte.name); // for ?&#39? stuff we pass in
                        rte.name = System.Text.RegularExpressions.Regex.Replace(rte.name, @"[^\u0000-\u007F]+", string.Empty); // remove non-ASCII chars - fails for uni-code devanagari character - with square box
                        char[] charsToTrim = { ' ', '.' };
                        rte.name = rte.name.Trim(charsToTrim);

                        rte.filePath = filePath;

                        rte.isVisible = gpx.isVisible;
                        rte.isLocked = gpx.isLocked;

                        Color rtColor = gpx.defaultColor;
                        if (rte.extensions != null && rte.extensions.mmtcolor != null) rtColor = common.ToColor(rte.extensions.mmtcolor);

                        rte.routeColor = rtColor;
                        rte.routeWidth = gpx.defaultWidth;
                        // As with waypoints, "true" locks and any other explicit value unlocks,
                        // whatever the file says.
                        if (rte.extensions != null && rte.extensions.mmtlocked != null)
                        {
                            if (rte.extensions.mmtlocked.ToLower().Equals("true"))
                            {
                                rte.isLocked = true;
                            }
                            else
                            {
                                rte.isLocked = false;
                            }
                        }
                        if (rte.extensions != null && rte.extensions.mmtvisible != null)
                        {
                            if (rte.extensions.mmtvisible.ToLower().Equals("false"))
                            {
                                rte.isVisible = false;
                            }
                            else
                            {
                                rte.isVisible = true;
                            }
                        }
                        // Unlike the TryParse used for the file width, Convert.ToInt32 raises
                        // FormatException on a non-numeric route width.
                        if (rte.extensions != null && rte.extensions.mmtwidth != null)
                        {
                            rte.routeWidth = Convert.ToInt32(rte.extensions.mmtwidth);
                        }

                        // On read, paused time and time zone always come from the file metadata.
                        // Any per-route extension value for them is not consulted here.
                        rte.pausedMillis = gpx.pausedMillis;
                        rte.timeZone = gpx.timeZone;
                    }
                }

                // Each track carries a single trkseg, and its distance is computed from that
                // segment's points as it loads.
                if (gpx.trks != null && gpx.trks.Count > 0)
                {
                    foreach (Trk trk in gpx.trks)
                    {
                        if (trk.name == null) trk.name = gpx.name;
                        trk.name = WebUtility.HtmlDecode(trk.name); // for ?&#39? stuff we pass in
                        trk.name = System.Text.RegularExpressions.Regex.Replace(trk.name, @"[^\u0000-\u007F]+", string.Empty); // remove non-ASCII chars - fails for uni-code devanagari character - with square box
                        char[] charsToTrim = { ' ', '.' };
                        trk.name = trk.name.Trim(charsToTrim);

                        trk.filePath = filePath;
                        // The distance is calculated once here by trackFunctions and stored on the
                        // track. convertRoutesToTracks recalculates it in the same way for new
                        // tracks.
                        trk.trackDistance = mapper.trackFunctions.trackDistance(trk.trkseg.trkpts);

                        trk.isVisible = gpx.isVisible;

                        Color trkColor = gpx.defaultColor;
                        if (trk.extensions != null && trk.extensions.mmtcolor != null) trkColor = common.ToColor(trk.extensions.mmtcolor);

                        trk.trackColor = trkColor;
                        // The track width starts from the file default and is replaced by the
                        // track's mmtwidth if present. A non-numeric value throws, as it does for
                        // routes.
                        trk.trackWidth = gpx.defaultWidth;
                        if (trk.extensions != null && trk.extensions.mmtvisible != null)
                        {
                            if (trk.extensions.mmtvisible.ToLower().Equals("false"))
                            {
                                trk.isVisible = false;
                            }
                            else
                            {
                                trk.isVisible = true;
                            }
                        }
                        if (trk.extensions != null && trk.extensions.mmtwidth != null)
                        {
                            trk.trackWidth = Convert.ToInt32(trk.extensions.mmtwidth);
                        }

                        // As with routes, paused time and time zone come only from the metadata on
                        // read.
                        trk.pausedMillis = gpx.pausedMillis;
                        trk.timeZone = gpx.timeZone;
                    }
                }
            }
            else
            {
                gpx = null;
            }

            return gpx;
        }

        /// <summary>
        /// Writes the file with waypoints sorted by name only.
        /// </summary>
        public void writeGpxFile(string filePath)
        {
            writeGpxFile(filePath, false);
        }

        /// <summary>
        /// Builds a fresh Gpx from the map overlays rather than from any object that was read, so
        /// whatever is on the map for this path is what gets written. The counters gather votes
        /// that decide the file-level defaults, and writeGpxToFile then writes per-waypoint
        /// extensions only for waypoints that differ from those defaults.
        /// </summary>
        public void writeGpxFile(string filePath, bool doCountrySort)
        {
            int countLocked = 0;
            int countVisible = 0;
            int countShowLabel = 0;
            int countExclamation = 0;

            Gpx gpx = new Gpx();
            gpx.filePath = filePath;

            gpx.isLocked = false;
            gpx.isVisible = true;
            gpx.showLabel = false;
            gpx.name = Path.GetFileNameWithoutExtension(filePath);

            gpx.wpts = new List<Wpt>();
            foreach (var valueMarker in mapper.waypointFunctions.waypoints.Markers)
            {
                WaypointMarker marker = (WaypointMarker)valueMarker;
                // Paths are matched case-insensitively, so "C:\Maps\A.gpx" and "c:\maps\a.gpx"
                // name the same file.
                if (marker.FilePath.ToLower().Equals(filePath.ToLower()))
                {
                    Wpt wpt = new Wpt();
                    wpt.name = marker.Name;
                    wpt.desc = marker.Desc;
                    wpt.lat = marker.Position.Lat;
                    wpt.lon = marker.Position.Lng;
                    wpt.isLocked = marker.IsLocked;
                    if (marker.IsLocked) countLocked += 1; // for file gpx:locked
                    wpt.isVisible = marker.IsVisible;
                    if (marker.IsVisible) countVisible += 1; // for file gpx:visible
                    wpt.waypointColor = marker.Color;
                    wpt.showLabel = marker.ShowLabel;
                    if (marker.ShowLabel) countShowLabel += 1; // for file gpx:showLabel
                    wpt.sym = marker.Sym;
                    // Only the symbol "exclamation", in any letter case, is counted as a candidate
                    // for a file-wide symbol.
                    if (marker.Sym != null && marker.Sym.Length > 0 && marker.Sym.ToLower().Equals("exclamation")) countExclamation += 1; // for file gpx:symbol
                    wpt.extraInfo = marker.ExtraInfo;
                    gpx.wpts.Add(wpt);
                }
            }
            // File defaults go to the majority, so the fewest waypoints need their own extensions.
            // With 5 waypoints and 3 locked, 3*2=6 >= 5 makes the file locked, and the 2 unlocked
            // ones get mmtlocked false. A tie of 2 locked out of 4 also locks. Visibility ties (2
            // of 4 visible) keep the file visible, because it is hidden only when fewer than half
            // are visible.
            if (gpx.wpts.Count > 0)
            {
                // Create Metadata
                if (countLocked * 2 >= gpx.wpts.Count) gpx.isLocked = true;
                if (countVisible * 2 < gpx.wpts.Count) gpx.isVisible = false;
                if (countShowLabel * 2 >= gpx.wpts.Count) gpx.showLabel = true;
                if (countExclamation * 2 >= gpx.wpts.Count) gpx.symbol = "Exclamation";

                if (doCountrySort)
                {
                    // ThenBy orders waypoints by name within each extraInfo group, after OrderBy
                    // groups them by that value.
                    gpx.wpts = gpx.wpts.OrderBy(p => p.extraInfo).ThenBy(p => p.name).ToList(); // sort by country then waypoint name
                }
                else
                {
                    gpx.wpts = gpx.wpts.OrderBy(o => o.name).ToList(); // sort by waypoint name
                }
            }

            // Track points are rebuilt from the overlay's Points. Dates and Eles are parallel
            // lists read by the same index i.
            gpx.trks = new List<Trk>();
            if (mapper.trackFunctions.tracks.Routes.Count > 0)
            {
                foreach (Mapper.OverlayObjects.MapperTrack track in mapper.trackFunctions.tracks.Routes)
                {
                    if (track.FilePath.ToLower().Equals(filePath.ToLower()))
                    {
                        Trk vtrk = new Trk();
                        gpx.trks.Add(vtrk);
                        vtrk.name = track.Name;
                        vtrk.filePath = track.FilePath;
                        vtrk.isVisible = track.IsVisible;
                        vtrk.trackColor = track.TrackBaseColour;
                        // The cast truncates toward zero, so a width of 2.7 is written as 2.
                        vtrk.trackWidth = (int)track.TrackBaseWidth; // from float
                        vtrk.pausedMillis = track.PausedMillis;
                        vtrk.timeZone = track.TimeZone;
                        vtrk.trkseg = new Trkseg();
                        vtrk.trkseg.trkpts = new List<Trkpt>();
                        int i = 0;
                        foreach (var point in track.Points)
                        {
                            Trkpt trkpt = new Trkpt();
                            trkpt.lat = point.Lat;
                            trkpt.lon = point.Lng;
                            // A Dates list shorter than Points, or a null entry, leaves that point
                            // without a time instead of raising an index error.
                            if (track.Dates.Count > i && track.Dates[i] != null)
                            {
                                trkpt.dateTimeString = track.Dates[i];
                            }
                            // An elevation of exactly 0 counts as none and is left unset.
                            // writeGpxToFile also skips zero elevations, so sea-level points are
                            // written without an ele element.
                            if (track.Eles.Count > i && track.Eles[i] != 0.0)
                            {
                                trkpt.ele = track.Eles[i];
                            }
                            vtrk.trkseg.trkpts.Add(trkpt);
                            i++;
                        }
                    }
                }
            }

            // Routes are collected the same way as tracks, including the index guards on Dates and
            // Eles and the skipping of zero elevations.
            gpx.rtes = new List<Rte>();
            if (mapper.routeFunctions.routes.Routes.Count > 0)
            {
                foreach (Mapper.OverlayObjects.MapperRoute route in mapper.routeFunctions.routes.Routes)
                {
                    if (route.FilePath.ToLower().Equals(filePath.ToLower()))
                    {
                        Rte rte = new Rte();
                        gpx.rtes.Add(rte);
                        rte.name = route.Name;
                        rte.filePath = route.FilePath;
                        rte.isVisible = route.IsVisible;
                        rte.isLocked = route.IsLocked;
                        rte.routeColor = route.RouteBaseColour;
                        // As for tracks, the cast drops the fraction of the float width.
                        rte.routeWidth = (int)route.RouteBaseWidth; // from float
                        rte.pausedMillis = route.PausedMillis;
                        rte.timeZone = route.TimeZone;
                        rte.rtepts = new List<Rtept>();
                        int i = 0;
                        foreach (var point in route.Points)
                        {
                            Rtept rtept = new Rtept();
                            rtept.lat = point.Lat;
                            rtept.lon = point.Lng;
                            if (route.Dates.Count > i && route.Dates[i] != null)
                            {
                                rtept.dateTimeString = route.Dates[i];
                            }
                            if (route.Eles.Count > i && route.Eles[i] != 0.0)
                            {
                                rtept.ele = route.Eles[i];
                            }
                            rte.rtepts.Add(rtept);
                            i++;
                        }
                    }
                }
            }
            // By now the Gpx holds every waypoint, track and route for this path. An empty
            // selection still produces a file with empty metadata.
            writeGpxToFile(gpx);
        }

        /// <summary>
        /// Writes the GPX text by hand so that only non-default extensions appear. Metadata is
        /// chosen by priority: exactly one track, otherwise exactly one route, otherwise the
        /// waypoint defaults. In the first two cases the method overwrites gpx's lock, visibility,
        /// label and symbol fields, so the caller's object changes.
        /// </summary>
        public void writeGpxToFile(Gpx gpx)
        {
            string filePath = gpx.filePath;
            // Where "/" is not the directory separator (Windows), slashes are replaced with
            // spaces, so the file is written to the changed path. gpx.filePath itself keeps the
            // original text.
            if (Path.DirectorySeparatorChar != '/') filePath = filePath.Replace("/", " ");
            // StreamWriter overwrites any existing file, using UTF-8 to match the header. Names,
            // descriptions and extra info are wrapped in CDATA so markup characters survive; the
            // other extension values are written raw.
            var file = new StreamWriter(filePath);

            // The header declares the GPX 1.1 namespace that ReadGpxFile passes to its serializer,
            // so the files written here can be read back.
            file.WriteLine("<?xml version='1.0' encoding='UTF-8'?><gpx version='1.1' creator='MMTracker' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns='http://www.topografix.com/GPX/1/1' xsi:schemaLocation='http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd'>");

            file.WriteLine("<metadata>");
            // With exactly one track, its name and extensions become the file metadata. On read,
            // the track inherits colour, width, visibility, paused time and time zone from that
            // metadata, and the per-track call further down is skipped when there is only one
            // track.
            if (gpx.trks != null && gpx.trks.Count == 1) // single trk if any
            {
                file.WriteLine("<name><![CDATA[" + gpx.trks[0].name + "]]></name>");
                writeTrackExtensions(file, gpx.trks[0]);
                // Waypoints are then written against the defaults that a reader takes from this
                // metadata, so each one that differs keeps its own extension.
                gpx.isLocked = gpx.trks[0].isLocked;
                gpx.isVisible = gpx.trks[0].isVisible;
                // These match what ReadGpxFile assumes when mmtshowlabel and mmtsymbol are absent,
                // so the waypoint comparisons below line up with what a reader will infer.
                gpx.showLabel = false;
                gpx.symbol = "";
            }
            else if (gpx.rtes != null && gpx.rtes.Count == 1) // or single rte if any
            {
                file.WriteLine("<name><![CDATA[" + gpx.rtes[0].name + "]]></name>");
                writeRouteExtensions(file, gpx.rtes[0]);
                gpx.isLocked = gpx.rtes[0].isLocked;
                gpx.isVisible = gpx.rtes[0].isVisible;
                gpx.showLabel = false;
                gpx.symbol = "";
            }
            else if (gpx.wpts != null && gpx.wpts.Count > 0) // or wpt properties if any
            {
                file.WriteLine("<name><![CDATA[" + gpx.name + "]]></name>");
                // Because this flag stays false, no mmtcolor is written in waypoint metadata, and
                // each waypoint's colour is decided on its own below.
                bool colorIsDefault = false; // Can't do default because only got file not waypointMarkers here
                // The extensions block appears only if at least one value differs from the
                // reader's defaults. A symbol of "circle" in any case counts as no symbol.
                if (gpx.isLocked || !gpx.isVisible || colorIsDefault || gpx.showLabel || (gpx.symbol != null && gpx.symbol.Length > 0 && !gpx.symbol.ToLower().Equals("circle")) || (gpx.extraInfo != null && gpx.extraInfo.Length > 0))
                {
                    file.WriteLine("<extensions>");
                    if (gpx.isLocked)
                    {
                        file.WriteLine("<mmtlocked>true</mmtlocked>");
                    }
                    if (!gpx.isVisible)
                    {
                        file.WriteLine("<mmtvisible>false</mmtvisible>");
                    }
                    if (colorIsDefault)
                    {
                        string html = common.ColorToHex(gpx.defaultColor);
                        file.WriteLine("<mmtcolor>" + html + "</mmtcolor>");
                    }
                    if (gpx.showLabel)
                    {
                        file.WriteLine("<mmtshowlabel>true</mmtshowlabel>");
                    }
                    if (gpx.symbol != null && gpx.symbol.Length > 0 && !gpx.symbol.ToLower().Equals("circle"))
                    {
                        file.WriteLine("<mmtsymbol>" + gpx.symbol + "</mmtsymbol>");
                    }
                    if (gpx.extraInfo != null && gpx.extraInfo.Length > 0)
                    {
                        file.WriteLine("<mmtextrainfo><![CDATA[" + gpx.extraInfo + "]]></mmtextrainfo>");
                    }
                    file.WriteLine("</extensions>");
                }
            }
            file.WriteLine("</metadata>");

            // Write Waypoints from Wpts
            if (gpx.wpts != null && gpx.wpts.Count > 0)
            {
                foreach (Wpt wpt in gpx.wpts)
                {
                    // With a single waypoint, its name is replaced by the file name. For example,
                    // one waypoint "Top" in "Summit.gpx" is written as "Summit".
                    if (gpx.wpts.Count == 1) wpt.name = gpx.name; // single points are not data labelled 
                    // Coordinates use 5 decimal places, about 1 m of precision, with a point as the
                    // decimal separator whatever the current culture. Routes and tracks use
                    // ToString("F5") the same way.
                    file.WriteLine("<wpt lat=\"" + String.Format(CultureInfo.InvariantCulture, "{0:0.00000}", wpt.lat) + "\" lon=\"" + String.Format(CultureInfo.InvariantCulture, "{0:0.00000}", wpt.lon) + "\">");
                    file.WriteLine("<name><![CDATA[" + wpt.name + "]]></name>");
                    // The symbol is written only if it is non-empty and differs from the file
                    // symbol. "circle" is also skipped when the file has no symbol. If the file
                    // symbol is "Exclamation", a "Circle" waypoint is written out, or a reader
                    // would give it Exclamation. The final comparison is case-sensitive.
                    if (wpt.sym != null && wpt.sym.Length > 0 && (!wpt.sym.ToLower().Equals("circle") || !String.IsNullOrEmpty(gpx.symbol)) && !wpt.sym.Equals(gpx.symbol))
                    {
                        file.WriteLine("<sym><![CDATA[" + wpt.sym + "]]></sym>");
                    }
                    if (wpt.desc != null && wpt.desc.Length > 0)
                    {
                        file.WriteLine("<desc><![CDATA[" + wpt.desc + "]]></desc>");
                    }
                    bool colorCustom = false;
                    // Traced as grouped: any colour with non-zero red or green passes the first
                    // test, even if it equals the file default. A pure-blue-channel colour such as
                    // (0,0,255) passes only if it differs from gpx.defaultColor, and black never
                    // passes. A passing colour is custom only if it differs from the configured
                    // WaypointColour.
                    if (wpt.waypointColor.R != 0 || wpt.waypointColor.G != 0 || (wpt.waypointColor.B != 0 && wpt.waypointColor != gpx.defaultColor))
                    {
                        // no HTML with Alpha
                        if (wpt.waypointColor != ColorTranslator.FromHtml(Mapper.Properties.Settings.Default.WaypointColour)) colorCustom = true;
                    }
                    // The extensions block is opened only when some value would otherwise be read
                    // back wrongly, given the metadata defaults and the reader's inheritance
                    // rules.
                    if (colorCustom || gpx.isLocked != wpt.isLocked || gpx.isVisible != wpt.isVisible || gpx.showLabel != wpt.showLabel ||
                        (wpt.extraInfo != null && wpt.extraInfo.Length > 0 && !gpx.extraInfo.Equals(wpt.extraInfo)))
                    {
                        file.WriteLine("<extensions>");
                        if (colorCustom)
                        {
                            string html = common.ColorToHex(wpt.waypointColor);
                            file.WriteLine("<mmtcolor>" + html + "</mmtcolor>");
                        }
                        if (gpx.isLocked != wpt.isLocked)
                        { // single waypoint of many with lock state different
                            // Both true and false are written explicitly. A missing value makes
                            // the reader inherit the file setting, which is exactly the value
                            // being overridden here.
                            if (wpt.isLocked) file.WriteLine("<mmtlocked>true</mmtlocked>");
                            if (!wpt.isLocked) file.WriteLine("<mmtlocked>false</mmtlocked>");
                        }
                        if (gpx.isVisible != wpt.isVisible)
                        { // single waypoint of many with visibility state different
                            if (!wpt.isVisible) file.WriteLine("<mmtvisible>false</mmtvisible>");
                            if (wpt.isVisible) file.WriteLine("<mmtvisible>true</mmtvisible>");
                        }
                        if (gpx.showLabel != wpt.showLabel)
                        { // single waypoint of many with show label state different
                            if (!wpt.showLabel) file.WriteLine("<mmtshowlabel>false</mmtshowlabel>");
                            if (wpt.showLabel) file.WriteLine("<mmtshowlabel>true</mmtshowlabel>");
                        }
                        if (wpt.extraInfo != null && wpt.extraInfo.Length > 0 && !gpx.extraInfo.Equals(wpt.extraInfo))
                        {
                            file.WriteLine("<mmtextrainfo><![CDATA[" + wpt.extraInfo + "]]></mmtextrainfo>");
                        }
                        file.WriteLine("</extensions>");
                    }
                    file.WriteLine("</wpt>");
                }
            }

            // Write Routes from Rtes
            if (gpx.rtes != null && gpx.rtes.Count > 0)
            {
                foreach (Rte rte in gpx.rtes)
                {
                    // Every route gets a fixed description naming the writer and its version from
                    // common.version().
                    file.WriteLine("<rte>");
                    file.WriteLine("<name><![CDATA[" + rte.name + "]]></name>");
                    file.WriteLine("<desc><![CDATA[Route created by Mapper " + common.version() + "]]></desc>");
                    // With a single route, its extensions went into the metadata above, unless a
                    // single track took that place, so per-route extensions are written only when
                    // there are several routes.
                    if (gpx.rtes.Count  > 1) writeRouteExtensions(file, rte); // multiple routes, store each extension
                    foreach (Rtept rtept in rte.rtepts)
                    {
                        // Each point goes on one line, with lat/lon fixed to 5 decimals in
                        // invariant culture. Elevation uses the default invariant format, and the
                        // time string is written as stored.
                        string line = "<rtept lat=\"" + rtept.lat.ToString("F5", CultureInfo.InvariantCulture) + "\" lon=\"" + rtept.lon.ToString("F5", CultureInfo.InvariantCulture) + "\">";
                        if (rtept.ele != 0.0) line += "<ele>" + rtept.ele.ToString(CultureInfo.InvariantCulture) + "</ele>";
                        if (rtept.dateTimeString != null && rtept.dateTimeString.Length > 0) line += "<time>" + rtept.dateTimeString + "</time>";
                        line += "</rtept>";
                        file.WriteLine(line);
                    }
                    file.WriteLine("</rte>");
                }
            }

            // Write Tracks from Trks
            if (gpx.trks != null && gpx.trks.Count > 0)
            {
                // Tracks follow the same pattern as routes: a fixed description, per-track
                // extensions only when there are several tracks, and one trkseg holding all
                // points.
                foreach (Trk trk in gpx.trks)
                {
                    file.WriteLine("<trk>");
                    file.WriteLine("<name><![CDATA[" + trk.name + "]]></name>");
                    file.WriteLine("<desc><![CDATA[Track created by Mapper " + common.version() + "]]></desc>");
                    if (gpx.trks.Count > 1) writeTrackExtensions(file, trk); // multiple tracks, store each extension
                    file.WriteLine("<trkseg>");
                    foreach (Trkpt trkpt in trk.trkseg.trkpts)
                    {
                        string line = "<trkpt lat=\"" + trkpt.lat.ToString("F5", CultureInfo.InvariantCulture) + "\" lon=\"" + trkpt.lon.ToString("F5", CultureInfo.InvariantCulture) + "\">";
                        if (trkpt.ele != 0.0) line += "<ele>" + trkpt.ele.ToString(CultureInfo.InvariantCulture) + "</ele>";
                        if (trkpt.dateTimeString != null && trkpt.dateTimeString.Length > 0) line += "<time>" + trkpt.dateTimeString + "</time>";
                        line += "</trkpt>";
                        file.WriteLine(line);
                    }
                    file.WriteLine("</trkseg>");
                    file.WriteLine("</trk>");
                }
            }
            file.WriteLine("</gpx>");

            // Closing the writer flushes buffered text to disk. Until then the file may be
            // incomplete.
            file.Close();
            return;
        }

        /// <summary>
        /// Compares a route against the application's configured route colour and width, and writes
        /// an extensions block only if something differs. Black in any alpha never counts as
        /// changed, and a width of 0 never counts as changed, so both fall back to the settings on
        /// read.
        /// </summary>
        private void writeRouteExtensions(StreamWriter file, Rte route)
        {
            Color routeColour = ColorTranslator.FromHtml(Mapper.Properties.Settings.Default.RouteColour);
            int routeWidth = Mapper.Properties.Settings.Default.RouteWidth;
            bool routeColourChanged = false;
            if (route.routeColor != routeColour && (route.routeColor.R != 0 || route.routeColor.G != 0 || route.routeColor.B != 0)) routeColourChanged = true;
            bool routeWidthChanged = false;
            if (route.routeWidth != routeWidth && (route.routeWidth != 0)) routeWidthChanged = true;
            bool isPaused = false;
            if (route.pausedMillis > 0) isPaused = true;
            bool hasTimeZone = false;
            // timeZone must not be null here, because its Length is read directly.
            if (route.timeZone.Length > 0) hasTimeZone = true;
            if (!route.isVisible || route.isLocked || routeColourChanged || routeWidthChanged || isPaused || hasTimeZone)
            {
                file.WriteLine("<extensions>");

                if (!route.isVisible)
                {
                    // Inside this branch isVisible is false, so this always writes "false".
                    file.WriteLine("<mmtvisible>" + route.isVisible.ToString().ToLower() + "</mmtvisible>");
                }
                if (route.isLocked)
                {
                    file.WriteLine("<mmtlocked>true</mmtlocked>");
                }
                if (routeColourChanged)
                {
                    // A colour with zero alpha takes the alpha of the configured route colour
                    // before conversion, and the route object is updated as well. For example,
                    // ARGB(0,255,0,0) with a configured alpha of 255 is written from
                    // ARGB(255,255,0,0).
                    if (route.routeColor.A == 0)
                    {
                        route.routeColor = Color.FromArgb(routeColour.A, route.routeColor.R, route.routeColor.G, route.routeColor.B);
                    }
                    string html = common.ColorToHex(route.routeColor);
                    file.WriteLine("<mmtcolor>" + html + "</mmtcolor>");
                }

                if (routeWidthChanged)
                {
                    if (route.routeWidth == 0)
                    {
                        file.WriteLine("<mmtwidth>" + routeWidth.ToString() + "</mmtwidth>");
                    }
                    else
                    {
                        file.WriteLine("<mmtwidth>" + route.routeWidth.ToString() + "</mmtwidth>");
                    }
                }

                if (isPaused)
                {
                    file.WriteLine("<mmtpausedmillis>" + route.pausedMillis.ToString() + "</mmtpausedmillis>");
                }

                if (hasTimeZone)
                {
                    file.WriteLine("<mmttimezone>" + route.timeZone + "</mmttimezone>");
                }

                file.WriteLine("</extensions>");
            }
        }

        /// <summary>
        /// Mirrors writeRouteExtensions for tracks, using the configured track colour and width:
        /// black and width 0 count as unchanged, and zero alpha borrows the setting's alpha.
        /// </summary>
        private void writeTrackExtensions(StreamWriter file, Trk track)
        {
            Color trackColour = ColorTranslator.FromHtml(Mapper.Properties.Settings.Default.TrackColour);
            int trackWidth = Mapper.Properties.Settings.Default.TrackWidth;
            bool trackColourChanged = false;
            if (track.trackColor != trackColour && (track.trackColor.R != 0 || track.trackColor.G != 0 || track.trackColor.B != 0)) trackColourChanged = true;
            bool trackWidthChanged = false;
            if (track.trackWidth != trackWidth && (track.trackWidth != 0)) trackWidthChanged = true;
            bool isPaused = false;
            if (track.pausedMillis > 0) isPaused = true;
            bool hasTimeZone = false;
            // timeZone must not be null here, for the same reason as in writeRouteExtensions.
            if (track.timeZone.Length > 0) hasTimeZone = true;

            if (!track.isVisible || track.isLocked || trackColourChanged || trackWidthChanged || isPaused || hasTimeZone)
            {
                file.WriteLine("<extensions>");

                if (!track.isVisible)
                {
                    file.WriteLine("<mmtvisible>" + track.isVisible.ToString().ToLower() + "</mmtvisible>");
                }

                if (track.isLocked)
                {
                    file.WriteLine("<mmtlocked>true</mmtlocked>");
                }

                if (trackColourChanged)
                {
                    if (track.trackColor.A == 0)
                    {
                        // This also changes the track's stored colour, not only the written text.
                        track.trackColor = Color.FromArgb(trackColour.A, track.trackColor.R, track.trackColor.G, track.trackColor.B);
                    }
                    string html = common.ColorToHex(track.trackColor);
                    file.WriteLine("<mmtcolor>" + html + "</mmtcolor>");
                }

                if (trackWidthChanged)
                {
                    if (track.trackWidth == 0)
                    {
                        file.WriteLine("<mmtwidth>" + trackWidth.ToString() + "</mmtwidth>");
                    }
                    else
                    {
                        file.WriteLine("<mmtwidth>" + track.trackWidth.ToString() + "</mmtwidth>");
                    }
                }

                if (isPaused)
                {
                    file.WriteLine("<mmtpausedmillis>" + track.pausedMillis.ToString() + "</mmtpausedmillis>");
                }

                if (hasTimeZone)
                {
                    file.WriteLine("<mmttimezone>" + track.timeZone + "</mmttimezone>");
                }

                file.WriteLine("</extensions>");
            }

            return;
        }

        /// <summary>
        /// Appends one new route per track to gpx.rtes, which must already exist, then empties
        /// gpx.trks. It returns the same Gpx object it was given. Each new route is locked whatever
        /// the track's state, and each point gets fresh Rtept objects with position, time and
        /// elevation copied.
        /// </summary>
        public Gpx convertTracksToRoutes(Gpx gpx)
        {
            foreach (Trk trk in gpx.trks)
            {
                Rte rte = new Rte();
                rte.name = trk.name;
                rte.filePath = trk.filePath;
                rte.isLocked = true;
                rte.isVisible = trk.isVisible;
                rte.isReadOnly = trk.isReadOnly;
                rte.routeColor = trk.trackColor;
                rte.routeWidth = trk.trackWidth;
                rte.pausedMillis = trk.pausedMillis;
                rte.timeZone = trk.timeZone;
                rte.rtepts = new List<Rtept>();
                foreach (Trkpt trkpt in trk.trkseg.trkpts)
                {
                    Rtept rtept = new Rtept();
                    rtept.lat = trkpt.lat;
                    rtept.lon = trkpt.lon;
                    // The date setter keeps the time in dateTimeString, so the point keeps its time.
                    rtept.date = trkpt.dateTimeString;
                    rtept.ele = trkpt.ele;
                    rte.rtepts.Add(rtept);
                }
                gpx.rtes.Add(rte);
            }
            // The tracks are removed so the caller sees only the converted routes in this Gpx.
            gpx.trks.Clear(); // Clear tracks so not converted back yet as gpx track not loaded

            return gpx;
        }

        /// <summary>
        /// Reverse of convertTracksToRoutes: each route becomes a track with one segment, appended
        /// to gpx.trks, and then gpx.rtes is emptied. The route's lock state is not copied to the
        /// track.
        /// </summary>
        public Gpx convertRoutesToTracks(Gpx gpx)
        {
            foreach (Rte rte in gpx.rtes)
            {
                Trk trk = new Trk();
                trk.name = rte.name;
                trk.filePath = rte.filePath;
                trk.isVisible = rte.isVisible;
                trk.isReadOnly = rte.isReadOnly;
                trk.trackColor = rte.routeColor;
                trk.pausedMillis = rte.pausedMillis;
                trk.timeZone = rte.timeZone;
                trk.trackWidth = rte.routeWidth;
                trk.trkseg = new Trkseg();
                trk.trkseg.trkpts = new List<Trkpt>();
                foreach (Rtept rtept in rte.rtepts)
                {
                    Trkpt trkpt = new Trkpt();
                    trkpt.lat = rtept.lat;
                    trkpt.lon = rtept.lon;
                    // The date setter keeps the time in dateTimeString, so the point keeps its time.
                    trkpt.date = rtept.dateTimeString;
                    trkpt.ele = rtept.ele;
                    trk.trkseg.trkpts.Add(trkpt);
                }
                // Routes carry no distance, so it is computed from the new points, as ReadGpxFile
                // does for loaded tracks.
                trk.trackDistance = mapper.trackFunctions.trackDistance(trk.trkseg.trkpts);
                gpx.trks.Add(trk);
            }
            gpx.rtes.Clear(); // Clear routes so not converted back yet as gpx track not loaded

            return gpx;
        }

        /// <summary>
        /// Converts WGS84 latitude and longitude to Cartesian form, shifts it to OSGB36 with
        /// Etrs89ToOsgb36 (treating WGS84 as ETRS89), and projects it onto the British National
        /// Grid on the Airy 1830 ellipsoid. It returns an empty string when no grid square is found
        /// for the result.
        /// </summary>
        public string getGridRef(GMap.NET.PointLatLng position)
        {
            string gridRef = "";

            GeoUK.Coordinates.Cartesian wgs84Cartesian = GeoUK.Convert.ToCartesian(new GeoUK.Ellipsoids.Wgs84(), new GeoUK.Coordinates.LatitudeLongitude(position.Lat, position.Lng));
            GeoUK.Coordinates.Cartesian osgb36Cartesian = GeoUK.Transform.Etrs89ToOsgb36(wgs84Cartesian);
            var easting_northing = GeoUK.Convert.ToEastingNorthing(new GeoUK.Ellipsoids.Airy1830(), new GeoUK.Projections.BritishNationalGrid(), osgb36Cartesian);
            string bng = LatLonConversions.GetBngSquare(easting_northing.Easting, easting_northing.Northing);
            // The square text is checked only after its spaces are removed, so an all-blank result
            // counts as outside the grid.
            bng = bng.Replace(" ", "");
            if (bng.Length > 0)
            {
                gridRef = LatLonConversions.MapReference(new EastingNorthing(easting_northing.Easting, easting_northing.Northing));
            }
            else
            {
                gridRef = "";
            }

            return gridRef;
        }
    }
}
