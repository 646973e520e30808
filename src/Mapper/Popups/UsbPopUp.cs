/*
 * Edits the saved device and folder settings for routes, tracks and waypoints on an attached
 * device. Load copies each setting into a pair of labels and marks a section "(Not Connected)"
 * when its check fails. The pick buttons open UsbFilePicker and write its result into the labels,
 * and Save writes all six labels back to the settings. Picking a routes folder that ends in
 * "routes" can also fill blank tracks and waypoints entries with sibling folders.
 */
using Mapper.Common;
using System;
using System.Windows.Forms;

namespace Mapper.Popups
{
  public partial class UsbPopUp : Form
  {
    public UsbPopUp()
    {
      InitializeComponent();
    }

    private void UsbPopUp_Load(object sender, EventArgs e)
    {

      // Every label is overwritten here, so the designer placeholder texts never reach the
      // settings on Save.
      if (Properties.Settings.Default.UsbRoutesDevice.Length > 0)
      {
        routesDevice.Text = Properties.Settings.Default.UsbRoutesDevice;
      }
      else
      {
        routesDevice.Text = "";
      }

      if (Properties.Settings.Default.UsbRoutesDir.Length > 0)
      {
        routesDirectory.Text = Properties.Settings.Default.UsbRoutesDir;
      }
      else
      {
        routesDirectory.Text = "";
      }
      if (Properties.Settings.Default.UsbTracksDevice.Length > 0)
      {
        tracksDevice.Text = Properties.Settings.Default.UsbTracksDevice;
      }
      else
      {
        tracksDevice.Text = "";
      }

      if (Properties.Settings.Default.UsbTracksDir.Length > 0)
      {
        tracksDirectory.Text = Properties.Settings.Default.UsbTracksDir;
      }
      else
      {
        tracksDirectory.Text = "";
      }
      if (Properties.Settings.Default.UsbWaypointsDevice.Length > 0)
      {
        waypointsDevice.Text = Properties.Settings.Default.UsbWaypointsDevice;
      }
      else
      {
        waypointsDevice.Text = "";
      }

      if (Properties.Settings.Default.UsbWaypointsDir.Length > 0)
      {
        waypointsDirectory.Text = Properties.Settings.Default.UsbWaypointsDir;
      }
      else
      {
        waypointsDirectory.Text = "";
      }
      // The checks run only for sections that have a device name; a blank section keeps its plain
      // heading.
      if (routesDevice.Text.Length > 0)
      {
        if (!UsbUtilities.remoteRouteSettingsOK())
        {
          routesLabel.Text = "Routes (Not Connected)";
        }
      }
      if (tracksDevice.Text.Length > 0)
      {
        if (!UsbUtilities.remoteTrackSettingsOK())
        {
          tracksLabel.Text = "Tracks (Not Connected)";
        }
      }
      if (waypointsDevice.Text.Length > 0)
      {
        if (!UsbUtilities.remoteWaypointSettingsOK())
        {
          waypointsLabel.Text = "Waypoints (Not Connected)";
        }
      }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      Properties.Settings.Default.UsbRoutesDevice = routesDevice.Text;
      Properties.Settings.Default.UsbRoutesDir = routesDirectory.Text;
      Properties.Settings.Default.UsbTracksDevice = tracksDevice.Text;
      Properties.Settings.Default.UsbTracksDir = tracksDirectory.Text;
      Properties.Settings.Default.UsbWaypointsDevice = waypointsDevice.Text;
      Properties.Settings.Default.UsbWaypointsDir = waypointsDirectory.Text;
      Properties.Settings.Default.Save();
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void routesButton_Click(object sender, EventArgs e)
    {
      UsbFilePicker usbFilePicker = new UsbFilePicker(routesDevice.Text, routesDirectory.Text);
      usbFilePicker.StartPosition = FormStartPosition.CenterScreen;
      // The picker is preloaded with the current labels, so it reopens the last chosen device and
      // folder.
      DialogResult result = usbFilePicker.ShowDialog();
      if (result == DialogResult.OK)
      {
        // An OK from the picker with no folder chosen returns empty names, which clears this
        // section.
        routesDevice.Text = usbFilePicker.selectedDeviceName;
        routesDirectory.Text = usbFilePicker.selectedDirectoryName;
        // The match ignores case, so "X\Routes" qualifies; both tracks labels must also be blank.
        if (tracksDevice.Text.Length == 0 && tracksDirectory.Text.Length == 0 && routesDirectory.Text.ToLower().EndsWith(@"\routes"))
        {
          Properties.Settings.Default.UsbTracksDevice = routesDevice.Text; //only setting them to test connection
          // Removing the seven characters of "\routes" and appending "\tracks" turns "X\Routes"
          // into "X\tracks".
          string td = routesDirectory.Text.Substring(0, routesDirectory.Text.Length - 7) + @"\tracks";
          Properties.Settings.Default.UsbTracksDir = td;
          Properties.Settings.Default.Save();
          // The check takes no arguments, so the candidate is written and saved into the settings
          // first; the labels are filled only if it passes.
          if (UsbUtilities.remoteTrackSettingsOK())
          {
            tracksDevice.Text = routesDevice.Text;
            tracksDirectory.Text = td;
          }
          // The settings are cleared and saved again. Only the labels keep the result, for
          // buttonOK_Click to save.
          Properties.Settings.Default.UsbTracksDevice = ""; //set them back to nothing
          Properties.Settings.Default.UsbTracksDir = "";
          Properties.Settings.Default.Save();

          // Waypoints are tried only inside this branch, so they are filled only when tracks were
          // blank too and their own labels are still blank.
          if (waypointsDevice.Text.Length == 0 && waypointsDirectory.Text.Length == 0)
          {
            Properties.Settings.Default.UsbWaypointsDevice = routesDevice.Text; //only setting them to test connection
            // Same derivation: "X\Routes" gives "X\waypoints".
            string wd = routesDirectory.Text.Substring(0, routesDirectory.Text.Length - 7) + @"\waypoints";
            Properties.Settings.Default.UsbWaypointsDir = wd;
            Properties.Settings.Default.Save();
            if (UsbUtilities.remoteWaypointSettingsOK())
            {
              waypointsDevice.Text = routesDevice.Text;
              waypointsDirectory.Text = wd;
            }
            Properties.Settings.Default.UsbWaypointsDevice = ""; //set them back to nothing
            Properties.Settings.Default.UsbWaypointsDir = "";
            Properties.Settings.Default.Save();
          }
        }
      }
      // ShowDialog does not dispose the form when it closes, so each handler disposes the picker
      // itself.
      usbFilePicker.Dispose();
    }

    private void tracksButton_Click(object sender, EventArgs e)
    {
      UsbFilePicker usbFilePicker = new UsbFilePicker(tracksDevice.Text, tracksDirectory.Text);
      usbFilePicker.StartPosition = FormStartPosition.CenterScreen;
      DialogResult result = usbFilePicker.ShowDialog();
      if (result == DialogResult.OK)
      {
        tracksDevice.Text = usbFilePicker.selectedDeviceName;
        // Unlike routes, picking tracks or waypoints derives nothing for the other sections.
        tracksDirectory.Text = usbFilePicker.selectedDirectoryName;
      }
      usbFilePicker.Dispose();
    }

    private void waypointsButton_Click(object sender, EventArgs e)
    {
      UsbFilePicker usbFilePicker = new UsbFilePicker(waypointsDevice.Text, waypointsDirectory.Text);
      usbFilePicker.StartPosition = FormStartPosition.CenterScreen;
      DialogResult result = usbFilePicker.ShowDialog();
      if (result == DialogResult.OK)
      {
        waypointsDevice.Text = usbFilePicker.selectedDeviceName;
        waypointsDirectory.Text = usbFilePicker.selectedDirectoryName;
      }
      usbFilePicker.Dispose();
    }
  }
}
