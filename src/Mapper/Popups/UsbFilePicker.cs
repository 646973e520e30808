/*
 * Lets the user browse the folders of an attached media device and returns the chosen device
 * description and folder path. The device list drives the folder list: choosing a device
 * disconnects the previous one and shows its drive names, and double-clicking a drive, subfolder
 * or ".." moves selectedDrive and selectedDirectory and refills that same list. On load the form
 * tries to reopen the device and folder it was given, and on closing it disconnects the selected
 * device.
 */
using Mapper.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MediaDevices;

namespace Mapper.Popups
{
  public partial class UsbFilePicker : Form
  {
    MediaDevice[] usbDevices;
    string passedDevice;
    string passedDirectory;
    MediaDriveInfo[] drives;
    /// <summary>
    /// These three mark the current browsing position; a null directory means the list shows drive
    /// names rather than folders.
    /// </summary>
    MediaDevice selectedDevice = null;
    MediaDriveInfo selectedDrive = null;
    MediaDirectoryInfo selectedDirectory = null;
    public string selectedDeviceName;
    public string selectedDirectoryName;

    public UsbFilePicker(string passedDevice, string passedDirectory)
    {
      InitializeComponent();
      this.passedDevice = passedDevice;
      this.passedDirectory = passedDirectory;
    }

    private void UsbFilePicker_Load(object sender, EventArgs e)
    {

      IEnumerable<MediaDevice> devices = MediaDevice.GetDevices();
      usbDevices = devices.Cast<MediaDevice>().ToArray();
      string[] noDirs = { };
      // The folder list is bound to a BindingSource first because showDrives and
      // populateDirectoryList cast DataSource back to BindingSource.
      BindingSource bsource = new BindingSource(noDirs.ToList(), null); //start with empty list of directories
      directoryListBox.DataSource = bsource;
      // Value and display members are set before DataSource so that each device shows its
      // description, which FindString below matches against.
      devicesListBox.ValueMember = "DeviceId";
      devicesListBox.DisplayMember = "Description";
      devicesListBox.DataSource = usbDevices;

      //find and select current device if there
      int i = devicesListBox.FindString(passedDevice);
      if (i != -1)
      {
        // When this changes the index it raises SelectedIndexChanged, which loads and shows the
        // device's drives before selectedDevice is read here.
        devicesListBox.SetSelected(i, true);
        selectedDevice = (MediaDevice)devicesListBox.SelectedItem;
      }

      if (passedDirectory != null && passedDirectory.Length > 0)
      {
        drives = UsbUtilities.getDrives(selectedDevice, false);
        selectedDrive = UsbUtilities.getDrive(drives, passedDirectory);
        // When the folder is found, its subfolders replace the drive names; otherwise the list
        // keeps what the device selection showed.
        selectedDirectory = UsbUtilities.getDirectory(selectedDevice, selectedDrive, passedDirectory, false);
        if (selectedDirectory != null)
        {
          fileDescLabel.Text = selectedDirectory.FullName;
          populateDirectoryList();
        }
      }
    }

    private void devicesListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

      // The previously selected device is disconnected before the new selection replaces it,
      // and its drive and folder go with it.
      UsbUtilities.disconnectDevice(selectedDevice);
      selectedDevice = (MediaDevice)devicesListBox.SelectedItem;
      selectedDrive = null;
      selectedDirectory = null;

      if (selectedDevice == null)
      {
        drives = null;
      }
      else
      {
        drives = UsbUtilities.getDrives(selectedDevice, false);
      }
      showDrives();
    }

    private void showDrives()
    {
      BindingSource bsource = (BindingSource)directoryListBox.DataSource;
      bsource.Clear();   
      // With no device selected the list is left empty.
      if (drives == null) return;
      foreach (MediaDriveInfo drive in drives)
      {
        bsource.Add(drive.Name);
      }
    }

    private void UsbFilePicker_FormClosing(object sender, FormClosingEventArgs e)
    {
      UsbUtilities.disconnectDevice(selectedDevice);
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // A device with no chosen folder, for example while only drive names are shown, ends with OK
      // and two empty names.
      if (selectedDevice != null && selectedDirectory != null)
      {
        selectedDeviceName = selectedDevice.Description;
        selectedDirectoryName = selectedDirectory.FullName;
      }
      else
      {
        selectedDeviceName = "";
        selectedDirectoryName = "";
      }
      DialogResult = DialogResult.OK;
      Close();
    }

    private void directoryListBox_DoubleClick(object sender, EventArgs e)
    {
      if (directoryListBox.SelectedItem == null) return;
      string s = directoryListBox.SelectedItem.ToString();
      if (s.Equals(".."))
      {
        // When getParentDirectory returns null, the branch below returns to the list of drives.
        selectedDirectory = UsbUtilities.getParentDirectory(selectedDevice, selectedDrive, selectedDirectory);
        if (selectedDirectory != null) fileDescLabel.Text = selectedDirectory.FullName;
      }
      else
      {
        bool foundDrive = false;
        // Drive names are checked before subfolders, so an item that matches a drive name opens
        // that drive's root.
        foreach (MediaDriveInfo drive in drives)
        {
          if (drive.Name.Equals(s))
          {
            selectedDrive = drive;
            selectedDirectory = selectedDrive.RootDirectory;
            fileDescLabel.Text = drive.Name;
            foundDrive = true;
            break;
          }
        }

        if (!foundDrive)
        {
          // The path joins the current full name and the item with a backslash, so "A" and
          // "routes" give "A\routes".
          selectedDirectory = UsbUtilities.getDirectory(selectedDevice, selectedDrive, selectedDirectory.FullName + "\\" + s, false);
          if (selectedDirectory != null) fileDescLabel.Text = selectedDirectory.FullName;
        }
      }
      if (selectedDirectory == null)
      {
        fileDescLabel.Text = selectedDevice.Description;
        showDrives();
      }
      else 
      {
        populateDirectoryList();
      }
    }

    private void populateDirectoryList()
    {
      BindingSource bsource = (BindingSource)directoryListBox.DataSource;
      bsource.Clear();
      List<MediaDirectoryInfo> dirs = UsbUtilities.getDirectories(selectedDevice, selectedDirectory, true, true);
      // ".." is listed first, and only when the current folder has a parent.
      if (selectedDirectory.Parent != null) bsource.Add(".."); //show .. if has parent
      foreach (MediaDirectoryInfo d in dirs)
      {
        bsource.Add(d.Name);
      }
    }
  }
}
