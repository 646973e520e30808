/*
 * Lists the names of the remote route, track or waypoint files that UsbUtilities reports, and
 * returns the one the user picks. The constructor sets one of three mode flags from the overlay
 * type and fills the list at once, so the list shows the device as it was when the dialog was
 * created. Select and double-click both end the dialog with OK and copy the chosen name into
 * overlayName.
 */
using Mapper.Common;
using System;
using System.Windows.Forms;

namespace Mapper.Popups
{
  public partial class GpxPopUp : Form
  {
    private bool routes = false;
    private bool tracks = false;
    private bool waypoints = false;
    /// <summary>
    /// Stays empty when the dialog ends with OK but nothing is selected, so callers must check it
    /// as well as the dialog result.
    /// </summary>
    public string overlayName = "";

    public GpxPopUp(string overlayType)
    {
      InitializeComponent();

      if (overlayType.Equals("W"))
      {
        waypoints = true;
        this.Text = "Remote Waypoints";
      }
      else if (overlayType.Equals("T"))
      {
        tracks = true;
        this.Text = "Remote Tracks";
      }
      else
      {
        // Any type other than "W" or "T", including an empty string, falls back to routes.
        routes = true;
        this.Text = "Remote Routes";
      }
      populateList();
    }

    private void populateList()
    {
      if (routes)
      {
        var remoteRouteList = UsbUtilities.getRemoteRoutes();
        var fileList = new System.Collections.Generic.List<string>();
        foreach (var file in remoteRouteList)
        {
          var s = file.Name;
          // Drops the last four characters of each file name, so "hike.gpx" becomes "hike".
          s = s.Substring(0, s.Length - 4);
          fileList.Add(s);
        }

        gpxListBox.DataSource = fileList;
      }
      else if (tracks)
      {
        var remoteTrackList = UsbUtilities.getRemoteTracks();
        var fileList = new System.Collections.Generic.List<string>();
        foreach (var file in remoteTrackList)
        {
          var s = file.Name;
          s = s.Substring(0, s.Length - 4);
          fileList.Add(s);
        }
        gpxListBox.DataSource = fileList;
      }
      else if (waypoints)
      {
        var remoteWaypointList = UsbUtilities.getRemoteWaypoints();
        var fileList = new System.Collections.Generic.List<string>();
        foreach (var file in remoteWaypointList)
        {
          var s = file.Name;
          s = s.Substring(0, s.Length - 4);
          fileList.Add(s);
        }
        gpxListBox.DataSource = fileList;
      }

    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      if (gpxListBox.SelectedIndex > -1)
      {
        overlayName = gpxListBox.SelectedValue.ToString();
      }
      DialogResult = DialogResult.OK;
      Close();
    }

    private void gpxListBox_DoubleClick(object sender, EventArgs e)
    {
      if (gpxListBox.SelectedIndex > -1)
      {
        overlayName = gpxListBox.SelectedValue.ToString();
      }
      // Double-click behaves exactly like Select.
      DialogResult = DialogResult.OK;
      Close();
    }
  }
}
