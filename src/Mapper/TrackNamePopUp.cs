/*
 * Lets the user rename one track. OK strips characters that are not allowed in file names and,
 * unless the name is unchanged ignoring case, deletes the track's old file, points the track at
 * "<name>.gpx" in the same folder, writes that file through the main form and repaints the map.
 * Quit returns Cancel and changes nothing.
 */
using Mapper.OverlayObjects;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Mapper
{
    public partial class TrackNamePopUp : Form
    {
        private Form1 mapper;
        private MapperTrack selectedTrack;
        public TrackNamePopUp(Form1 form1, MapperTrack track)
        {
            InitializeComponent();
            mapper = form1;
            // With no control box, OK and Quit are the only ways to close the dialog.
            ControlBox = false;
            selectedTrack = track;
            trackNameTextBox.Text = selectedTrack.Name;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            updateTrack(selectedTrack);
            DialogResult = DialogResult.OK;
        }

        private void updateTrack(MapperTrack track)
        {
            // For example, "North/South" becomes "NorthSouth", and the cleaned name is shown back
            // in the box.
            trackNameTextBox.Text = Path.GetInvalidFileNameChars().Aggregate(trackNameTextBox.Text, (current, c) => current.Replace(c.ToString(), string.Empty));
            // A rename that only changes letter case stops here, so no file is deleted or written.
            if (trackNameTextBox.Text.ToLower().Equals(track.Name.ToLower())) return;
            // The new file is placed in the same folder as the old one, as "<name>.gpx"; the old
            // file is deleted first.
            string fileName = Path.Combine(Path.GetDirectoryName(track.FilePath), trackNameTextBox.Text + ".gpx");
            if (File.Exists(track.FilePath))
            {
                File.Delete(track.FilePath);
            }
            track.Name = trackNameTextBox.Text;
            track.FilePath = fileName;
            mapper.gpxFunctions.writeGpxFile(fileName);
            mapper._gMap.Invalidate();
        }

        private void quitButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
