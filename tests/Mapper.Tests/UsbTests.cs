/*
 * Checks the USB settings window, its device folder picker and the remote file list against the
 * fake device tree that TestHome.Phone makes under MEDIADEVICES_ROOT. Device folders are written
 * from the drive name down with backslashes, as in \Internal storage\GPX\routes, and the labels
 * and settings are compared in that form. The picker opened by a button is modal, so its steps are
 * posted with BeginInvoke before the click that opens it, and they run inside its own message
 * loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mapper.Popups;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    public class UsbTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Single fails when a name matches more than one control, as well as when it matches
            // none.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Double-clicks the picker's entry of that name.
        /// </summary>
        static void Open(UsbFilePicker picker, string entry)
        {
            // The double-click handler is private and acts on the list's selection, so the entry
            // is selected first and the handler is then invoked by reflection with the list as its
            // sender.
            ListBox list = Find<ListBox>(picker, "directoryListBox");
            list.SelectedItem = entry;
            typeof(UsbFilePicker).GetMethod("directoryListBox_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(picker, new object[] { list, EventArgs.Empty });
        }

        [Fact]
        public void PickingTheRoutesFolderGuessesTheOthersAndSavesAllSix()
        {
            using (TestHome home = new TestHome())
            {
                home.Phone();
                string[] listed = null;
                UsbPopUp usb = new UsbPopUp();
                usb.Show();
                // The picker is modal: it is worked from inside its own message loop.
                usb.BeginInvoke((Action)(() =>
                {
                    // By the time this posted action runs, the click below has opened the picker,
                    // and the picker's modal loop runs it.
                    UsbFilePicker picker = Application.OpenForms.OfType<UsbFilePicker>().Single();
                    Assert.Equal("Pixel", Find<ListBox>(picker, "devicesListBox").Text);
                    Open(picker, "Internal storage");
                    Open(picker, "GPX");
                    Open(picker, "tracks");
                    // ".." climbs back from tracks to GPX, where the listing is captured: ".."
                    // first, then the three folders sorted.
                    Open(picker, "..");
                    listed = Find<ListBox>(picker, "directoryListBox").Items.Cast<string>().ToArray();
                    Open(picker, "routes");
                    Find<Button>(picker, "buttonOK").PerformClick();
                }));
                // PerformClick returns only after the posted steps press the picker's OK and the
                // picker closes.
                Find<Button>(usb, "routesButton").PerformClick();

                Assert.Equal(new[] { "..", "routes", "tracks", "waypoints" }, listed);
                // The tracks folder was not picked; it is guessed as the sibling of the picked
                // routes folder.
                Assert.Equal(@"\Internal storage\GPX\tracks", Find<Label>(usb, "tracksDirectory").Text);
                // The guesses are saved only by OK.
                Settings.Default.Reload();
                // After Reset these settings are empty strings, so the guesses still held only by
                // the window read back as "".
                Assert.Equal(new[] { "", "" }, new[] { Settings.Default.UsbTracksDir, Settings.Default.UsbWaypointsDir });
                Find<Button>(usb, "buttonOK").PerformClick();
                Assert.Equal("Pixel", Settings.Default.UsbWaypointsDevice);
                Assert.Equal(@"\Internal storage\GPX\routes", Settings.Default.UsbRoutesDir);

                Settings.Default.Reload();
                // Saving the USB choices leaves the other settings as they were; the map provider
                // still reads back as OpenStreetMapProvider.
                Assert.Equal("OpenStreetMapProvider", Settings.Default.CurrentProvider);
                using (UsbPopUp again = new UsbPopUp())
                {
                    again.Show();
                    Assert.Equal("Pixel", Find<Label>(again, "routesDevice").Text);
                    Assert.Equal(@"\Internal storage\GPX\routes", Find<Label>(again, "routesDirectory").Text);
                    Assert.Equal(@"\Internal storage\GPX\waypoints", Find<Label>(again, "waypointsDirectory").Text);
                    Assert.Equal("Routes", Find<Label>(again, "routesLabel").Text);
                }
                // Another device chosen after a folder hands back no folder of the first.
                Directory.CreateDirectory(Path.Combine(home.Dir, "devices", "Tablet", "Card"));
                // The device list is expected to show Pixel then Tablet, so index 1 switches to
                // the new device.
                using (UsbFilePicker picker = new UsbFilePicker("Pixel", @"\Internal storage\GPX\routes"))
                {
                    picker.Show();
                    Find<ListBox>(picker, "devicesListBox").SelectedIndex = 1;
                    Find<Button>(picker, "buttonOK").PerformClick();
                    Assert.Equal("", picker.selectedDirectoryName);
                }
            }
        }

        /// <summary>
        /// Garmin has no folder under the device root, and Pixel has no GPX\pois folder, so both
        /// lines are marked as not connected.
        /// </summary>
        [Fact]
        public void DeviceOrFolderThatIsNotThereIsMarkedNotConnected()
        {
            using (TestHome home = new TestHome())
            {
                home.Phone();
                Settings.Default.UsbTracksDevice = "Garmin";
                Settings.Default.UsbTracksDir = @"\Internal storage\GPX\tracks";
                Settings.Default.UsbWaypointsDevice = "Pixel";
                Settings.Default.UsbWaypointsDir = @"\Internal storage\GPX\pois";
                using (UsbPopUp usb = new UsbPopUp())
                {
                    usb.Show();
                    Assert.Equal("Tracks (Not Connected)", Find<Label>(usb, "tracksLabel").Text);
                    Assert.Equal("Waypoints (Not Connected)", Find<Label>(usb, "waypointsLabel").Text);
                }
            }
        }

        [Fact]
        public void RemoteListShowsTheConfiguredFolderAndHandsBackTheChoice()
        {
            using (TestHome home = new TestHome())
            {
                string gpx = home.Phone();
                // The files are left empty; the lists are expected to come from the file names
                // alone, without the .gpx extension.
                File.WriteAllText(Path.Combine(gpx, "waypoints", "Cairn.gpx"), "");
                File.WriteAllText(Path.Combine(gpx, "routes", "Ridge.gpx"), "");
                File.WriteAllText(Path.Combine(gpx, "routes", "Coast.gpx"), "");
                Settings.Default.UsbWaypointsDevice = Settings.Default.UsbRoutesDevice = "Pixel";
                Settings.Default.UsbWaypointsDir = @"\Internal storage\GPX\waypoints";
                Settings.Default.UsbRoutesDir = @"\Internal storage\GPX\routes";

                // "W" is expected to list the waypoints folder without the window being shown.
                Assert.Equal(new[] { "Cairn" }, Find<ListBox>(new GpxPopUp("W"), "gpxListBox").Items.Cast<string>());
                GpxPopUp routes = new GpxPopUp("R");
                routes.Show();
                ListBox list = Find<ListBox>(routes, "gpxListBox");
                // Only the list's contents are checked here, not their order, so the names are
                // sorted before comparing.
                Assert.Equal(new[] { "Coast", "Ridge" }, list.Items.Cast<string>().OrderBy(n => n));
                list.SelectedItem = "Ridge";
                Find<Button>(routes, "buttonOK").PerformClick();
                // The chosen entry is handed back through overlayName after OK.
                Assert.Equal("Ridge", routes.overlayName);
            }
        }
    }
}
