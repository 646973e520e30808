using Mapper.OverlayObjects;
using Mapper.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mapper
{
    public partial class TrackPropertiesPopUp : Form
    {
        private Form1 mapper;
        private MapperTrack selectedTrack;
        private Color colour;

        /// <summary>
        /// The colour and width of one track; a track with none of its own shows the defaults.
        /// </summary>
        public TrackPropertiesPopUp(Form1 form1, MapperTrack track)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;
            selectedTrack = track;
            Text = "Track Properties - " + track.Name;
            colour = track.TrackBaseColour;
            if (colour.Name.Equals("0")) colour = ColorTranslator.FromHtml(Settings.Default.TrackColour);
            showColour();
            widthUpDown.Value = track.TrackBaseWidth == 0 ? Settings.Default.TrackWidth : (decimal)track.TrackBaseWidth;
        }

        /// <summary>
        /// The default track colour and width.
        /// </summary>
        public TrackPropertiesPopUp(Form1 form1)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;
            Text = "Default Track Colour";
            colour = ColorTranslator.FromHtml(Settings.Default.TrackColour);
            showColour();
            widthUpDown.Value = Settings.Default.TrackWidth;
        }

        /// <summary>
        /// A button cannot show a see-through colour, so it shows the colour without its alpha.
        /// </summary>
        private void showColour()
        {
            colourButton.BackColor = Color.FromArgb(colour.R, colour.G, colour.B);
        }

        private void colourButton_Click(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                colorDialog.Color = colourButton.BackColor;
                // The dialog picks opaque colours: the alpha of the old colour is kept.
                if (colorDialog.ShowDialog() == DialogResult.OK) colour = Color.FromArgb(colour.A, colorDialog.Color);
            }
            showColour();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (selectedTrack == null)
            {
                Settings.Default.TrackColour = new Common.Common(mapper._gMap).ColorToHex(colour);
                Settings.Default.TrackWidth = (int)widthUpDown.Value;
                Settings.Default.Save();
            }
            else
            {
                mapper.trackFunctions.changePen(selectedTrack, colour, (int)widthUpDown.Value);
            }
            mapper._gMap.Refresh();
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
