/*
 * Checks the Tracks list window against GPX files written into a fresh TestHome. Each test writes
 * tracks (or a route) with Gpx, starts the main window and opens a TracksPopUp on a chosen row
 * through Open. It then presses the window's buttons by their control names and checks the map
 * objects, the settings and the files on disk. Any press that may show a message box or a dialog
 * runs while an Answers object is alive, so a modal box is answered instead of stopping the test.
 * The USB tests point the program at a fake device tree made by TestHome.Phone.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GMap.NET;
using Mapper.Markers;
using Mapper.OverlayObjects;
using Mapper.Popups;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    public class TracksPopUpTests
    {
        // 2 x 0.01 degrees north: 2.23 km.
        const string Ride = "<trk><name>TR_Ride</name><trkseg><trkpt lat=\"51.0\" lon=\"-1.3\"/><trkpt lat=\"51.01\" lon=\"-1.3\"/>" +
            "<trkpt lat=\"51.02\" lon=\"-1.3\"/></trkseg></trk>";
        /// <summary>
        /// Sorts before TR_Ride and carries its own colour as #AARRGGBB: FF alpha, 00 red, 00
        /// green, FF blue, which the list is expected to show as Color.Blue. Its two points run
        /// east-west along one latitude.
        /// </summary>
        const string Alpha = "<trk><name>TR_Alpha</name><extensions><mmtcolor>#FF0000FF</mmtcolor></extensions><trkseg>" +
            "<trkpt lat=\"51.05\" lon=\"-1.35\"/><trkpt lat=\"51.05\" lon=\"-1.25\"/></trkseg></trk>";

        /// <summary>
        /// Controls.Find with true searches nested children at any depth; [0] takes the first match
        /// and throws when no control has that name, so a renamed control fails the test here.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The button's Click handlers run before PerformClick returns, so the asserts that follow
        /// see their effects.
        /// </summary>
        static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// No track name is passed, so the rows come up unselected and SelectedIndex picks the one
        /// the buttons act on. Rows are sorted by name, so with both files present row 0 is
        /// TR_Alpha and row 1 is TR_Ride.
        /// </summary>
        static TracksPopUp Open(Form1 mapper, int row)
        {
            TracksPopUp popup = new TracksPopUp(mapper, null);
            popup.Show();
            Find<ListBox>(popup, "tracksListBox").SelectedIndex = row;
            return popup;
        }

        static string[] Listed(TracksPopUp popup)
        {
            // Each row is cast to TrackFile, so the list is expected to hold only TrackFile items;
            // Text is the name shown.
            return Find<ListBox>(popup, "tracksListBox").Items.Cast<TracksPopUp.TrackFile>().Select(t => t.Text).ToArray();
        }

        /// <summary>
        /// TR_Ride is written first, yet TR_Alpha is listed first, so the order comes from sorting
        /// and not from file creation.
        /// </summary>
        [Fact]
        public void ListShowsTracksSortedInTheirColoursAndTheSelectedOnesLength()
        {
            using (TestHome home = new TestHome())
            {
                home.Gpx(home.TracksDir, "TR_Ride", Ride);
                home.Gpx(home.TracksDir, "TR_Alpha", Alpha);
                using (TracksPopUp popup = Open(home.Start(), 1))
                {
                    Assert.Equal(new[] { "TR_Alpha", "TR_Ride" }, Listed(popup));
                    // The first row is TR_Alpha, whose colour comes from its mmtcolor extension.
                    Assert.Equal(Color.Blue.ToArgb(), Find<ListBox>(popup, "tracksListBox").Items.Cast<TracksPopUp.TrackFile>().First().color.ToArgb());
                    Assert.Equal("Tracks (2)", popup.Text);
                    // Row 1 is TR_Ride: three points and 0.02 degrees of latitude. The same length
                    // is given as 2.23 km and as 1.38 miles, both to two places.
                    Assert.Equal("Points 3 Distance 2.23 km 1.38 miles", Find<Label>(popup, "trackInfo").Text);
                }
            }
        }

        /// <summary>
        /// The location marker "Here" is added first, so the buttons work on a map that also holds
        /// an unrelated marker.
        /// </summary>
        [Fact]
        public void HideShowAndGotoChangeTheMapAndTheFiles()
        {
            using (TestHome home = new TestHome())
            {
                string ride = home.Gpx(home.TracksDir, "TR_Ride", Ride);
                string alpha = home.Gpx(home.TracksDir, "TR_Alpha", Alpha);
                Form1 mapper = home.Start();
                MapperTrack track = mapper.trackFunctions.findTrackByName("TR_Ride");
                mapper.markerFunctions.createLocationMarker(new PointLatLng(51.0, -1.2), "Here");
                using (TracksPopUp popup = Open(mapper, 1))
                using (new Answers())
                {
                    // Row 1 is TR_Ride, the same object held in track.
                    Click(popup, "hideButton");
                    Assert.False(track.IsVisible);
                    Assert.Contains("<mmtvisible>false</mmtvisible>", File.ReadAllText(ride));
                    Assert.Equal("Show Track", Find<Button>(popup, "hideButton").Text);
                    Click(popup, "showAllButton");
                    Assert.All(mapper.trackFunctions.tracks.Routes, t => Assert.True(t.IsVisible));
                    // After Show All the file has no mmtvisible element at all: visible is written
                    // by leaving the element out, not as true.
                    Assert.DoesNotContain("mmtvisible", File.ReadAllText(ride));
                    Click(popup, "hideAllButton");
                    Assert.All(mapper.trackFunctions.tracks.Routes, t => Assert.False(t.IsVisible));
                    Assert.Contains("<mmtvisible>false</mmtvisible>", File.ReadAllText(alpha));

                    // The tracks are all hidden here. Goto is expected to make the selected track
                    // visible again and to centre the map on its first point (51.0, -1.3), not on
                    // its middle.
                    Click(popup, "gotoButton");
                    Assert.Equal(new PointLatLng(51.0, -1.3), mapper._gMap.Position);
                    Assert.True(track.IsVisible);
                }
            }
        }

        /// <summary>
        /// Row 0 is TR_Alpha, so Delete removes TR_Alpha.gpx and its row, and any confirmation box
        /// is accepted with its first button.
        /// </summary>
        [Fact]
        public void DeleteRenamePropertiesAndDefaultColour()
        {
            using (TestHome home = new TestHome())
            {
                string ride = home.Gpx(home.TracksDir, "TR_Ride", Ride);
                string alpha = home.Gpx(home.TracksDir, "TR_Alpha", Alpha);
                Form1 mapper = home.Start();
                using (TracksPopUp popup = Open(mapper, 0))
                using (new Answers())
                {
                    Click(popup, "deleteButton");
                    Assert.False(File.Exists(alpha));
                    Assert.Equal(new[] { "TR_Ride" }, Listed(popup));
                }

                MapperTrack track = mapper.trackFunctions.findTrackByName("TR_Ride");
                // Renaming writes TR_Trip.gpx with the new name inside and removes TR_Ride.gpx, so
                // the later steps read the track from trip.
                TrackNamePopUp name = new TrackNamePopUp(mapper, track);
                name.Show();
                Find<TextBox>(name, "trackNameTextBox").Text = "TR_Trip";
                Click(name, "okButton");
                string trip = Path.Combine(home.TracksDir, "TR_Trip.gpx");
                Assert.False(File.Exists(ride));
                Assert.Equal("TR_Trip", mapper.gpxFunctions.ReadGpxFile(trip).trks[0].name);

                // The chosen colour lives in a private field of the properties window, so it is
                // written by reflection before OK applies it together with the width.
                FieldInfo colour = typeof(TrackPropertiesPopUp).GetField("colour", BindingFlags.NonPublic | BindingFlags.Instance);
                TrackPropertiesPopUp properties = new TrackPropertiesPopUp(mapper, track);
                properties.Show();
                colour.SetValue(properties, Color.Green);
                Find<NumericUpDown>(properties, "widthUpDown").Value = 9;
                Click(properties, "okButton");
                Assert.Equal(Color.Green.ToArgb(), track.TrackBaseColour.ToArgb());
                // Read back as the next start reads it.
                Gpx.XmlSerializeGpx.Trk saved = mapper.gpxFunctions.ReadGpxFile(trip).trks[0];
                // The colour and width are checked in the file as well as on the map object, and
                // the list reopened below shows the new colour for the only row left.
                Assert.Equal(Color.Green.ToArgb(), saved.trackColor.ToArgb());
                Assert.Equal(9, saved.trackWidth);
                using (TracksPopUp popup = Open(mapper, 0))
                    Assert.Equal(Color.Green.ToArgb(), Find<ListBox>(popup, "tracksListBox").Items.Cast<TracksPopUp.TrackFile>().Single().color.ToArgb());

                TrackPropertiesPopUp defaults = new TrackPropertiesPopUp(mapper);
                defaults.Show();
                // ARGB C0, 00, 80, 00 is expected to be stored as "#C0008000", in the same
                // #AARRGGBB form the files use.
                colour.SetValue(defaults, Color.FromArgb(0xC0, 0, 0x80, 0));
                Find<NumericUpDown>(defaults, "widthUpDown").Value = 5;
                Click(defaults, "okButton");
                // Reload rereads the saved settings, so these asserts pass only if OK saved the
                // defaults and did not just set them in memory.
                Settings.Default.Reload();
                Assert.Equal("#C0008000", Settings.Default.TrackColour);
                Assert.Equal(5, Settings.Default.TrackWidth);
            }
        }

        /// <summary>
        /// Converting TR_Ride is expected to write RT_Ride.gpx to the Routes folder with one route
        /// of three points. The route is drawn with one routepoint marker per point, whose Parent
        /// is the route name. The track is then hidden both on the map and in its file.
        /// </summary>
        [Fact]
        public void ConvertWritesAndDrawsTheRouteAndHidesTheTrack()
        {
            using (TestHome home = new TestHome())
            {
                string ride = home.Gpx(home.TracksDir, "TR_Ride", Ride);
                Form1 mapper = home.Start();
                using (TracksPopUp popup = Open(mapper, 0))
                using (new Answers())
                    Click(popup, "convertButton");

                Assert.Equal(3, mapper.gpxFunctions.ReadGpxFile(Path.Combine(home.RoutesDir, "RT_Ride.gpx")).rtes.Single().rtepts.Count);
                Assert.True(mapper.routeFunctions.findRoute("RT_Ride").IsVisible);
                Assert.Equal(3, mapper.markerFunctions.markers.Markers.OfType<RoutepointMarker>().Count(m => m.Parent == "RT_Ride"));
                Assert.False(mapper.trackFunctions.findTrackByName("TR_Ride").IsVisible);
                Assert.Contains("<mmtvisible>false</mmtvisible>", File.ReadAllText(ride));
            }
        }

        [Fact]
        public void LoadSelectsATrackFromAnywhereAndRefreshAndSubdirsReloadTheFolder()
        {
            using (TestHome home = new TestHome())
            {
                home.Gpx(home.TracksDir, "TR_Ride", Ride);
                // This file lies outside the Tracks folder, so only the Load button can bring it
                // into the list.
                string far = home.Gpx(home.Dir, "TR_Alpha", Alpha);
                // The same three points under another name, in a subfolder that is read only once
                // readSubdirs is checked.
                home.Gpx(Directory.CreateDirectory(Path.Combine(home.TracksDir, "sub")).FullName, "TR_Sub", Ride.Replace("TR_Ride", "TR_Sub"));
                using (TracksPopUp popup = Open(home.Start(), 0))
                using (new Answers(dialog => Answers.OpenFile(dialog, far)))
                {
                    // The Answers handler types far's path into the file dialog and presses Open.
                    // The loaded file is then listed with the folder's own track and selected.
                    Click(popup, "loadButton");
                    Assert.Equal(new[] { "TR_Alpha", "TR_Ride" }, Listed(popup));
                    Assert.Equal("TR_Alpha", Find<ListBox>(popup, "tracksListBox").Text);

                    // Refresh rereads only the Tracks folder, so the track loaded from elsewhere
                    // drops out.
                    Click(popup, "refreshButton");
                    Assert.Equal(new[] { "TR_Ride" }, Listed(popup));
                    // Checking the box reloads the list by itself, with no Refresh press, and adds
                    // TR_Sub from the subfolder.
                    Find<CheckBox>(popup, "readSubdirs").Checked = true;
                    Assert.Equal(new[] { "TR_Ride", "TR_Sub" }, Listed(popup));
                    Assert.Equal("Tracks (2)", popup.Text);
                }
                // With subfolders read, opening on a track's name selects it.
                using (TracksPopUp popup = new TracksPopUp(home.Mapper, "TR_Sub"))
                {
                    // The window is never shown here, so the selection is expected to be made
                    // already when it is constructed.
                    Assert.Equal("TR_Sub", Find<ListBox>(popup, "tracksListBox").Text);
                }
            }
        }

        [Fact]
        public void PushAndPullRefuseExistingNamesAndShareMailsTheFile()
        {
            using (TestHome home = new TestHome())
            {
                // Phone points MEDIADEVICES_ROOT at a folder tree under Dir, and the two settings
                // below make that tree's tracks folder the device target.
                string phone = Path.Combine(home.Phone(), "tracks");
                Settings.Default.UsbTracksDevice = "Pixel";
                Settings.Default.UsbTracksDir = @"\Internal storage\GPX\tracks";
                string ride = home.Gpx(home.TracksDir, "TR_Ride", Ride);
                string alpha = home.Gpx(home.TracksDir, "TR_Alpha", Alpha);
                // The phone's TR_Ride.gpx holds only a marker comment, so any overwrite in either
                // direction can be detected by its text.
                home.Gpx(phone, "TR_Ride", "<!-- phone's own -->");
                home.Gpx(phone, "TR_Far", Alpha.Replace("TR_Alpha", "TR_Far"));
                // The dialog handler reads pull when a list dialog appears, so setting it before
                // each Pull press chooses the entry the dialog returns.
                string pull = null;
                using (TracksPopUp popup = Open(home.Start(), 0))
                using (new Answers(dialog =>
                {
                    Find<ListBox>(dialog, "gpxListBox").SelectedItem = pull;
                    Click(dialog, "buttonOK");
                }))
                {
                    Click(popup, "pushButton");
                    // Row 0 is TR_Alpha, and pushing it copies the file to the device unchanged.
                    Assert.Equal(File.ReadAllText(alpha), File.ReadAllText(Path.Combine(phone, "TR_Alpha.gpx")));
                    Find<ListBox>(popup, "tracksListBox").SelectedIndex = 1;
                    // Row 1 is TR_Ride, which already exists on the device, so the push is refused
                    // and the phone's copy keeps its text.
                    Click(popup, "pushButton");
                    Assert.Contains("phone's own", File.ReadAllText(Path.Combine(phone, "TR_Ride.gpx")));
                    // A push whose local file is gone leaves the device's file of that name.
                    Assert.False(Common.UsbUtilities.pushTrack(Path.Combine(home.TracksDir, "TR_Gone.gpx"), "TR_Ride"));
                    Assert.Contains("phone's own", File.ReadAllText(Path.Combine(phone, "TR_Ride.gpx")));

                    pull = "TR_Ride";
                    Click(popup, "pullButton");
                    // Pulling TR_Ride is refused because a local file of that name exists, so the
                    // local file keeps its track.
                    Assert.DoesNotContain("phone's own", File.ReadAllText(ride));
                    pull = "TR_Far";
                    Click(popup, "pullButton");
                    Assert.True(File.Exists(Path.Combine(home.TracksDir, "TR_Far.gpx")));
                    // A pulled file is added to the Tracks folder and selected; the list is now
                    // TR_Alpha, TR_Far, TR_Ride.
                    Assert.Equal("TR_Far", Find<ListBox>(popup, "tracksListBox").Text);

                    string outbox = Path.Combine(home.Dir, "outbox");
                    Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
                    // Row 2 is TR_Ride, after TR_Far joined the list.
                    Find<ListBox>(popup, "tracksListBox").SelectedIndex = 2;
                    Click(popup, "shareButton");
                    string mail = File.ReadAllText(Directory.GetFiles(outbox).Single());
                    Assert.Contains("Subject: Shared Track 'TR_Ride'", mail);
                    Assert.Contains("Please find attached track 'TR_Ride' which I have shared with you", mail);
                    // Only the first 60 characters of the file's base64 are checked. That run is
                    // short enough to stay on one line if the mail wraps its encoded attachment.
                    Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(ride)).Substring(0, 60), mail);
                }
            }
        }

        [Fact]
        public void AFileHoldingOnlyARouteIsListedAsATrackWithItsLength()
        {
            using (TestHome home = new TestHome())
            {
                // A GPX file holding only a route in the Tracks folder is expected to be listed
                // under the route's name. It has the same three points as Ride, so it shows the
                // same count and length.
                home.Gpx(home.TracksDir, "RT_Only", "<rte><name>RT_Only</name><rtept lat=\"51.0\" lon=\"-1.3\"/><rtept lat=\"51.01\" lon=\"-1.3\"/>" +
                    "<rtept lat=\"51.02\" lon=\"-1.3\"/></rte>");
                using (TracksPopUp popup = Open(home.Start(), 0))
                {
                    Assert.Equal(new[] { "RT_Only" }, Listed(popup));
                    Assert.Equal("Points 3 Distance 2.23 km 1.38 miles", Find<Label>(popup, "trackInfo").Text);
                }
            }
        }

        [Fact]
        public void ARoutesNewPenIsDrawnAndSaved()
        {
            using (TestHome home = new TestHome())
            {
                string walk = home.Gpx(home.RoutesDir, "Walk", "<rte><name>Walk</name><rtept lat=\"51.0\" lon=\"-1.3\"/><rtept lat=\"51.01\" lon=\"-1.3\"/></rte>");
                Form1 mapper = home.Start();
                MapperRoute route = mapper.routeFunctions.findRoute("Walk");
                // changePen is expected to recolour the drawn route and save the colour and width
                // into the route's file, which is read back from disk below.
                mapper.routeFunctions.changePen(route, Color.Green, 9);
                Assert.Equal(Color.Green.ToArgb(), route.RouteBaseColour.ToArgb());
                Gpx.XmlSerializeGpx.Rte saved = mapper.gpxFunctions.ReadGpxFile(walk).rtes[0];
                Assert.Equal(Color.Green.ToArgb(), saved.routeColor.ToArgb());
                Assert.Equal(9, saved.routeWidth);
            }
        }

        [Fact]
        public void PointEditsKeepRouteAndTrackPointsInOrderBesideOtherMarkers()
        {
            using (TestHome home = new TestHome())
            {
                home.Gpx(home.RoutesDir, "Walk", "<rte><name>Walk</name><rtept lat=\"51.0\" lon=\"-1.3\"/><rtept lat=\"51.01\" lon=\"-1.3\"/><rtept lat=\"51.02\" lon=\"-1.3\"/></rte>");
                home.Gpx(home.TracksDir, "TR_Ride", Ride);
                Form1 mapper = home.Start();
                // A location marker and a profile marker are added first, so the marker collection
                // mixes other markers with the route and track points.
                mapper.markerFunctions.createLocationMarker(new PointLatLng(51.0, -1.2), "Here");
                mapper.markerFunctions.addProfileMarker(new PointLatLng(51.0, -1.1));
                MapperTrack track = mapper.trackFunctions.findTrackByName("TR_Ride");
                // One trackpoint marker is made per point, with its index in the track, and the
                // markers are kept so that each delete below names a marker object.
                TrackpointMarker[] trackpoints = track.Points.Select((p, i) => mapper.markerFunctions.addTrackpoint(track, p, "", i, true)).ToArray();
                mapper._gMap.UpdateRouteLocalPosition(track);
                mapper.markerFunctions.deleteTrackpoint(track, trackpoints[0]);
                mapper.markerFunctions.deleteTrackpoint(track, trackpoints[1]);
                // Each delete is expected to remove its own marker's point. The first removes
                // 51.0, and the second removes 51.01 even though the first delete has already
                // shifted the points.
                Assert.Equal(new[] { new PointLatLng(51.02, -1.3) }, track.Points);

                MapperRoute route = mapper.routeFunctions.findRoute("Walk");
                // Inserting at index 1 gives 51.0, 51.005, 51.01, 51.02, so findRoutePoint(route,
                // 2) is expected to return the 51.01 point, which is then deleted.
                mapper.routeFunctions.insertRoutePoint(route, new PointLatLng(51.005, -1.3), 1);
                mapper.routeFunctions.deleteRoutePoint(route, mapper.routeFunctions.findRoutePoint(route, 2));
                // The route object and its markers are renamed separately: renameRoutePoints moves
                // the markers' Parent from the old name to the new one.
                route.Name = "Hike";
                mapper.routeFunctions.renameRoutePoints("Walk", "Hike");
                mapper.markerFunctions.refreshMissingElevations();
                Assert.Null(mapper.markerFunctions.findMouseOverRoutepoint());
                // The markers under the new name, taken in OrderInRoute order, must sit at the
                // route's points, so the insert and delete have renumbered them.
                Assert.Equal(route.Points, mapper.markerFunctions.markers.Markers.OfType<RoutepointMarker>().Where(m => m.Parent == "Hike").OrderBy(m => m.OrderInRoute).Select(m => m.Position));
                Assert.Equal(new[] { 51.0, 51.005, 51.02 }, route.Points.Select(p => p.Lat));
            }
        }
    }
}
