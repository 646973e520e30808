/*
 * Lists every track held in mapper.trackFunctions.tracks.Routes, sorted by name, and acts on the
 * one the user selects. Selecting an item reads that track's GPX file into the shared gpx and
 * gpxTrack fields, and the action handlers then work on gpx.trks[0] through the main form's track,
 * route and GPX helpers. After a change, the handlers rebuild the list with populateList and try
 * to keep or restore the selection. passedName carries a track name to select on the next rebuild;
 * the constructor, pull and load set it. Most handlers reset DialogResult to None so the form
 * stays open, while Goto sets OK, which closes the form when it is shown with ShowDialog.
 */
using static Mapper.Gpx.XmlSerializeGpx;
using GMap.NET;
using GMap.NET.WindowsForms;
using Microsoft.WindowsAPICodePack.Dialogs;
using Mapper.Common;
using Mapper.OverlayObjects;
using Mapper.Popups;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mapper
{
    public partial class TracksPopUp : Form
    {
        /// <summary>
        /// Main form; its trackFunctions, routeFunctions, gpxFunctions, selectedTrack and
        /// drawAllOverlays are all reached through this reference.
        /// </summary>
        private Form1 mapper;
        /// <summary>
        /// Map control taken from mapper._gMap; gotoButton_Click recentres it on a track.
        /// </summary>
        private GMapControl gmap;
        /// <summary>
        /// GPX file read for the current list selection. It is set to null when nothing is
        /// selected, and the action handlers return early or skip their work in that case.
        /// </summary>
        private Gpx.XmlSerializeGpx.Gpx gpx;
        /// <summary>
        /// First track of gpx, kept for setButtons and the hide button text; it stays null until a
        /// selection has been read.
        /// </summary>
        private Gpx.XmlSerializeGpx.Trk gpxTrack;
        /// <summary>
        /// Track name to select on the next populateList; cleared there once the list has items.
        /// </summary>
        private String passedName = null;

        public TracksPopUp(Form1 form1, String passedName)
        {
            InitializeComponent();
            mapper = form1;
            // Without a control box there is no title-bar close button, so the form is left
            // through its own buttons.
            ControlBox = false;
            gmap = mapper._gMap;

            tracksDir.Text = Properties.Settings.Default.TracksDir;
            // When the stored setting is true, setting Checked raises readSubdirs_CheckedChanged
            // here, which saves settings and reloads every track before the constructor finishes;
            // the passed name is kept for the list below.
            readSubdirs.Checked = Properties.Settings.Default.ReadTracksSubdirs;
            this.passedName = passedName;
            // Runs after passedName is set, so the track named by the caller is selected if it is
            // listed.
            populateList(0);

            // Push and pull stay usable only while UsbUtilities.remoteTrackSettingsOK reports
            // true.
            if (UsbUtilities.remoteTrackSettingsOK())
            {
                pushButton.Enabled = true;
                pullButton.Enabled = true;
            }
            else
            {
                pushButton.Enabled = false;
                pullButton.Enabled = false;
            }

            String deviceName = Properties.Settings.Default.UsbTracksDevice;
            // A non-empty device name is put into both button captions, e.g. "Phone" gives "Push
            // to 'Phone'" and "Pull from 'Phone'".
            if (deviceName.Length > 0)
                pushButton.Text = "Push to '" + deviceName + "'";
            if (deviceName.Length > 0)
                pullButton.Text = "Pull from '" + deviceName + "'";
        }

        /// <summary>
        /// One list entry: Value is the track's file path, read on selection; Text is the shown
        /// name (the DisplayMember); color is the track's base colour used by
        /// tracksListBox_DrawItem.
        /// </summary>
        public class TrackFile
        {
            public string Value { get; set; }

            public string Text { get; set; }

            public Color color { get; set; }
        }

        /// <summary>
        /// Rebuilds the list from the loaded tracks and chooses the selection. Each SelectedIndex
        /// assignment raises tracksListBox_SelectedIndexChanged, which re-reads a GPX file, so one
        /// rebuild can read several files.
        /// </summary>
        private void populateList(int selectedIndex)
        {
            // The DataSource must be detached first, because Items cannot be changed while the
            // list is data-bound.
            tracksListBox.DataSource = null;
            tracksListBox.Items.Clear();

            List<TrackFile> trackNames = new List<TrackFile>();

            for (int i = 0; i < mapper.trackFunctions.tracks.Routes.Count; i++)
            {
                // Each entry in Routes is cast to MapperTrack, so the list holds only MapperTrack
                // objects.
                MapperTrack track = (MapperTrack)mapper.trackFunctions.tracks.Routes[i];
                TrackFile trackFile = new TrackFile { Value = track.FilePath, Text = track.Name, color = track.TrackBaseColour };
                trackNames.Add(trackFile);
            }
            // OrderBy is a stable sort, so tracks with equal names keep their order from Routes.
            var trackSource = trackNames.OrderBy(o => o.Text).ToList();

            tracksListBox.DisplayMember = "Text";
            tracksListBox.DataSource = trackSource;

            // Selection precedence: index 0 first, then a match on passedName, then a non-zero
            // selectedIndex. With an empty list nothing is selected and passedName is kept.
            if (trackSource.Count > 0)
            {
                tracksListBox.SelectedIndex = 0;
                if (passedName != null)
                {
                    for (int i = 0; i < trackSource.Count; i++)
                    {
                        // Exact, case-sensitive match; if several tracks share the name, the last
                        // one in sorted order wins.
                        if (trackSource[i].Text.Equals(passedName))
                            tracksListBox.SelectedIndex = i;
                    }
                    passedName = null;
                }

                // Zero means no request, so it never overrides passedName. An index past the end
                // is clamped: asking for 4 in a 4-item list selects 3.
                if (selectedIndex != 0)
                {
                    if (selectedIndex >= tracksListBox.Items.Count)
                    {
                        selectedIndex = tracksListBox.Items.Count - 1;
                    }
                    tracksListBox.SelectedIndex = selectedIndex;
                }
            }
            // The title shows the count, e.g. "Tracks (12)".
            this.Text = "Tracks (" + trackSource.Count.ToString() + ")";
        }

        /// <summary>
        /// Reads the selected track's file on every selection change, fills the distance line, sets
        /// the hide button caption and updates button states.
        /// </summary>
        private void tracksListBox_SelectedIndexChanged(object sender, EventArgs e)
        {

            String info = "";

            if (tracksListBox.SelectedIndex >= 0 && tracksListBox.SelectedItem != null)
            {
                // read track to get details
                gpx = mapper.gpxFunctions.ReadGpxFile((tracksListBox.SelectedItem as TrackFile).Value);
                // A file holding only routes is listed as tracks (drawTrack converts it), so it is
                // converted here too.
                if (gpx.trks.Count == 0) gpx = mapper.gpxFunctions.convertRoutesToTracks(gpx);
                // Only the first track in the file is shown or acted on.
                gpxTrack = gpx.trks[0];
                // Distance is shown to two decimals in both units. For example, a trackDistance of
                // 12.3456 gives "12.35 km 7.67 miles", because 12.3456 × 0.621371 ≈ 7.6712.
                String dist = Math.Round(gpxTrack.trackDistance, 2).ToString() + " km " + Math.Round(gpxTrack.trackDistance * 0.621371, 2).ToString() + " miles";
                info = "Points " + gpxTrack.trkseg.trkpts.Count().ToString() + " Distance " + dist;
            }
            else
            {
                // With no selection, the info line and hide caption are left unchanged.
                gpx = null;
                setButtons();
                return;
            }
            trackInfo.Text = info;

            // The caption follows the visibility flag stored in the file, not the map overlay.
            if (gpxTrack.isVisible)
            {
                hideButton.Text = "Hide Track";
            }
            else
            {
                hideButton.Text = "Show Track";
            }

            setButtons();
        }

        /// <summary>
        /// Rename, colour, hide, delete and share are turned off when no track has been read or the
        /// track is read-only. Goto, convert, load, push and pull are never changed here.
        /// </summary>
        private void setButtons()
        {
            if (gpxTrack == null || gpxTrack.isReadOnly)
            {
                renameButton.Enabled = false;
                propertiesButton.Enabled = false;
                hideButton.Enabled = false;
                deleteButton.Enabled = false;
                shareButton.Enabled = false;
                //goto button always enabled
            }
            else
            {
                renameButton.Enabled = true;
                propertiesButton.Enabled = true;
                hideButton.Enabled = true;
                deleteButton.Enabled = true;
                shareButton.Enabled = true;
            }
        }

        /// <summary>
        /// Owner-draw handler for the list; each row is painted in its track's colour when
        /// selected.
        /// </summary>
        public void tracksListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            // The settings colour is the default, parsed as an HTML colour string.
            Color colour = System.Drawing.ColorTranslator.FromHtml(Properties.Settings.Default.TrackColour);
            TrackFile item = tracksListBox.Items[e.Index] as TrackFile;
            // The track's own colour is used only if any RGB channel is non-zero, so pure black
            // falls back to the default.
            if (item != null)
                if (item.color.R > 0 || item.color.G > 0 || item.color.B > 0)
                    colour = item.color;
            // Alpha is dropped, so a half-transparent track colour is painted fully opaque.
            colour = Color.FromArgb(colour.R, colour.G, colour.B);

            Brush brush = Brushes.Black;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // Removing the Selected flag with XOR makes DrawBackground paint the passed track
                // colour instead of the system highlight colour; white text keeps the name
                // readable on it.
                e = new DrawItemEventArgs(e.Graphics,
                    e.Font,
                    e.Bounds,
                    e.Index,
                    e.State ^ DrawItemState.Selected,
                    e.ForeColor, colour);

                brush = Brushes.White;
            }

            e.DrawBackground();
            e.Graphics.DrawString(item.Text, e.Font, brush, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Folder picker for the tracks directory. Choosing a new folder saves it, unloads all
        /// tracks, loads the tracks from the new folder and rebuilds the list.
        /// </summary>
        private void directoryPickButton_Click(object sender, EventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            if (tracksDir.Text != null)
                dialog.InitialDirectory = tracksDir.Text;
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // The comparison ignores case, so choosing the same folder with different casing
                // changes nothing.
                if (!dialog.FileName.ToLower().Equals(tracksDir.Text.ToLower()))
                {
                    tracksDir.Text = dialog.FileName;
                    Properties.Settings.Default.TracksDir = tracksDir.Text;
                    Properties.Settings.Default.ReadTracksSubdirs = readSubdirs.Checked;
                    Properties.Settings.Default.Save();
                    mapper.trackFunctions.clearAllTracks();
                    // The first rebuild empties the list while no tracks are loaded; the second
                    // lists the tracks read from the new folder.
                    populateList(0);
                    mapper.trackFunctions.drawAllTracks(tracksDir.Text, true);
                    populateList(0);
                }
            }
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Toggles the selected track's map visibility, then re-reads the file so both the caption
        /// and mTrack follow the flag as saved.
        /// </summary>
        private void hideButton_Click(object sender, EventArgs e)
        {
            if (gpx == null) return;
            Trk trk = gpx.trks[0];
            // check if is already loaded - should be!
            MapperTrack mTrack = mapper.trackFunctions.createAndDisplayTrack(trk);
            // switch overlay visibility
            mapper.trackFunctions.hideTrack(mTrack, !mTrack.IsVisible);
            // re-read track to get visibility
            gpx = mapper.gpxFunctions.ReadGpxFile(trk.filePath);
            // The re-read copy replaces the gpx field, so later actions see the updated flag.
            trk = gpx.trks[0];
            if (mTrack != null)
                mTrack.IsVisible = trk.isVisible;

            if (trk.isVisible)
            {
                hideButton.Text = "Hide Track";
            }
            else
            {
                hideButton.Text = "Show Track";
            }
        }

        /// <summary>
        /// Asks for confirmation and, on Yes, deletes the track through trackFunctions. The list is
        /// then rebuilt at the old index, so deleting the last of five entries (index 4) selects
        /// the new last entry (index 3).
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (gpx == null) return;
            Trk trk = gpx.trks[0];
            DialogResult response = MessageBox.Show("Do you wish to delete " + trk.name + "?", "Delete Track", MessageBoxButtons.YesNo);
            if (response == DialogResult.No)
            {
                // do nothing
            }
            else if (response == DialogResult.Yes)
            {
                // check if is already loaded - should be!
                MapperTrack mTrack = mapper.trackFunctions.createAndDisplayTrack(trk);
                mapper.trackFunctions.deleteTrack(mTrack);
                int lastSelectedIndex = tracksListBox.SelectedIndex;
                populateList(lastSelectedIndex);
            }
        }

        /// <summary>
        /// Opens the colour and width editor for the selected track. On OK the list is rebuilt so
        /// the row is redrawn in the new colour.
        /// </summary>
        private void propertiesButton_Click(object sender, EventArgs e)
        {
            if (gpx == null) return;
            Trk trk = gpx.trks[0];
            // check if is already loaded - should be!
            MapperTrack mTrack = mapper.trackFunctions.createAndDisplayTrack(trk);
            TrackPropertiesPopUp trackPropertiesPopUp = new TrackPropertiesPopUp(mapper, mTrack);
            trackPropertiesPopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult result = trackPropertiesPopUp.ShowDialog();
            if (result == DialogResult.OK)
            {
                int lastSelectedIndex = tracksListBox.SelectedIndex;
                populateList(lastSelectedIndex);
            }
            else if (result == DialogResult.Cancel)
            {
                // do nothing
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            trackPropertiesPopUp.Dispose();

            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Makes sure the selected track is shown on the map, then centres the map on its first
        /// point and sets DialogResult to OK, which closes the form.
        /// </summary>
        private void gotoButton_Click(object sender, EventArgs e)
        {
            if (gpx != null)
            {
                Trk trk = gpx.trks[0];
                // check if is already loaded - should be!
                MapperTrack mTrack = mapper.trackFunctions.findTrackByName(trk.name);
                // The track is redrawn and made visible if its file marks it hidden or no loaded
                // track has that name.
                if (!trk.isVisible || mTrack == null)
                {
                    mTrack = mapper.trackFunctions.createAndDisplayTrack(trk);
                    mapper.trackFunctions.hideTrack(mTrack, true);
                    // re-read track to get visibility
                    gpx = mapper.gpxFunctions.ReadGpxFile(trk.filePath);
                }
                // Uses trk from before the re-read; only the map position changes, not the zoom.
                PointLatLng point1 = new PointLatLng(trk.trkseg.trkpts[0].lat, trk.trkseg.trkpts[0].lon);
                gmap.Position = point1;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// TrackPropertiesPopUp built without a track edits the default colour. On OK the rebuild
        /// redraws rows that have no colour of their own in the new default.
        /// </summary>
        private void DefaultColourButton_Click(object sender, EventArgs e)
        {
            TrackPropertiesPopUp trackPropertiesPopUp = new TrackPropertiesPopUp(mapper);
            trackPropertiesPopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult result = trackPropertiesPopUp.ShowDialog();
            if (result == DialogResult.OK)
            {
                int lastSelectedIndex = tracksListBox.SelectedIndex;
                populateList(lastSelectedIndex);
            }
            else if (result == DialogResult.Cancel)
            {
                // do nothing
            }
            trackPropertiesPopUp.Dispose();

            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Hides every track (false means hidden; ShowAllButton_Click passes true) and shows a wait
        /// cursor while it runs.
        /// </summary>
        private void HideAllButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            mapper.trackFunctions.hideAllTracks(false);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All tracks have been hidden", "Hide All Tracks", MessageBoxButtons.OK);
        }

        private void ShowAllButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            mapper.trackFunctions.hideAllTracks(true);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("All tracks have been shown", "Show All Tracks", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Converts the selected track to a route. On success the track is hidden, the main form's
        /// selected track is cleared, and the route is dropped from the route cache and drawn again
        /// by name.
        /// </summary>
        private void ConvertButton_Click(object sender, EventArgs e)
        {
            if (gpx == null) return;
            Trk trk = gpx.trks[0];
            // The wait cursor covers only loading the track, not the conversion.
            Cursor.Current = Cursors.WaitCursor;
            MapperTrack track = mapper.trackFunctions.createAndDisplayTrack(trk);
            Cursor.Current = Cursors.Default;
            // A null name means the conversion failed, and only a message is shown.
            String routeName = mapper.trackFunctions.convertToRoute(track);
            if (routeName != null)
            {
                mapper.trackFunctions.hideTrack(track, false);
                if (mapper.selectedTrack != null)
                {
                    mapper.selectedTrack = null;
                }
                MapperRoute mRoute = mapper.routeFunctions.findRoute(routeName, true);
                mapper.routeFunctions.removeRouteFromCache(mRoute);
                mapper.routeFunctions.drawRoute(routeName, true);
                MessageBox.Show("The track '" + track.Name + "' has been converted", "Convert Track", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("The track '" + track.Name + "' cannot be converted", "Convert Track", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Goto runs only when a track has been read, so double-clicking empty space does not close
        /// the form.
        /// </summary>
        private void TracksListBox_DoubleClick(object sender, EventArgs e)
        {
            if (gpx != null)
            {
                gotoButton_Click(sender, e);
            }
        }

        /// <summary>
        /// Opens a mail message with the track's GPX file attached.
        /// </summary>
        private void shareButton_Click(object sender, EventArgs e)
        {
            if (gpx != null && gpx.trks[0] != null)
            {
                Trk trk = gpx.trks[0];
                MapiMailMessage mail = new MapiMailMessage("Shared Track '" + trk.name + "'", "Please find attached track '" + trk.name + "' which I have shared with you");
                mail.Files.Add(trk.filePath);
                mail.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the rename dialog for the selected track and rebuilds the list on OK so the new
        /// name is shown and sorted.
        /// </summary>
        private void renameButton_Click(object sender, EventArgs e)
        {
            if (gpx == null) return;
            Trk trk = gpx.trks[0];
            // check if is already loaded - should be!
            MapperTrack mTrack = mapper.trackFunctions.createAndDisplayTrack(trk);
            TrackNamePopUp trackNamePopUp = new TrackNamePopUp(mapper, mTrack);
            trackNamePopUp.StartPosition = FormStartPosition.CenterScreen;
            DialogResult result = trackNamePopUp.ShowDialog();
            if (result == DialogResult.OK)
            {
                int lastSelectedIndex = tracksListBox.SelectedIndex;
                populateList(lastSelectedIndex);
            }
            else if (result == DialogResult.Cancel)
            {
                // do nothing
            }
            trackNamePopUp.Dispose();

            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Sends the selected track's file to the remote device, refusing if a track with that name
        /// already exists there. Unlike the other actions, it also checks that the file holds at
        /// least one track.
        /// </summary>
        private void pushButton_Click(object sender, EventArgs e)
        {
            if (gpx != null && gpx.trks.Count > 0)
            {
                if (UsbUtilities.remoteTrackExists(gpx.trks[0].name))
                {
                    MessageBox.Show("The track '" + gpx.trks[0].name + "' already exists on the Android device", "Push Track", MessageBoxButtons.OK);
                }
                else if (UsbUtilities.pushTrack(gpx.trks[0].filePath, gpx.trks[0].name))
                {
                    MessageBox.Show("The track '" + gpx.trks[0].name + "' has been pushed", "Push Track", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("The track '" + gpx.trks[0].name + "' could not be pushed", "Push Track", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a remote track and copies it into the tracks directory. An existing
        /// local file with the same name blocks the copy. On success, the track is drawn and
        /// selected in the rebuilt list.
        /// </summary>
        private void pullButton_Click(object sender, EventArgs e)
        {
            // show list of files from remote location
            GpxPopUp pullTrackPopup = new GpxPopUp("T");
            pullTrackPopup.StartPosition = FormStartPosition.CenterScreen;
            DialogResult response = pullTrackPopup.ShowDialog();
            if (response == DialogResult.OK)
            {
                String trackName = pullTrackPopup.overlayName;
                // The local path is built as directory + "\" + name + ".gpx", e.g. "D:\Tracks" and
                // "Walk" give "D:\Tracks\Walk.gpx".
                String trackFile = tracksDir.Text + @"\" + trackName + ".gpx";
                if (System.IO.File.Exists(trackFile))
                {
                    MessageBox.Show("The track '" + trackName + "' already exists locally", "Pull Track", MessageBoxButtons.OK);
                }
                else if (UsbUtilities.pullTrack(tracksDir.Text, trackName))
                {
                    String localTrack = tracksDir.Text + @"\" + trackName + ".gpx";
                    mapper.trackFunctions.drawTrack(localTrack, true);
                    passedName = trackName;
                    populateList(0);
                    MessageBox.Show("The track '" + trackName + "' has been pulled", "Pull Track", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("The track '" + trackName + "' could not be pulled", "Pull Track", MessageBoxButtons.OK);
                }
            }
            // Disposed on every path, because it was shown with ShowDialog.
            pullTrackPopup.Dispose();
        }

        /// <summary>
        /// Loads any GPX file chosen by the user as a track and selects it in the rebuilt list.
        /// Files without a track are refused, and read errors are shown in a message box.
        /// </summary>
        private void loadButton_Click(object sender, EventArgs e)
        {
            string filePath;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Properties.Settings.Default.TracksDir;
            openFileDialog.Filter = "GPX files (*.gpx)|*.gpx";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    filePath = openFileDialog.FileName;
                    //Read the contents of the file into gpx class
                    Gpx.XmlSerializeGpx.Gpx gpx = mapper.gpxFunctions.ReadGpxFile(filePath);
                    if (gpx == null || gpx.trks.Count == 0)
                    {
                        MessageBox.Show("This file does not contain a track");
                    }
                    else
                    {
                        Trk trk = gpx.trks[0];
                        // check if is already loaded - should be!
                        List<MapperTrack> mTracks = new List<MapperTrack>();
                        // Matching entries are collected first and removed afterwards, because
                        // removing from Routes while enumerating it would break the loop. The path
                        // match is exact and case-sensitive.
                        foreach (MapperTrack mTrack in mapper.trackFunctions.tracks.Routes)
                        {
                            if (mTrack.FilePath.Equals(filePath))
                                mTracks.Add(mTrack);
                        }
                        foreach (MapperTrack mTrack in mTracks)
                        {
                            mapper.trackFunctions.removeTrackFromCache(mTrack);
                        }
                        // With any old copy removed from the cache, the track is read again from
                        // the file.
                        mapper.trackFunctions.drawTrack(filePath, true);
                        passedName = trk.name;

                        populateList(0);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot read file from disk. Original error: " + ex.Message);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Unloads all tracks, redraws every overlay through the main form and rebuilds the list.
        /// The first rebuild only empties the list while nothing is loaded.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            mapper.trackFunctions.clearAllTracks();
            populateList(0);
            mapper.drawAllOverlays();
            populateList(0);
            MessageBox.Show("The Routes, Tracks and Waypoints have been refreshed'", "Refresh Overlays", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Saves the subdirectory setting, then reloads all tracks from the current directory so
        /// the list matches it.
        /// </summary>
        private void readSubdirs_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ReadTracksSubdirs = readSubdirs.Checked;
            Properties.Settings.Default.Save();
            mapper.trackFunctions.clearAllTracks();
            populateList(0);
            mapper.trackFunctions.drawAllTracks(tracksDir.Text, true);
            populateList(0);
        }

        /// <summary>
        /// Does nothing; the form closes because InitializeComponent gives okButton a DialogResult
        /// of OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
        }
    }
}
