/*
 * Checks the Waypoints window on a package file Pair (Alpha shown, Charlie hidden) and a lone file
 * Bravo, written by Open. Each test presses buttons by their control names and checks both the
 * markers on the map and the files read back through ReadGpxFile. Windows that outlive a test are
 * tied to the main window through Shown and are freed when TestHome disposes it. Presses that may
 * show boxes or dialogs run inside an Answers, whose handler fills in the dialog when one is
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mapper.Markers;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    /// <summary>
    /// The Waypoints screen: a package "Pair" (Alpha, and Charlie hidden) and a lone waypoint "Bravo".
    /// </summary>
    public class WaypointsPopUpTests
    {
        /// <summary>
        /// Charlie is hidden by its mmtvisible extension. The null second argument means no
        /// waypoint is named to be selected when the window opens.
        /// </summary>
        static WaypointsPopUp Open(TestHome home)
        {
            home.Gpx(home.WaypointsDir, "Pair", "<wpt lat=\"51.1\" lon=\"-1.1\"><name>Alpha</name></wpt>\n" +
                "<wpt lat=\"51.3\" lon=\"-1.3\"><name>Charlie</name><extensions><mmtvisible>false</mmtvisible></extensions></wpt>");
            home.Gpx(home.WaypointsDir, "Bravo", "<wpt lat=\"51.2\" lon=\"-1.2\"><name>Bravo</name></wpt>");
            return Shown(home, new WaypointsPopUp(home.Start(), null));
        }

        /// <summary>
        /// Shows the form, which goes with the main window when the test ends.
        /// </summary>
        static T Shown<T>(TestHome home, T form) where T : Form
        {
            form.Show();
            // TestHome.Dispose disposes the main window, so this handler frees the form then too,
            // even when a failed assert skips the rest of the test.
            home.Mapper.Disposed += (sender, e) => form.Dispose();
            return form;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Takes the first control of that name at any depth and throws when there is none.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        static string[] Listed(WaypointsPopUp popup)
        {
            // The rows are WaypointMarker objects, the same ones as on the map, so a row's Name is
            // the marker's name.
            return Find<ListBox>(popup, "waypointsListBox").Items.Cast<WaypointMarker>().Select(m => m.Name).ToArray();
        }

        static string Selected(WaypointsPopUp popup)
        {
            return ((WaypointMarker)Find<ListBox>(popup, "waypointsListBox").SelectedItem).Name;
        }

        static void Select(WaypointsPopUp popup, string name)
        {
            // IndexOf returns -1 for a name not listed, and SelectedIndex -1 clears the selection.
            Find<ListBox>(popup, "waypointsListBox").SelectedIndex = Array.IndexOf(Listed(popup), name);
        }

        static WaypointMarker Marker(TestHome home, string name)
        {
            // Single throws if two markers share the name, so each test keeps waypoint names
            // unique on the map.
            return home.Mapper.waypointFunctions.waypoints.Markers.Cast<WaypointMarker>().Single(m => m.Name == name);
        }

        static Gpx.XmlSerializeGpx.Wpt Saved(TestHome home, string file, string name)
        {
            // Reads the file from disk each time, so the asserts check what was saved and not only
            // what is in memory.
            return home.Mapper.gpxFunctions.ReadGpxFile(Path.Combine(home.WaypointsDir, file + ".gpx")).wpts.Single(w => w.name == name);
        }

        [Fact]
        public void ListsEveryWaypointSortedAndTheSearchFilters()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                Assert.Equal(new[] { "Alpha", "Bravo", "Charlie" }, Listed(popup));
                Assert.Equal("Waypoints (3)", popup.Text);
                // "AR" matches only Charlie, so the search ignores case. The title counts the rows
                // left, and the info label shows the single match as five-decimal latitude and
                // longitude and its file name.
                Find<TextBox>(popup, "searchText").Text = "AR";
                Assert.Equal(new[] { "Charlie" }, Listed(popup));
                Assert.Equal("Waypoints (1)", popup.Text);
                Assert.Equal("Lat 51.30000 Lon -1.30000 Pair.gpx", Find<Label>(popup, "waypointInfo").Text);
            }
        }

        [Fact]
        public void GotoAndDoubleClickCentreTheMapShowingAHiddenWaypoint()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                Select(popup, "Charlie");
                // Charlie starts hidden; Goto is expected to show it, save it as visible in
                // Pair.gpx and centre the map on its latitude.
                Click(popup, "gotoButton");
                Assert.True(Marker(home, "Charlie").IsVisible);
                Assert.True(Saved(home, "Pair", "Charlie").isVisible);
                Assert.Equal(51.3, home.Mapper._gMap.Position.Lat);
                Select(popup, "Bravo");
                // OnDoubleClick is protected, so it is invoked by reflection on the list and
                // raises the DoubleClick event, which centres the map on Bravo.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<ListBox>(popup, "waypointsListBox"), new object[] { EventArgs.Empty });
                Assert.Equal(-1.2, home.Mapper._gMap.Position.Lng);
            }
        }

        [Fact]
        public void HideAndLockRewriteTheFileAndTheAllButtonsFollowTheSearch()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                Select(popup, "Bravo");
                Click(popup, "hideButton");
                // Bravo is selected again so that Lock acts on Bravo whatever Hide did to the
                // selection.
                Select(popup, "Bravo");
                Click(popup, "lockButton");
                Assert.False(Marker(home, "Bravo").IsVisible);
                Assert.True(Saved(home, "Bravo", "Bravo").isLocked);
                Assert.False(Saved(home, "Bravo", "Bravo").isVisible);
                using (new Answers())
                {
                    Find<TextBox>(popup, "searchText").Text = "ch";
                    // With the search "ch" only Charlie is listed, and Show All is expected to act
                    // only on the listed rows, so Bravo stays hidden.
                    Click(popup, "showAllButton");
                    Assert.True(Saved(home, "Pair", "Charlie").isVisible);
                    Assert.False(Marker(home, "Bravo").IsVisible);
                    Find<TextBox>(popup, "searchText").Text = "";
                    // With the search cleared, Unlock All then Show All reach Bravo and rewrite
                    // its file.
                    Click(popup, "unlockAllButton");
                    Click(popup, "showAllButton");
                }
                Assert.False(Saved(home, "Bravo", "Bravo").isLocked);
                Assert.True(Saved(home, "Bravo", "Bravo").isVisible);
            }
        }

        [Fact]
        public void DeleteRemovesALoneFileAndRewritesAPackageWithoutIt()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                using (new Answers())
                {
                    Select(popup, "Bravo");
                    // Bravo is the only waypoint in Bravo.gpx, so deleting it removes the file.
                    // Alpha shares Pair.gpx, so that file is rewritten with only Charlie (latitude
                    // 51.3).
                    Click(popup, "deleteButton");
                    Select(popup, "Alpha");
                    Click(popup, "deleteButton");
                }
                Assert.False(File.Exists(Path.Combine(home.WaypointsDir, "Bravo.gpx")));
                Assert.Equal(new[] { 51.3 }, home.Mapper.gpxFunctions.ReadGpxFile(Path.Combine(home.WaypointsDir, "Pair.gpx")).wpts.Select(w => w.lat));
                Assert.Equal(new[] { "Charlie" }, Listed(popup));
            }
        }

        [Fact]
        public void RenamePropertiesAndDefaultColour()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                // Renaming Bravo renames its lone file to Delta.gpx, while Alpha is renamed to
                // Echo inside Pair.gpx, which keeps its name.
                foreach (string[] rename in new[] { new[] { "Bravo", "Delta" }, new[] { "Alpha", "Echo" } })
                {
                    WaypointNamePopUp namePopUp = Shown(home, new WaypointNamePopUp(home.Mapper, Marker(home, rename[0])));
                    Find<TextBox>(namePopUp, "waypointNameTextBox").Text = rename[1];
                    Click(namePopUp, "okButton");
                }
                Assert.Equal(new[] { "Delta.gpx", "Pair.gpx" }, Directory.GetFiles(home.WaypointsDir).Select(Path.GetFileName).OrderBy(n => n));
                // Another waypoint's file is not written over, and a failed write keeps the old file.
                Directory.CreateDirectory(Path.Combine(home.WaypointsDir, "Foxtrot.gpx"));
                using (Answers answers = new Answers())
                {
                    WaypointNamePopUp namePopUp = Shown(home, new WaypointNamePopUp(home.Mapper, Marker(home, "Delta")));
                    // Pair.gpx already exists, so the rename is refused with a message box, which
                    // Answers accepts and records.
                    Find<TextBox>(namePopUp, "waypointNameTextBox").Text = "Pair";
                    Click(namePopUp, "okButton");
                    Assert.Equal(new[] { "The waypoint 'Pair' already exists" }, answers.Messages);
                    Find<TextBox>(namePopUp, "waypointNameTextBox").Text = "Foxtrot";
                    // The folder named Foxtrot.gpx blocks the write, and the exception is expected
                    // to leave the window's OK handler; Delta.gpx still holds Delta afterwards.
                    Assert.ThrowsAny<Exception>(() => Click(namePopUp, "okButton"));
                }
                Assert.Equal("Delta", Saved(home, "Delta", "Delta").name);
                // A waypoint of a package is renamed inside it; the package keeps the others.
                Assert.Equal(new[] { "Charlie", "Echo" }, home.Mapper.gpxFunctions.ReadGpxFile(Path.Combine(home.WaypointsDir, "Pair.gpx")).wpts.Select(w => w.name));

                Select(popup, "Charlie");
                using (new Answers(dialog =>
                {
                    // The handler fills the properties dialog: the colour button's back colour,
                    // the Star symbol and the label check box, then OK.
                    Find<Button>(dialog, "colourButton").BackColor = Color.Red;
                    Find<ComboBox>(dialog, "symbolComboBox").SelectedItem = "Star";
                    Find<CheckBox>(dialog, "showLabelCheckBox").Checked = true;
                    Click(dialog, "okButton");
                }))
                {
                    Click(popup, "propertiesButton");
                }
                WaypointMarker charlie = Marker(home, "Charlie");
                // The symbol is kept as SYMBOL_TYPE_STAR on the marker and as the text "Star" in
                // the file.
                Assert.Equal(new object[] { home.Mapper.SYMBOL_TYPE_STAR, Color.Red.ToArgb(), true }, new object[] { charlie.Symbol_type, charlie.Color.ToArgb(), charlie.ShowLabel });
                Gpx.XmlSerializeGpx.Wpt saved = Saved(home, "Pair", "Charlie");
                Assert.Equal(new object[] { "Star", Color.Red.ToArgb(), true }, new object[] { saved.sym, saved.waypointColor.ToArgb(), saved.showLabel });
                // The list holds the marker now shown, so the next action reaches the map.
                Click(popup, "hideButton");
                Assert.True(Marker(home, "Charlie").IsVisible);

                // Made without a marker, the properties window sets the default waypoint colour,
                // saved as #AARRGGBB: Blue gives "#FF0000FF".
                WaypointPropertiesPopUp defaultColour = Shown(home, new WaypointPropertiesPopUp(home.Mapper));
                Find<Button>(defaultColour, "colourButton").BackColor = Color.Blue;
                Click(defaultColour, "okButton");
                Assert.Equal("#FF0000FF", Settings.Default.WaypointColour);
            }
        }

        [Fact]
        public void PackageLoadRefreshSubdirsAndPickDirectory()
        {
            using (TestHome home = new TestHome())
            {
                WaypointsPopUp popup = Open(home);
                using (new Answers())
                {
                    // A package is expected in a Packages subfolder, named Waypoints_ followed by
                    // digits, a dash and six digits. It holds the shown waypoints Alpha and Bravo,
                    // but not the hidden Charlie.
                    Click(popup, "packageButton");
                }
                string package = Directory.GetFiles(Path.Combine(home.WaypointsDir, "Packages")).Single();
                Assert.Matches(@"^Waypoints_\d+-\d{6}\.gpx$", Path.GetFileName(package));
                Assert.Equal(new[] { "Alpha", "Bravo" }, home.Mapper.gpxFunctions.ReadGpxFile(package).wpts.Select(w => w.name));

                // Mono's file dialog remembers the folder it opened in for later dialogs: one that stays.
                Settings.Default.WaypointsDir = Path.GetTempPath();
                // The same file name Far is loaded twice, first at latitude 52 and then at 53.
                // Only one Far is expected in the list, at 53, so the second load replaces the
                // first.
                foreach (string lat in new[] { "52", "53" })
                {
                    string far = home.Gpx(home.Dir, "Far", "<wpt lat=\"" + lat + "\" lon=\"-2\"><name>Far</name></wpt>");
                    using (new Answers(dialog => Answers.OpenFile(dialog, far)))
                    {
                        Click(popup, "loadButton");
                    }
                }
                Assert.Equal(new[] { "Alpha", "Bravo", "Charlie", "Far" }, Listed(popup));
                Assert.Equal(53, Marker(home, "Far").Position.Lat);
                Assert.Equal("Far", Selected(popup));
                string abbey = home.Gpx(home.Dir, "Abbey", "<wpt lat=\"52\" lon=\"-2\"><name>Abbey</name></wpt>");
                using (new Answers(dialog => Answers.OpenFile(dialog, abbey)))
                {
                    Click(popup, "loadButton");
                }
                // A loaded waypoint becomes the selected row.
                Assert.Equal("Abbey", Selected(popup));
                Settings.Default.WaypointsDir = home.WaypointsDir;

                home.Gpx(home.WaypointsDir, "Golf", "<wpt lat=\"51\" lon=\"-1\"><name>Golf</name></wpt>");
                using (new Answers())
                {
                    // Refresh rereads only the Waypoints folder, so Far and Abbey, loaded from
                    // Dir, drop out, and the new Golf file comes in.
                    Click(popup, "refreshButton");
                }
                Assert.Equal(new[] { "Alpha", "Bravo", "Charlie", "Golf" }, Listed(popup));
                Find<CheckBox>(popup, "readSubdirs").Checked = true;
                // Reading subfolders adds the package in Packages, so Alpha and Bravo each appear
                // twice.
                Assert.Equal(new[] { "Alpha", "Alpha", "Bravo", "Bravo", "Charlie", "Golf" }, Listed(popup));
                // With subfolders read, opening on a waypoint's name selects it.
                Assert.Equal("Golf", Selected(Shown(home, new WaypointsPopUp(home.Mapper, "Golf"))));

                string other = Directory.CreateDirectory(Path.Combine(home.Dir, "Other")).FullName;
                home.Gpx(other, "India", "<wpt lat=\"51\" lon=\"-1\"><name>India</name></wpt>");
                using (new Answers(dialog =>
                {
                    ((FolderBrowserDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).SelectedPath = other;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                }))
                {
                    Click(popup, "directoryPickButton");
                }
                // Picking a folder lists only that folder's waypoints and saves it as the
                // Waypoints folder setting.
                Assert.Equal(new[] { "India" }, Listed(popup));
                Assert.Equal(other, Settings.Default.WaypointsDir);
            }
        }

        [Fact]
        public void PushAndPullRefuseAnExistingNameAndShareWritesTheMessage()
        {
            using (TestHome home = new TestHome())
            {
                // The device's waypoints folder under Phone's fake tree, made the push and pull
                // target by the two settings below.
                string phone = Path.Combine(home.Phone(), "waypoints");
                Settings.Default.UsbWaypointsDevice = "Pixel";
                Settings.Default.UsbWaypointsDir = @"\Internal storage\GPX\waypoints";
                home.Gpx(phone, "Remote", "<wpt lat=\"50\" lon=\"-3\"><name>Remote</name></wpt>");
                WaypointsPopUp popup = Open(home);
                string bravo = Path.Combine(home.WaypointsDir, "Bravo.gpx");
                string sent = File.ReadAllText(bravo);
                // Read by the dialog handler when the pull list opens, so each loop pass below
                // picks its entry.
                string pull = null;
                using (Answers answers = new Answers(dialog =>
                {
                    Find<ListBox>(dialog, "gpxListBox").SelectedItem = pull;
                    Click(dialog, "buttonOK");
                }))
                {
                    Select(popup, "Bravo");
                    Click(popup, "pushButton");
                    // The local Bravo changes after the first push, so the refused second push can
                    // be told apart: the device keeps the first text.
                    File.AppendAllText(bravo, " ");
                    Click(popup, "pushButton");
                    // A push whose local file is gone leaves the device's file of that name, pulled below.
                    Assert.False(Common.UsbUtilities.pushWaypoint(Path.Combine(home.WaypointsDir, "Gone.gpx"), "Remote"));
                    foreach (string name in new[] { "Remote", "Bravo" })
                    {
                        pull = name;
                        Click(popup, "pullButton");
                    }
                    // Answers records every message box in order: push done, push refused, pull
                    // done, and pull refused because Bravo exists locally.
                    Assert.Equal(new[] { "The waypoint 'Bravo' has been pushed", "The waypoint 'Bravo' already exists on the Android device",
                        "The waypoint 'Remote' has been pulled", "The waypoint 'Bravo' already exists locally" }, answers.Messages);
                }
                Assert.Equal(sent, File.ReadAllText(Path.Combine(phone, "Bravo.gpx")));
                Assert.Equal(sent + " ", File.ReadAllText(bravo));
                // The pulled waypoint is saved under its own name in the Waypoints folder and
                // listed.
                Assert.Equal(50, Saved(home, "Remote", "Remote").lat);
                Assert.Contains("Remote", Listed(popup));

                string outbox = Path.Combine(home.Dir, "outbox");
                Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
                Select(popup, "Bravo");
                Click(popup, "shareButton");
                string mail = File.ReadAllText(Directory.GetFiles(outbox).Single());
                // The mail is expected to use CRLF line ends, with the subject on the first line
                // and a blank line before the body.
                Assert.StartsWith("Subject: Shared Waypoint 'Bravo'\r\n", mail);
                Assert.Contains("\r\n\r\nPlease find attached waypoint 'Bravo' which I have shared with you\r\n", mail);
                // The fourth block between blank lines is expected to start with the attachment's
                // base64. Base64 has no '-' character, so cutting at the first dash keeps only the
                // encoded text.
                string attached = mail.Split(new[] { "\r\n\r\n" }, StringSplitOptions.None)[3].Split('-')[0];
                // The decoded attachment holds the local file with its appended space, so Share
                // sends the local copy and not the device's copy.
                Assert.Equal(sent + " ", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(attached)));
            }
        }
    }
}
