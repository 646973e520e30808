/*
 * Shows the map's waypoint markers in a dialog where the user can select and search them, change
 * their flags, rename, delete, share, package, load, push and pull them. populateList copies the
 * markers from mapper.waypointFunctions into a snapshot sorted by name. refreshList binds either
 * that snapshot or a case-insensitive name filter of it to the owner-drawn list box, and the
 * selection handler copies the chosen row into selectedWaypoint, which the per-waypoint buttons
 * act on. Actions that only change a marker's flags call refreshList to redraw and reselect, while
 * actions that add, remove or replace markers rebuild the snapshot first through populateList or
 * reloadList. Goto, a double-click and Close end the dialog with OK; the other actions leave it
 * open.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mapper.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Data.SqlTypes;
using static Mapper.Gpx.XmlSerializeGpx;
using Newtonsoft.Json.Linq;
using System.IO.Compression;
using System.Xml.Linq;
using Mapper.Markers;
using Mapper.Common;
using Newtonsoft.Json;

namespace Mapper
{
    public partial class WaypointsPopUp : Form
    {
        /// <summary>
        /// Main form; every change goes through its waypointFunctions and gpxFunctions, and its map
        /// control is cached in gmap.
        /// </summary>
        private Form1 mapper;
        private GMapControl gmap;
        /// <summary>
        /// Mirror of the list box selection, set only by waypointsListBox_SelectedIndexChanged;
        /// null when no row is selected, and every per-waypoint handler returns early on null.
        /// </summary>
        private WaypointMarker selectedWaypoint;
        /// <summary>
        /// Name-sorted copy of the map's markers, rebuilt by populateList and loadButton_Click. It
        /// is a separate list, so markers added to or removed from the map appear here only after a
        /// rebuild.
        /// </summary>
        List<WaypointMarker> allWaypointMarkers;
        /// <summary>
        /// Markers whose names contain the search text; null until the first search, and emptied
        /// rather than dropped when the search is cleared.
        /// </summary>
        List<WaypointMarker> filteredWaypointMarkers;
        /// <summary>
        /// One-shot name to select: the next populateList selects the marker with this name and
        /// then resets the field to null.
        /// </summary>
        private string passedName = null;

        public WaypointsPopUp(Form1 form1, String passedName)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false; // Hide close icon because we need to dispose the form not just close it
            gmap = mapper._gMap;
            waypointsDir.Text = Settings.Default.WaypointsDir;
            // When the stored value is true, this assignment raises CheckedChanged, which saves
            // the setting back, clears every waypoint and redraws them from the directory before
            // the list below is built.
            readSubdirs.Checked = Settings.Default.ReadWaypointsSubdirs;
            // Set after the box, whose change reloads the list, so the list below selects it.
            this.passedName = passedName;
            // Builds the list and selects passedName if it was given, or the first row otherwise.
            populateList(0);
            // Push and pull are enabled or disabled only here and depend only on the USB settings;
            // setButtons never changes them, so they stay enabled when no waypoint is selected.
            if (UsbUtilities.remoteWaypointSettingsOK())
            {
                pushButton.Enabled = true;
                pullButton.Enabled = true;
            }
            else {
                pushButton.Enabled = false;
                pullButton.Enabled = false;
            }
            String deviceName = Settings.Default.UsbWaypointsDevice;
            // With an empty device name the designer's labels are kept.
            if (deviceName.Length > 0) pushButton.Text = "Push to " + deviceName;
            if (deviceName.Length > 0) pullButton.Text = "Pull from '" + deviceName + "'";
        }

        /// <summary>
        /// Rebinds the list box to a fresh snapshot of all map markers and ignores the search text,
        /// so the full list shows until refreshList runs again. Selection order: row 0, then the
        /// last row named passedName, then selectedIndex clamped to the last row when it is not 0.
        /// Every call in this form passes 0.
        /// </summary>
        private void populateList(int selectedIndex) 
        {
            Cursor.Current = Cursors.WaitCursor;
            // Items.Clear throws while a DataSource is bound, so the binding is removed first.
            waypointsListBox.DataSource = null;
            waypointsListBox.Items.Clear();
            allWaypointMarkers = new List<WaypointMarker>();
            // The typed foreach casts each marker in the overlay to WaypointMarker, so a marker of
            // any other type would throw here.
            foreach (WaypointMarker waypoint in mapper.waypointFunctions.waypoints.Markers)
            {
                allWaypointMarkers.Add(waypoint);
            }
            // OrderBy is a stable sort, so waypoints that share a name keep their overlay order.
            allWaypointMarkers = allWaypointMarkers.OrderBy(o => o.Name).ToList();
            waypointsListBox.DisplayMember = "Name";
            waypointsListBox.DataSource = null;
            waypointsListBox.DataSource = allWaypointMarkers;
            if (allWaypointMarkers.Count > 0) {
                waypointsListBox.SelectedIndex = 0;
                if (passedName != null)
                {
                    // The loop does not stop at a match, so with rows "A", "B", "B" and passedName
                    // "B" the last one, index 2, is selected.
                    for (int i = 0; i < allWaypointMarkers.Count; i++)
                    {
                        if (allWaypointMarkers[i].Name.Equals(passedName)) waypointsListBox.SelectedIndex = i;

                    }
                    passedName = null;
                }
                // A non-zero index overrides the passedName selection; with 10 rows a request for
                // 12 is clamped to 9.
                if (selectedIndex != 0) {
                    if (selectedIndex >= waypointsListBox.Items.Count)
                    {
                        selectedIndex = waypointsListBox.Items.Count - 1;
                    }
                    waypointsListBox.SelectedIndex = selectedIndex;
                }
            }
            // The title counts the whole snapshot, not the search results.
            Text = "Waypoints (" + allWaypointMarkers.Count + ")";
        }

        private void waypointsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 while a rebinding clears the selection, and the item can be null
            // during a rebind; both cases clear the info line and disable the buttons.
            if (waypointsListBox.SelectedIndex >= 0 && waypointsListBox.SelectedItem != null)
            {
                selectedWaypoint = (WaypointMarker)waypointsListBox.SelectedItem;
                
            }
            else
            {
                waypointInfo.Text = "";
                selectedWaypoint = null;
                setButtons();
                return;
            }
            // Coordinates are shown to five decimals, for example latitude 51.5 as "Lat 51.50000",
            // followed by the name of the GPX file the marker came from.
            waypointInfo.Text = "Lat " + String.Format("{0:0.00000}", selectedWaypoint.Position.Lat)
                + " Lon " + String.Format("{0:0.00000}", selectedWaypoint.Position.Lng)
                + " " + Path.GetFileName(selectedWaypoint.FilePath);
            if (selectedWaypoint.IsVisible)
            {
                hideButton.Text = "Hide Waypoint";
            }
            else
            {
                hideButton.Text = "Show Waypoint";
            }
            if (selectedWaypoint.IsLocked)
            {
                lockButton.Text = "Unlock Waypoint";
            }
            else
            {
                 lockButton.Text = "Lock Waypoint";
            }
            setButtons();
        }

        private void setButtons() 
        {
            // Read-only markers get the same disabled buttons as no selection. Goto, Push and Add
            // Country are not handled here and stay as they are.
            if (selectedWaypoint == null || selectedWaypoint.IsReadonly)
            {
                renameButton.Enabled = false;
                propertiesButton.Enabled = false;
                hideButton.Enabled = false;
                lockButton.Enabled = false;
                deleteButton.Enabled = false;
                shareButton.Enabled = false;
            }
            else
            {
                renameButton.Enabled = true;
                propertiesButton.Enabled = true;
                hideButton.Enabled = true;
                lockButton.Enabled = true;
                deleteButton.Enabled = true;
                shareButton.Enabled = true;
            }
        }

        public void waypointsListBox_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // The list box draws with index -1 when it has no items, and there is nothing to paint
            // then.
            if (e.Index < 0) return;
            var cbo = waypointsListBox.Items[e.Index] as WaypointMarker; //not a string
            // The default colour is read from the settings on every paint, so a new default set
            // through Default Colour shows on the next repaint without a reload.
            Color backgroundColour = ColorTranslator.FromHtml(Settings.Default.WaypointColour);
            // A marker colour counts as set only if one of R, G or B is non-zero. Pure black,
            // including the transparent black that packageButton_Click uses, falls back to the
            // default colour.
            if (cbo.Color.R != 0 || cbo.Color.G != 0 || cbo.Color.B != 0) backgroundColour = cbo.Color;
            // Rebuilding from R, G and B drops the alpha, so the row background is always painted
            // opaque.
            backgroundColour = Color.FromArgb(backgroundColour.R, backgroundColour.G, backgroundColour.B);
            Brush foregroundBrush = Brushes.Black;
            if ((e.State & DrawItemState.Selected) ==
                                DrawItemState.Selected)
            {
                // The Selected flag is removed with XOR and the marker colour is passed as the
                // back colour, so DrawBackground paints the waypoint's own colour instead of the
                // system highlight. The selected row is marked by white text and the focus
                // rectangle instead.
                e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, e.ForeColor, backgroundColour);
                foregroundBrush = Brushes.White;
            }
            e.DrawBackground();
            e.Graphics.DrawString(cbo.Name, e.Font, foregroundBrush, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }

        private void directoryPickButton_Click(object sender, EventArgs e)
        {
            CommonOpenFileDialog choofdlog = new CommonOpenFileDialog();
            choofdlog.IsFolderPicker = true;
            if (waypointsDir.Text != null) choofdlog.InitialDirectory = waypointsDir.Text;
            if (choofdlog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // The comparison ignores case, so picking the same folder with different letter
                // case neither saves nor reloads anything.
                if (!choofdlog.FileName.ToLower().Equals(waypointsDir.Text.ToLower()))
                {
                    waypointsDir.Text = choofdlog.FileName;
                    Settings.Default.WaypointsDir = waypointsDir.Text;
                    Settings.Default.ReadWaypointsSubdirs = readSubdirs.Checked;
                    Settings.Default.Save();
                    // The list is emptied after the markers are cleared, then rebuilt once the new
                    // directory has been drawn, so it never shows markers from the old directory.
                    mapper.waypointFunctions.clearAllWaypoints();
                    populateList(0);
                    mapper.waypointFunctions.drawAllWaypoints(waypointsDir.Text, true);
                    populateList(0);
                }
            }
            // Setting None keeps this form open if it is shown modally.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            // The second argument is the visibility the marker should have, so passing the negated
            // flag toggles it; the button text is then read back from the new state.
            mapper.waypointFunctions.hideWaypoint(selectedWaypoint, !selectedWaypoint.IsVisible);
            if (selectedWaypoint.IsVisible)
            {
                hideButton.Text = "Hide Waypoint";
            }
            else
            {
                hideButton.Text = "Show Waypoint";
            }
            // The list is rebound at the same index so the row is redrawn and the selection
            // handler runs again.
            refreshList(waypointsListBox.SelectedIndex);
        }

        private void lockButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            mapper.waypointFunctions.lockWaypoint(selectedWaypoint, !selectedWaypoint.IsLocked);
            if (selectedWaypoint.IsLocked)
            {
                lockButton.Text = "Unlock Waypoint";
            }
            else
            {
                lockButton.Text = "Lock Waypoint";
            }
            refreshList(waypointsListBox.SelectedIndex);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            DialogResult result = MessageBox.Show("Do you wish to delete " + selectedWaypoint.Name + "?", "Delete Waypoint", System.Windows.Forms.MessageBoxButtons.YesNo);
            switch (result)
            {
                case DialogResult.No:
                    break;
                case DialogResult.Yes:
                    // A waypoint that belongs to a package is not deleted as a file. It is removed
                    // from the cache and the package's GPX file is written again through
                    // gpxFunctions, with the path read before the marker is removed.
                    if (selectedWaypoint.IsInPackage)
                    {
                        String filePath = selectedWaypoint.FilePath;
                        mapper.waypointFunctions.removeWaypointFromCache(selectedWaypoint);
                        mapper.gpxFunctions.writeGpxFile(filePath);
                    }
                    else
                    {
                        mapper.waypointFunctions.deleteWaypoint(selectedWaypoint);
                    }
                    // Calling reloadList with null selects nothing, because FindIndex compares
                    // every name with null and returns -1.
                    reloadList(null);
                    break;
            }
        }

        private void propertiesButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            // The properties dialog receives the marker itself, and its OK result is handled by
            // rebuilding the list.
            WaypointPropertiesPopUp waypointPropertiesPopUp = new WaypointPropertiesPopUp(mapper, selectedWaypoint);
            waypointPropertiesPopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult formresult = waypointPropertiesPopUp.ShowDialog();
            switch (formresult)
            {
                case DialogResult.OK:
                    // The waypoint's file is read afresh into new markers, so the list is rebuilt.
                    reloadList(selectedWaypoint.Name);
                    break;
                case DialogResult.Cancel:
                    break;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            waypointPropertiesPopUp.Dispose();
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        /// <summary>
        /// The Close button's DialogResult is OK in the designer, which ends the dialog without any
        /// code here.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
        }

        private void gotoButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint != null)
            {
                // A hidden waypoint is made visible before the map moves to it, so the map shows
                // the marker at its new centre.
                if (!selectedWaypoint.IsVisible)
                {
                    selectedWaypoint.IsVisible = true;
                    mapper.waypointFunctions.hideWaypoint(selectedWaypoint, true);
                }
                PointLatLng point = new PointLatLng(selectedWaypoint.Position.Lat, selectedWaypoint.Position.Lng);
                // The map is centred on the waypoint's position without changing the zoom.
                gmap.Position = point;
            }
            // The dialog closes with OK even when no waypoint is selected.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void LockAllButton_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the bulk call and the rebind, and is reset before the message
            // box opens.
            Cursor.Current = Cursors.WaitCursor;
            // The bulk actions act on the search results when a search is active, so on none when
            // it matches nothing.
            if (searchText.Text.Length == 0)
            {
                mapper.waypointFunctions.lockListedWaypoints(allWaypointMarkers, true);
            }
            else
            {
                mapper.waypointFunctions.lockListedWaypoints(filteredWaypointMarkers, true);
            }
            refreshList(waypointsListBox.SelectedIndex);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All waypoints have been locked", "Lock All Waypoints", MessageBoxButtons.OK);
        }

        private void UnlockAllButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (searchText.Text.Length == 0)
            {
                mapper.waypointFunctions.lockListedWaypoints(allWaypointMarkers, false);
            }
            else
            {
                mapper.waypointFunctions.lockListedWaypoints(filteredWaypointMarkers, false);
            }
            refreshList(waypointsListBox.SelectedIndex);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All waypoints have been unlocked", "Unlock All Waypoints", MessageBoxButtons.OK);
        }

        private void HideAllButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (searchText.Text.Length == 0)
            {
                // False is the target visibility, so every listed waypoint is hidden;
                // ShowAllButton_Click passes true.
                mapper.waypointFunctions.hideListedWaypoints(allWaypointMarkers, false);
            }
            else
            {
                mapper.waypointFunctions.hideListedWaypoints(filteredWaypointMarkers, false);
            }
            refreshList(waypointsListBox.SelectedIndex);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All waypoints have been hidden", "Hide All Waypoints", MessageBoxButtons.OK);
        }

        private void ShowAllButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (searchText.Text.Length == 0)
            {
                mapper.waypointFunctions.hideListedWaypoints(allWaypointMarkers, true);
            }
            else
            {
                mapper.waypointFunctions.hideListedWaypoints(filteredWaypointMarkers, true);
            }
            refreshList(waypointsListBox.SelectedIndex);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All waypoints have been shown", "Show All Waypoints", MessageBoxButtons.OK);
        }

        private void WaypointsListBox_DoubleClick(object sender, EventArgs e)
        {
            if (selectedWaypoint != null)
            {
                // This also closes the dialog, because gotoButton_Click sets DialogResult to OK.
                gotoButton_Click(sender, e);
            }
        }

        private void shareButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint != null)
            {
                // The message carries the waypoint's name in its texts and has the waypoint's GPX
                // file attached; for a packaged waypoint that file is the whole package.
                MapiMailMessage msg = new MapiMailMessage("Shared Waypoint '" + selectedWaypoint.Name + "'", "Please find attached waypoint '" + selectedWaypoint.Name + "' which I have shared with you");
                msg.Files.Add(selectedWaypoint.FilePath);
                msg.ShowDialog();
            }
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            WaypointNamePopUp waypointNamePopUp = new WaypointNamePopUp(mapper, selectedWaypoint);
            waypointNamePopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult formresult = waypointNamePopUp.ShowDialog();
            switch (formresult)
            {
                case DialogResult.OK:
                    // Rename only rebinds the list, so the renamed row keeps its place and the
                    // list is sorted again only at the next populateList.
                    refreshList(waypointsListBox.SelectedIndex);
                    break;
                case DialogResult.Cancel:
                    break;
            }
            waypointNamePopUp.Dispose();
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        private void packageButton_Click(object sender, EventArgs e)
        {
            // Only markers that are visible are packaged, and if a search is active, only the
            // matching ones.
            DialogResult result = MessageBox.Show("Do you wish to package all visible waypoints in the list?", "Package Waypoints", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                Mapper.Gpx.XmlSerializeGpx.Gpx gpx = new Mapper.Gpx.XmlSerializeGpx.Gpx();
                DateTime time = DateTime.Now;
                // The name uses the year without its century and with no leading zero, then month,
                // day and the time to the second, so packages made within the same second share a
                // name.
                gpx.name = "Waypoints_" + time.ToString("yMMdd") + "-" + time.ToString("HHmmss");
                gpx.isLocked = true;
                gpx.isVisible = true;
                gpx.defaultColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                gpx.symbol = "";
                // The Packages folder lives inside the waypoints directory and is created when it
                // is missing; paths are joined with backslashes.
                string FilePath = waypointsDir.Text + "\\Packages";
                if (!System.IO.Directory.Exists(FilePath))
                {
                    System.IO.Directory.CreateDirectory(FilePath);
                }
                gpx.filePath = FilePath + "\\" + gpx.name + ".gpx";
                gpx.wpts = new List<Mapper.Gpx.XmlSerializeGpx.Wpt>();

                // With no search active the whole list is packaged; a search that matches nothing
                // packages nothing.
                if (searchText.Text.Length == 0)
                {
                    foreach (WaypointMarker waypointMarker in allWaypointMarkers)
                    {
                        if (waypointMarker.IsVisible)
                        {
                            // Each marker's position, texts, colour, flags, symbol and label
                            // setting are copied into a new GPX waypoint.
                            Wpt movedWaypoint = new Wpt();
                            movedWaypoint.lat = waypointMarker.Position.Lat;
                            movedWaypoint.lon = waypointMarker.Position.Lng;
                            movedWaypoint.name = waypointMarker.Name;
                            movedWaypoint.desc = waypointMarker.Desc;
                            movedWaypoint.waypointColor = waypointMarker.Color;
                            movedWaypoint.isLocked = waypointMarker.IsLocked;
                            movedWaypoint.isVisible = waypointMarker.IsVisible;
                            movedWaypoint.sym = waypointMarker.Sym;
                            movedWaypoint.showLabel = waypointMarker.ShowLabel;
                            gpx.wpts.Add(movedWaypoint);
                        }
                    }
                }
                else
                {
                    foreach (WaypointMarker waypointMarker in filteredWaypointMarkers)
                    {
                        if (waypointMarker.IsVisible)
                        {
                            Wpt movedWaypoint = new Wpt();
                            movedWaypoint.lat = waypointMarker.Position.Lat;
                            movedWaypoint.lon = waypointMarker.Position.Lng;
                            movedWaypoint.name = waypointMarker.Name;
                            movedWaypoint.desc = waypointMarker.Desc;
                            movedWaypoint.waypointColor = waypointMarker.Color;
                            movedWaypoint.isLocked = waypointMarker.IsLocked;
                            movedWaypoint.isVisible = waypointMarker.IsVisible;
                            movedWaypoint.sym = waypointMarker.Sym;
                            movedWaypoint.showLabel = waypointMarker.ShowLabel;
                            gpx.wpts.Add(movedWaypoint);
                        }
                    }
                }
                // The package flags follow a majority with ties counting as a majority. For
                // example, with 4 waypoints of which 2 show labels, 2*2 >= 4, so showLabel is set;
                // with 1 of 4, 2 < 4, so it is not.
                if (gpx.wpts.Count > 0)
                {
                    int isLocked = 0;
                    int isVisible = 0;
                    int showLabel = 0;
                    int iconified = 0;
                    foreach (Wpt wpt in gpx.wpts)
                    {
                        if (wpt.isLocked) isLocked += 1;
                        if (wpt.isVisible) isVisible += 1;
                        if (wpt.showLabel) showLabel += 1;
                        // The symbol check ignores case, so "EXCLAMATION" counts, while null and
                        // empty symbols do not.
                        if (wpt.sym != null && wpt.sym.Length > 0 && wpt.sym.ToLower().Equals("exclamation")) iconified += 1;
                    }
                    if (isLocked * 2 >= gpx.wpts.Count) gpx.isLocked = true;
                    if (isVisible * 2 < gpx.wpts.Count) gpx.isVisible = false;
                    if (showLabel * 2 >= gpx.wpts.Count) gpx.showLabel = true;
                    if (iconified * 2 >= gpx.wpts.Count) gpx.symbol = "Exclamation";
                    // Only the file is written; the packaged markers are not loaded into the map
                    // or the list.
                    mapper.gpxFunctions.writeGpxToFile(gpx);
                    MessageBox.Show("All the waypoints have been written to '\\Packages\\" + gpx.name + ".gpx'", "Package Waypoints", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("There were not any visible waypoints", "Package Waypoints", MessageBoxButtons.OK);
                }
            }
        }

        private void searchText_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke rebuilds the filter from the snapshot and selects the first match.
            refreshList(0);
        }

        /// <summary>
        /// Binds the snapshot or a filter of it and reselects selectedIndex, clamped to the last
        /// row. For example, 3 matches and index 5 give row 2; no matches give -1, so nothing is
        /// selected. The snapshot itself is not rebuilt, so added or removed markers need
        /// populateList first.
        /// </summary>
        private void refreshList(int selectedIndex)
        {
            if (searchText.Text.Length == 0)
            {
                waypointsListBox.DisplayMember = "Name";
                waypointsListBox.DataSource = allWaypointMarkers;
                // Clearing to -1 first makes the next assignment a real change, so the selection
                // handler recomputes the info line and button texts even when the index stays the
                // same.
                waypointsListBox.SelectedIndex = -1;
                // With no search, as with one, the row of that index is selected (none for -1).
                if (selectedIndex >= 0)
                {
                    if (selectedIndex >= waypointsListBox.Items.Count)
                    {
                        selectedIndex = waypointsListBox.Items.Count - 1;
                    }
                    waypointsListBox.SelectedIndex = selectedIndex;
                }
                // The filtered list is cleared but kept.
                if (filteredWaypointMarkers != null) filteredWaypointMarkers.Clear();
                Text = "Waypoints (" + allWaypointMarkers.Count + ")";
            }
            else
            {
                // Matching is a case-insensitive substring test on the name, so "ber" matches both
                // "Berlin" and "Alberta".
                string search = searchText.Text.ToLower();
                filteredWaypointMarkers = new List<WaypointMarker>();
                foreach (WaypointMarker waypointMarker in allWaypointMarkers)
                {
                    if (waypointMarker != null)
                    { 
                        if (waypointMarker.Name.ToLower().Contains(search)) {
                        filteredWaypointMarkers.Add(waypointMarker);
                        }
                    }
                }
                waypointsListBox.DisplayMember = "Name";
                waypointsListBox.DataSource = filteredWaypointMarkers;
                waypointsListBox.SelectedIndex = -1;
                // selectedIndex -1, which callers pass when nothing was selected, is below any
                // count and stays -1.
                if (selectedIndex >= waypointsListBox.Items.Count)
                {
                    selectedIndex = waypointsListBox.Items.Count - 1;
                }
                waypointsListBox.SelectedIndex = selectedIndex;
                Text = "Waypoints (" + filteredWaypointMarkers.Count + ")";
            }
        }

        /// <summary>
        /// Rebuilds the list from the map's markers, after markers have left it or been replaced,
        /// keeping the search, and selects the waypoint of that name (none when it is gone).
        /// </summary>
        private void reloadList(string name)
        {
            // populateList binds the full snapshot, and refreshList then applies the search text
            // again. The name is then looked up in whichever list is bound, so a waypoint hidden
            // by the search ends up unselected, and of duplicate names the first is chosen.
            populateList(0);
            refreshList(0);
            waypointsListBox.SelectedIndex = ((List<WaypointMarker>)waypointsListBox.DataSource).FindIndex(m => m.Name.Equals(name));
        }

        private void defaultColourButton_Click(object sender, EventArgs e)
        {
            // Without a marker the properties dialog edits the default waypoint colour. Neither
            // result needs work here, because rows read that default when they are painted.
            WaypointPropertiesPopUp waypointPropertiesPopUp = new WaypointPropertiesPopUp(mapper);
            waypointPropertiesPopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult formresult = waypointPropertiesPopUp.ShowDialog();
            switch (formresult)
            {
                case DialogResult.OK:
                    break;
                case DialogResult.Cancel:
                    break;
            }
            waypointPropertiesPopUp.Dispose();
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        private void WaypointsPopUp_Shown(object sender, EventArgs e)
        {
            // Focus starts in the search box, so typing filters the list at once.
            this.searchText.Focus();
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            String filePath;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Settings.Default.WaypointsDir;
            openFileDialog.Filter = "GPX files (*.gpx)|*.gpx";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    filePath = openFileDialog.FileName;
                    Mapper.Gpx.XmlSerializeGpx.Gpx gpx = mapper.gpxFunctions.ReadGpxFile(filePath);
                    if (gpx == null || gpx.wpts.Count == 0)
                    {
                        MessageBox.Show("This file does not contain waypoints");
                    }
                    else
                    {
                        // The markers of the chosen file are collected first and removed
                        // afterwards, because the collection cannot change while it is being
                        // enumerated. The path comparison is exact and case-sensitive.
                        List<WaypointMarker> markersToDelete = new List<WaypointMarker>();
                        foreach (WaypointMarker waypointMarker in mapper.waypointFunctions.waypoints.Markers)
                        {
                            if (waypointMarker.FilePath.Equals(filePath)) markersToDelete.Add(waypointMarker);
                        }
                        foreach (WaypointMarker waypointMarker in markersToDelete)
                        {
                            mapper.waypointFunctions.waypoints.Markers.Remove(waypointMarker);
                        }
                        // The file is drawn again from disk, so the loaded waypoints replace the
                        // removed ones rather than adding duplicates.
                        mapper.waypointFunctions.drawWaypointsFromFile(filePath, true);
                        allWaypointMarkers = new List<WaypointMarker>();
                        foreach (WaypointMarker waypoint in mapper.waypointFunctions.waypoints.Markers)
                        {
                            allWaypointMarkers.Add(waypoint);
                        }
                        // The snapshot is rebuilt the same way as in populateList, but without
                        // rebinding, so refreshList below can bind it with the search applied.
                        allWaypointMarkers = allWaypointMarkers.OrderBy(o => o.Name).ToList();
                        int selectedIndex = 0;
                        Wpt firstWpt = gpx.wpts[0];
                        for (int i = 0; i < allWaypointMarkers.Count; i++)
                        {
                            WaypointMarker marker = allWaypointMarkers[i];
                            // The row to select is the marker from the loaded file whose name
                            // matches the file's first waypoint; without a match, index 0 of the
                            // snapshot is used.
                            if (marker.FilePath.Equals(gpx.filePath) && marker.Name.Equals(firstWpt.name))
                            {
                                selectedIndex = i;
                                break;
                            }
                        }
                        refreshList(0);
                        // The marker is found again in the list that is actually bound. If the
                        // search hides it, IndexOf gives -1 and nothing is selected.
                        waypointsListBox.SelectedIndex = ((List<WaypointMarker>)waypointsListBox.DataSource).IndexOf(allWaypointMarkers[selectedIndex]);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading, removing or redrawing ends here and shows only
                    // the exception's message.
                    DialogResult result = MessageBox.Show("Cannot read file from disk. Original error: " + ex.Message);
                }
                finally
                {
                }
            }
        }

        private void pullButton_Click(object sender, EventArgs e)
        {
            Popups.GpxPopUp gpxPopUp = new Popups.GpxPopUp("W");
            gpxPopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult formresult = gpxPopUp.ShowDialog();
            switch (formresult)
            {
                case DialogResult.OK:
                    String name = gpxPopUp.overlayName;
                    // The pulled waypoint is stored as <name>.gpx directly in the waypoints
                    // directory, and an existing local file with that name blocks the pull.
                    String filePath = waypointsDir.Text + "\\" + name + ".gpx";
                    if (File.Exists(filePath))
                    {
                        MessageBox.Show("The waypoint '" + name + "' already exists locally", "Pull Waypoint", MessageBoxButtons.OK);
                    }
                    else
                    {
                        if (UsbUtilities.pullWaypoint(waypointsDir.Text, name))
                        {
                            string gpxPath = waypointsDir.Text + "\\" + name + ".gpx";
                            mapper.waypointFunctions.drawWaypointsFromFile(gpxPath, true);
                            // Setting passedName makes the rebuilt list select the pulled
                            // waypoint.
                            passedName = name;
                            populateList(0);
                            MessageBox.Show("The waypoint '" + name + "' has been pulled", "Pull Waypoint", MessageBoxButtons.OK);
                        }
                        else
                        {
                            MessageBox.Show("The waypoint '" + name + "' could not be pulled", "Pull Waypoint", MessageBoxButtons.OK);
                        }
                    }
                    break;
            }
            gpxPopUp.Dispose();
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            // Clearing is followed by populateList, so the list drops the old markers before
            // drawAllOverlays recreates them; the second populateList lists the new ones.
            mapper.waypointFunctions.clearAllWaypoints();
            populateList(0);
            mapper.drawAllOverlays();
            populateList(0);
            MessageBox.Show("The Routes, Tracks and Waypoints have been refreshed'", "Refresh Overlays", MessageBoxButtons.OK);
        }

        private void readSubdirs_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox setting is saved before the redraw, and drawAllWaypoints is given the
            // directory shown in the text box.
            Settings.Default.ReadWaypointsSubdirs = readSubdirs.Checked;
            Settings.Default.Save();
            mapper.waypointFunctions.clearAllWaypoints();
            populateList(0);
            mapper.waypointFunctions.drawAllWaypoints(waypointsDir.Text, true);
            populateList(0);
        }

        private void countryButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null) return;
            // The full snapshot is passed along with the selected marker, whatever the search
            // shows, and the list is then rebound at the same row.
            mapper.waypointFunctions.getCountries(allWaypointMarkers, selectedWaypoint);
            refreshList(waypointsListBox.SelectedIndex);
        }

        private void pushButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint != null)
            {
                // An existing waypoint of that name on the device stops the push, so nothing on
                // the device is overwritten.
                if (UsbUtilities.remoteWaypointExists(selectedWaypoint.Name))
                {
                    MessageBox.Show("The waypoint '" + selectedWaypoint.Name + "' already exists on the Android device", "Push Waypoint", MessageBoxButtons.OK);
                }
                else
                {
                    if (UsbUtilities.pushWaypoint(selectedWaypoint.FilePath, selectedWaypoint.Name))
                    {
                        MessageBox.Show("The waypoint '" + selectedWaypoint.Name + "' has been pushed", "Push Waypoint", MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("The waypoint '" + selectedWaypoint.Name + "' could not be pushed", "Push Waypoint", MessageBoxButtons.OK);
                    }
                }
            }
        }
    }
}
