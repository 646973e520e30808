/*
 * Loads GPX tracks onto a GMap control and keeps them as routes in a single overlay with the id
 * "tracks", which the constructor finds or creates. drawAllTracks scans a folder for .gpx files
 * and skips any file whose relative path has a segment starting with an underscore. It passes
 * every other file to drawTrack, which reads the file, turns routes into tracks when the file has
 * none, builds a MapperTrack for each track through createAndDisplayTrack, and hands any waypoints
 * to the waypoint functions. The overlay's route list is the shared state: names are matched
 * case-insensitively, so adding a track replaces any existing track with the same name. Pen and
 * visibility changes are written back to the track's file.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using Mapper.OverlayObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using static Mapper.Gpx.XmlSerializeGpx;

// Methods, for Tracks

namespace Mapper.Gpx {
    public class TrackFunctions {

        /// <summary>
        /// Supplies the map control and progress bar, and gives access to the gpx, waypoint, marker
        /// and route function objects this class calls.
        /// </summary>
        private Form1 mapper = null;
        private Common.Common common = null;
        private GMapControl gmap = null;
        /// <summary>
        /// Holds the route list where each MapperTrack is stored; findTrackByName casts every entry
        /// to MapperTrack.
        /// </summary>
        public GMapOverlay tracks = null;
        private string overlayName = "tracks";

        /// <summary>
        /// The starting pen is fully transparent with width 0, so a track whose file gives neither
        /// a colour nor a width draws invisibly.
        /// </summary>
        private Color baseColour = ColorTranslator.FromHtml("#00000000");       // transparent
        private int baseWidth = 0;

        // Init
        public TrackFunctions(Form1 form1) {
            this.mapper = form1;
            // The form's map control must already exist, because findTracksOverlay searches its
            // overlays.
            this.gmap = mapper._gMap;
            this.common = new Common.Common(gmap);
            this.tracks = findTracksOverlay();
        }

        // Overlay
        public GMapOverlay findTracksOverlay() {
            foreach (GMapOverlay go in gmap.Overlays) {
                // The id match is exact and case-sensitive, and the first match is reused, so the
                // map keeps one "tracks" overlay however many instances exist.
                if (go.Id.Equals(overlayName)) return go;
            }

            GMapOverlay results = new GMapOverlay(overlayName);
            results.IsHitTestVisible = true;            // Allow for context menu
            gmap.Overlays.Add(results);
            return results;
        }

        // For List Routes Form / Screen Coordinates
        public void drawAllTracks(string tracksDir, bool includeHidden) {
            // Update the progress bar
            bool showProgress = false;
            if (mapper.textProgressBar != null && mapper.textProgressBar.Visible) {
                // These files are counted only to size the progress bar, using the same search
                // option as the loop below, so Maximum also counts the underscore-hidden files the
                // loop skips.
                string[] files = Directory.GetFiles(tracksDir, "*.gpx", Properties.Settings.Default.ReadTracksSubdirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                mapper.textProgressBar.Minimum = 0;
                mapper.textProgressBar.Maximum = files.Length;
                showProgress = true;
            }

            // Loop all the gpx files and add the waypoints to the overlay
            int count = 0;
            DirectoryInfo info = new DirectoryInfo(tracksDir);
            // The ReadTracksSubdirs setting decides whether files in subfolders are read.
            FileInfo[] gpxFiles = info.GetFiles("*.gpx", Properties.Settings.Default.ReadTracksSubdirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            foreach (FileInfo file in gpxFiles) {
                // Process any directories starting with an underscore (_) as hidden
                bool isOk = true;
                // Every segment of the path below the tracks folder is checked, so an underscore
                // in any of its folders counts, and in the file name itself, e.g. "_old.gpx".
                string[] subDirs = file.FullName.Substring(info.FullName.Length).Split(Path.DirectorySeparatorChar);
                // For tracks folder C:\T and file C:\T\_old\a.gpx, the remainder "\_old\a.gpx"
                // splits into "", "_old" and "a.gpx"; the empty first segment passes, but "_old"
                // marks the file hidden.
                foreach (string subDir in subDirs) {
                    if (subDir.StartsWith("_")) isOk = false;
                }

                if (isOk) {
                    // Update the progress bar
                    if (showProgress) {
                        // The guard keeps Value within Maximum. Because count goes up after Value
                        // is set, the bar shows how many files finished before this one.
                        if (count <= mapper.textProgressBar.Maximum) mapper.textProgressBar.Value = count;
                        mapper.textProgressBar.CustomText = "Reading Track '" + Path.GetFileName(file.FullName) + "'";
                        count++;
                    }

                    drawTrack(file.FullName, includeHidden);
                }
            }

            // Update the progress bar
            if (showProgress) {
                // After the loop, count is the number of files drawn, so the bar fills completely
                // only when no file was skipped.
                if (count <= mapper.textProgressBar.Maximum) mapper.textProgressBar.Value = count;
                mapper.textProgressBar.CustomText = "All Tracks Read";
            }
        }

        /// <summary>
        /// Returns null when the file is missing, unreadable, or has neither routes nor tracks.
        /// Otherwise it returns the displayed tracks, which can be an empty list when every track
        /// is hidden and includeHidden is false.
        /// </summary>
        public List<MapperTrack> drawTrack(string trackFile, bool includeHidden) {
            if (!File.Exists(trackFile)) return null;

            // Create the GPX
            XmlSerializeGpx.Gpx gpx = mapper.gpxFunctions.ReadGpxFile(trackFile);
            if (gpx == null || (gpx.rtes.Count == 0 && gpx.trks.Count == 0)) return null;

            // Always Convert route to track if required
            if (gpx.trks.Count == 0) gpx = mapper.gpxFunctions.convertRoutesToTracks(gpx);

            // Create the Track List - NOTE There may be more than one Track in this file
            List<MapperTrack> results = new List<MapperTrack>();            // Function Result
            foreach (Trk track in gpx.trks) {
                // The path is set before the hidden check so that createAndDisplayTrack can match
                // existing tracks by file and name.
                track.filePath = trackFile;

                // Check if hidden and requested to be show
                if (!includeHidden && !track.isVisible) continue;

                // Create and display the Track
                MapperTrack toAdd = createAndDisplayTrack(track);
                results.Add(toAdd);
            }

            // Create the Waypoint, if required
            foreach (Wpt wpt in gpx.wpts) {
                // Check if hidden and requested to be show
                if (includeHidden || wpt.isVisible) {
                    bool showMarkerName = false;
                    // Marker names are shown only when the file has more than one waypoint, so a
                    // file with one waypoint gets an unnamed marker.
                    if (gpx.wpts.Count > 1) showMarkerName = true;
                    PointLatLng pos = new PointLatLng(wpt.lat, wpt.lon);
                    // Waypoints are filtered on their own visibility, apart from whether the
                    // file's tracks were shown.
                    mapper.waypointFunctions.createAndDisplayWaypoint(pos, wpt.name, trackFile, wpt.desc, wpt.isVisible, wpt.isLocked, wpt.showLabel, wpt.waypointColor, wpt.sym, wpt.desc, showMarkerName, false, wpt.extraInfo);
                }
            }


            return results;
        }

        // Utility
        public MapperTrack createAndDisplayTrack(Trk gpxTrack) {
            // Create the Track
            List<PointLatLng> points = new List<PointLatLng>();
            List<string> dts = new List<string>();
            List<double> elevations = new List<double>();
            // Points come from the single trkseg, and the three lists share indexes, so entry i in
            // points, dts and elevations describes the same track point.
            foreach (Trkpt t in gpxTrack.trkseg.trkpts) {
                points.Add(new PointLatLng(t.lat, t.lon));
                dts.Add(t.dateTimeString);
                elevations.Add(t.ele);
            }

            // Check if the Track exists already
            foreach (MapperTrack mappertrack in tracks.Routes) {
                // An existing track is returned unchanged, not restyled, only when both file path
                // and name match exactly with case.
                if (mappertrack.FilePath.Equals(gpxTrack.filePath) && mappertrack.Name.Equals(gpxTrack.name)) {
                    return mappertrack;         // Use this ... Should never get here, preventing errors
                }
            }

            // New Track
            MapperTrack result = new MapperTrack(mapper, points, dts, elevations, gpxTrack.pausedMillis, gpxTrack.timeZone, gpxTrack.name, gpxTrack.filePath);
            result.IsHitTestVisible = true;             // Allow for context menu
            result.IsVisible = gpxTrack.isVisible;
            result.IsReadonly = gpxTrack.isReadOnly;

            // Base Colours for the Start Up
            result.Stroke = new Pen(baseColour, baseWidth);
            // After each styling step below, TrackBaseColour and TrackBaseWidth are kept equal to
            // the stroke's colour and width.
            result.TrackBaseColour = baseColour;
            result.TrackBaseWidth = baseWidth;
            
            // Change Colours, Widths ...
            if (!gpxTrack.trackColor.Name.Equals("0")) {
                // A track colour whose Name is "0" counts as unset and keeps the transparent base.
                result.Stroke = new Pen(gpxTrack.trackColor, result.Stroke.Width);
                result.TrackBaseColour = result.Stroke.Color;
                result.TrackBaseWidth = result.Stroke.Width;
            }
            // A width of 0 counts as unset. Colour is applied before width, so a file giving red
            // and width 3 ends with a red pen of width 3.
            if (gpxTrack.trackWidth != 0) {
                result.Stroke = new Pen(result.Stroke.Color, gpxTrack.trackWidth);
                result.TrackBaseColour = result.Stroke.Color;
                result.TrackBaseWidth = result.Stroke.Width;
            }

            // Remove any existing Overlay tracks with the same name
            MapperTrack gr = findTrackByName(result.Name);
            // This lookup ignores case and file path, so a same-named track from another file is
            // replaced; addTrackToCache repeats the check.
            if (gr != null) { removeTrackFromCache(gr); }

            // Add the track to the overlay
            addTrackToCache(result);

            return result;
        }

        //
        // Tracks Methods -- Tracks are RWs in the Overlay
        //

        public void addTrackToCache(MapperTrack track) {
            // Replacing by case-insensitive name keeps the overlay free of names differing only in
            // case, for tracks added here.
            MapperTrack rt = findTrackByName(track.Name);
            if (rt != null) { removeTrackFromCache(rt); }

            tracks.Routes.Add(track);
        }

        public MapperTrack removeTrackFromCache(MapperTrack track) {
            if (track != null) tracks.Routes.Remove(track);
            // Always returns null, whether or not the track was in the overlay.
            return null;
        }

        public void deleteTrack(MapperTrack selectedTrack) {
            if (selectedTrack != null) {
                // The path is read before removal. The file is then deleted from disk for good,
                // and a missing file is silently ignored.
                string path = selectedTrack.FilePath;
                removeTrackFromCache(selectedTrack);
                
                // Check if file already exists. If yes, delete it.
                if (File.Exists(path)) {
                    File.Delete(path);
                }
            }
        }

        public Boolean trackExist(string trackName) {
            GMapRoute track = findTrackByName(trackName);
            if (track != null) {
                return true;
            }
            return false;
        }

        public MapperTrack findTrackByName(String trackName) {
            // Scans in order and returns the first case-insensitive match; a null trackName would
            // throw at ToLower.
            for (int route = 0; route <= tracks.Routes.Count - 1; route++) {
                MapperTrack rt = (MapperTrack)tracks.Routes[route];
                if (rt.Name.ToLower().Equals(trackName.ToLower())) {
                    return rt;
                }
            }
            return null;
        }

        public void changePen(MapperTrack track, Color color, int width) {
            track.Stroke = new Pen(color, width);
            track.TrackBaseColour = color;
            track.TrackBaseWidth = width;
            // The colour and width are changed first so that writing the file saves them.
            mapper.gpxFunctions.writeGpxFile(track.FilePath);
        }

        public void hideTrack(MapperTrack selectedTrack, bool isVisible) {
            if (selectedTrack == null) return;
            
            if (selectedTrack != null) {
                selectedTrack.IsVisible = isVisible;
                // The new visibility is saved to the track's file before the route markers are
                // shown or hidden to match.
                mapper.gpxFunctions.writeGpxFile(selectedTrack.FilePath);
                mapper.markerFunctions.hideRouteMarkers(selectedTrack, isVisible); 
            }
        }

        public void hideAllTracks(bool trackVisible) {
            foreach (MapperTrack mappertrack in tracks.Routes) {
                // Only tracks whose visibility differs are changed, so unchanged tracks cause no
                // file write.
                if (mappertrack.IsVisible != trackVisible) {
                    hideTrack(mappertrack, trackVisible);
                }
            }
        }

        public string convertToRoute(MapperTrack selectedTrack) {
            // Convert to a Route
            var gr = new MapperRoute(mapper, selectedTrack.Points, selectedTrack.Dates, selectedTrack.Eles, selectedTrack.PausedMillis, selectedTrack.TimeZone, selectedTrack.Name, selectedTrack.FilePath);
            // A "TR_" prefix becomes "RT_", so "TR_Walk" becomes "RT_Walk" and is saved as
            // RoutesDir\RT_Walk.gpx; other names are kept as they are.
            if(gr.Name.StartsWith("TR_")) gr.Name = "RT_" + gr.Name.Substring(3);
            gr.FilePath = Properties.Settings.Default.RoutesDir + @"\" + gr.Name + ".gpx";
            gr.IsVisible = true;
            // The new route reuses the track's points, dates, elevations and timing, and starts
            // out visible and locked.
            gr.IsLocked = true;

            // Add the route to the overlay
            mapper.routeFunctions.addRouteToCache(gr);

            // Write the file
            mapper.gpxFunctions.writeGpxFile(gr.FilePath);

            // Returns the path of the route file just written.
            return gr.FilePath;
        }

        public void clearAllTracks() {
            // Empties the overlay but leaves it attached to the map, so later adds reuse it.
            tracks.Clear();
        }

        public double trackDistance(List<Trkpt> trackpoints) {
            double dist = 0.0;
            // Adds up the projection distance of each pair of consecutive points; fewer than two
            // points gives 0.
            for (int i = 1; i < trackpoints.Count; i++) {
                PointLatLng p1 = new PointLatLng(trackpoints[i-1].lat, trackpoints[i-1].lon);
                PointLatLng p2 = new PointLatLng(trackpoints[i].lat, trackpoints[i].lon);
                dist += GMap.NET.MapProviders.GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
            }
            return dist;
        }

        public List<Graph.RouteGraphPoint> getGraphPoints(Trk track) {
            double totalDistance = 0.0;
            List<Graph.RouteGraphPoint> results = new List<Graph.RouteGraphPoint>();
            // The distance is cumulative and the first point gets 0. For example, legs of 1.2 and
            // 0.8 give graph distances 0, 1.2 and 2.0, each paired with that point's elevation.
            for (int i = 0; i < track.trkseg.trkpts.Count; i++) {
                if (i != 0) {
                    PointLatLng p1 = new PointLatLng(track.trkseg.trkpts[i-1].lat, track.trkseg.trkpts[i-1].lon);
                    PointLatLng p2 = new PointLatLng(track.trkseg.trkpts[i].lat, track.trkseg.trkpts[i].lon);
                    totalDistance += GMap.NET.MapProviders.GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
                }
                Graph.RouteGraphPoint grp = new Graph.RouteGraphPoint(track.trkseg.trkpts[i].lat, track.trkseg.trkpts[i].lon, totalDistance, track.trkseg.trkpts[i].ele);
                results.Add(grp);
            }
            return results;
        }
    }
}
