using Mapper.Markers;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Mapper
{
    public partial class WaypointNamePopUp : Form
    {
        private Form1 mapper;
        private WaypointMarker selectedWaypoint;
        public WaypointNamePopUp(Form1 form1, WaypointMarker waypoint)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;
            selectedWaypoint = waypoint;
            waypointNameTextBox.Text = selectedWaypoint.Name;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            updateWaypoint(selectedWaypoint);
            DialogResult = DialogResult.OK;
        }


        private void updateWaypoint(WaypointMarker waypoint)
        {
            bool nameChanged = false;
            // Characters not allowed in file names are removed because the name becomes the GPX
            // file name.
            waypointNameTextBox.Text = Path.GetInvalidFileNameChars().Aggregate(waypointNameTextBox.Text, (current, c) => current.Replace(c.ToString(), string.Empty));
            // The comparison ignores case, so a rename that only changes letter case does nothing.
            if (!waypointNameTextBox.Text.ToLower().Equals(selectedWaypoint.Name.ToLower())) nameChanged = true;
            if (!nameChanged)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // A waypoint of a package is renamed inside the package, which is written again: its
            // file holds the package's other waypoints too.
            if (selectedWaypoint.IsInPackage)
            {
                waypoint.Name = waypointNameTextBox.Text;
                mapper.gpxFunctions.writeGpxFile(waypoint.FilePath);
                mapper._gMap.Invalidate();
                return;
            }
            // The old file is deleted only after the new one is written, so if the write fails
            // the old file remains.
            string deleteFilePath = selectedWaypoint.FilePath;
            // The new file is placed in the same folder as the old one, as "<name>.gpx".
            string fileName = Path.GetDirectoryName(selectedWaypoint.FilePath) + @"\" + waypointNameTextBox.Text + ".gpx";
            // Another waypoint's file of that name is never written over; the waypoint's own file
            // is written again in place.
            bool ownFile = Path.GetFileNameWithoutExtension(deleteFilePath).ToLower().Equals(waypointNameTextBox.Text.ToLower());
            if (!ownFile && File.Exists(fileName))
            {
                MessageBox.Show("The waypoint '" + waypointNameTextBox.Text + "' already exists", "Rename Waypoint", MessageBoxButtons.OK);
                return;
            }
            waypoint.Name = waypointNameTextBox.Text;
            waypoint.FilePath = fileName;
            // The marker's name and path are updated first, then the file is written and the map
            // redrawn so the new label shows.
            mapper.gpxFunctions.writeGpxFile(fileName);
            if (!ownFile && File.Exists(deleteFilePath))
            {
                File.Delete(deleteFilePath);
            }
            mapper._gMap.Invalidate();
        }

        private void quitButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
        }
    }
}
