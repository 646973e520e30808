/*
 * Lets the user pick an OpenRouteService route profile and a route preference from two fixed
 * lists, and stores the choices in the application settings. The constructor preselects the saved
 * values. OK, or a double-click on either list, saves both lists at once and closes with OK. Quit
 * closes with Abort and writes nothing.
 */
using System;
using System.Windows.Forms;

namespace Mapper
{
    public partial class OpenRouteServicePopUp : Form
    {
        private Form1 mapper;
        public OpenRouteServicePopUp(Form1 form1)
        {
            InitializeComponent();
            mapper = form1;
            ControlBox = false;

            // Matching is exact and case-sensitive, so a saved value that is not one of the items
            // leaves that list with no selection.
            string curRouteType = Mapper.Properties.Settings.Default.OrsRouteType;
            for (int i = 0; i < routeTypeListBox.Items.Count; i++)
            {
                var item = routeTypeListBox.Items[i];
                if (curRouteType.Equals(item.ToString()))
                {
                    routeTypeListBox.SelectedIndex = i;
                }
            }
            string curPreference = Mapper.Properties.Settings.Default.OrsPreference;
            for (int i = 0; i < preferencesListBox.Items.Count; i++)
            {
                var item = preferencesListBox.Items[i];
                if (curPreference.Equals(item.ToString()))
                {
                    preferencesListBox.SelectedIndex = i;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A list with nothing selected keeps its saved value.
            Mapper.Properties.Settings.Default.OrsRouteType = routeTypeListBox.SelectedItem?.ToString() ?? Mapper.Properties.Settings.Default.OrsRouteType;
            Mapper.Properties.Settings.Default.OrsPreference = preferencesListBox.SelectedItem?.ToString() ?? Mapper.Properties.Settings.Default.OrsPreference;

            Mapper.Properties.Settings.Default.Save();
            DialogResult = DialogResult.OK;

        }

        private void quitButton_Click(object sender, EventArgs e)
        {
            // Nothing is written, and the dialog closes with Abort rather than Cancel.
            DialogResult = DialogResult.Abort;
        }

        private void routeTypeListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click saves both lists, including the one not clicked, and closes just as
            // OK does.
            okButton_Click(sender, e);
        }

        private void preferencesListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            okButton_Click(sender, e); 
        }
    }
}
