using Mapper.Markers;
using Mapper.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mapper
{
    public partial class WaypointPropertiesPopUp : Form
    {
        private Form1 mapper;
        private WaypointMarker selectedWaypoint;
        private int shownSymbol;

        /// <summary>
        /// The colour, symbol and label of one waypoint.
        /// </summary>
        public WaypointPropertiesPopUp(Form1 form1, WaypointMarker waypoint)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;
            selectedWaypoint = waypoint;
            Text = "Waypoint Properties - " + waypoint.Name;
            // A colour with no red, green or blue is drawn in the default colour, as in the list.
            Color colour = waypoint.Color;
            if (colour.R == 0 && colour.G == 0 && colour.B == 0) colour = ColorTranslator.FromHtml(Settings.Default.WaypointColour);
            colourButton.BackColor = colour;
            // A symbol name the map does not know is drawn as a circle, and is kept unless another is chosen.
            shownSymbol = 0;
            for (int i = 0; i < symbolComboBox.Items.Count; i++)
            {
                if (waypoint.Sym != null && waypoint.Sym.ToLower().Equals(symbolComboBox.Items[i].ToString().ToLower())) shownSymbol = i;
            }
            symbolComboBox.SelectedIndex = shownSymbol;
            showLabelCheckBox.Checked = waypoint.ShowLabel;
        }

        /// <summary>
        /// The default waypoint colour.
        /// </summary>
        public WaypointPropertiesPopUp(Form1 form1)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;
            Text = "Default Waypoint Colour";
            colourButton.BackColor = ColorTranslator.FromHtml(Settings.Default.WaypointColour);
            symbolLabel.Visible = false;
            symbolComboBox.Visible = false;
            showLabelCheckBox.Visible = false;
        }

        private void colourButton_Click(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                colorDialog.Color = colourButton.BackColor;
                if (colorDialog.ShowDialog() == DialogResult.OK) colourButton.BackColor = colorDialog.Color;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (selectedWaypoint == null)
            {
                Settings.Default.WaypointColour = new Common.Common(mapper._gMap).ColorToHex(colourButton.BackColor);
                Settings.Default.Save();
            }
            else
            {
                string file = selectedWaypoint.FilePath;
                selectedWaypoint.Color = colourButton.BackColor;
                if (symbolComboBox.SelectedIndex != shownSymbol) selectedWaypoint.Sym = symbolComboBox.SelectedItem.ToString();
                selectedWaypoint.ShowLabel = showLabelCheckBox.Checked;
                mapper.gpxFunctions.writeGpxFile(file);
                // A marker's icon is made when it is created, so the file's markers are read
                // afresh to show the new look.
                List<WaypointMarker> markers = mapper.waypointFunctions.waypoints.Markers.Cast<WaypointMarker>().Where(m => m.FilePath.Equals(file)).ToList();
                foreach (WaypointMarker marker in markers)
                {
                    mapper.waypointFunctions.removeWaypointFromCache(marker);
                }
                mapper.waypointFunctions.drawWaypointsFromFile(file, true);
            }
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
