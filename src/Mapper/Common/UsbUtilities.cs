/*
 * Wraps the MediaDevices library to find a portable device by its description, walk its drives and
 * folders, and list, download and upload GPX files for routes, tracks and waypoints. Remote
 * folders are given as backslash paths whose second segment is a drive's volume label and whose
 * later segments are folder names, such as \Card\Maps\Routes. Each kind of file has its own device
 * and folder settings, resolved through the same chain: device by description, then drives, drive
 * by label, folder walk, and finally file listing or lookup. Most helpers connect the device
 * themselves and disconnect it before returning. The stayConnected and stayAttached flags let a
 * caller keep it open across nested calls, though inner helpers such as getFile and pushFile still
 * disconnect when they finish. Exceptions from connecting and from file transfers are caught and
 * written to a log file instead of propagating.
 */
using MediaDevices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mapper.Properties;

namespace Mapper.Common
{
    /// <summary>
    /// Static helpers with no fields; the only state they share is the connection state of the
    /// MediaDevice passed between them.
    /// </summary>
    class UsbUtilities
    {
        /// <summary>
        /// Orders directories by Name using string.CompareTo, which is culture-sensitive;
        /// getDirectories applies it when sort is set.
        /// </summary>
        private class DirectorySort : IComparer<MediaDirectoryInfo>
        {
            /// <summary>
            /// A null on either side is reported as equal instead of throwing.
            /// </summary>
            public int Compare(MediaDirectoryInfo x, MediaDirectoryInfo y)
            {
                if (x == null || y == null)
                {
                    return 0;
                }
                return x.Name.CompareTo(y.Name);
            }
        }

        /// <summary>
        /// Same ordering as DirectorySort, applied to files; every file list built in this class is
        /// sorted with it.
        /// </summary>
        private class FileSort : IComparer<MediaFileInfo>
        {
            public int Compare(MediaFileInfo x, MediaFileInfo y)
            {
                if (x == null || y == null)
                {
                    return 0;
                }
                return x.Name.CompareTo(y.Name);
            }
        }

        // device functions

        public static MediaDevice getDevice(string deviceName)
        {
            // Returns the first device whose Description equals deviceName exactly (ordinal and
            // case-sensitive), or null when none matches; the device is not connected here.
            IEnumerable<MediaDevice> devices = MediaDevice.GetDevices();
            foreach (MediaDevice device in devices)
            {
                if (device.Description.Equals(deviceName))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Connects to read the drive list, then disconnects unless stayConnected is true; a null
        /// device gives null rather than an empty array.
        /// </summary>
        public static MediaDriveInfo[] getDrives(MediaDevice selectedDevice, bool stayConnected)
        {
            if (selectedDevice == null)
            {
                return null;
            }

            connectDevice(selectedDevice);

            MediaDriveInfo[] MyDrives = selectedDevice.GetDrives();

            if ( ! stayConnected )
                disconnectDevice(selectedDevice);

            return MyDrives;
        }

        /// <summary>
        /// Picks the drive whose VolumeLabel equals the second backslash segment of directoryName.
        /// For \Card\Maps, Split gives "", Card and Maps, so words[1] is Card; the leading
        /// backslash is why the label sits at index 1. Returns null for empty input or when no
        /// label matches.
        /// </summary>
        public static MediaDriveInfo getDrive(MediaDriveInfo[] drives, string directoryName)
        {
            if (drives == null || drives.Length == 0)
                return null;
            if (directoryName == null || directoryName.Length == 0)
                return null;

            const char splitChar = '\\';

            var words = directoryName.Split(splitChar);

            foreach (var drive in drives)
            {
                if ( drive.VolumeLabel.Equals(words[1]) )
                {
                    return drive;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a backslash path to a folder by starting at the drive root and descending one
        /// segment at a time from index 2, since index 0 is empty and index 1 is the drive label.
        /// For \Card\Maps\Routes it enumerates Maps under the root, then Routes under Maps. A path
        /// holding only a label, such as \Card, yields the root itself, and a path with no
        /// backslash yields null.
        /// </summary>
        public static MediaDirectoryInfo getDirectory(MediaDevice selectedDevice, MediaDriveInfo selectedDrive, string directoryName, bool stayConnected)
        {
            if(selectedDevice == null || selectedDrive == null || directoryName == null || directoryName.Length == 0)
                return null;

            connectDevice(selectedDevice);

            MediaDirectoryInfo directory = null;
            const char splitChar = '\\';

            string[] words = directoryName.Split(splitChar);

            if( words.Length > 1 )
            {
                directory = selectedDrive.RootDirectory;
                if (directory != null)
                {
                    for (int index = 2; index < words.Length && directory != null; index++)
                    {
                        IEnumerable<MediaDirectoryInfo> directories = directory.EnumerateDirectories(words[index], SearchOption.TopDirectoryOnly);
                        // The last match found wins; if a segment has no match, directory becomes
                        // null and the walk stops, so a missing folder yields null.
                        directory = null;
                        foreach (MediaDirectoryInfo currentdirectory in directories)
                        {
                            directory = currentdirectory;
                        }
                    }
                }
            }

            // With stayConnected false the device is disconnected even if the caller had it open
            // beforehand.
            if ( ! stayConnected )
                disconnectDevice(selectedDevice);

            return directory;
        }

        /// <summary>
        /// Builds the parent path by dropping the last segment of the folder's FullName and
        /// rejoining the rest with backslashes, then resolves it with getDirectory. For
        /// \Card\Maps\Routes the loop keeps Card and Maps and gives \Card\Maps. The device is left
        /// disconnected afterwards.
        /// </summary>
        public static MediaDirectoryInfo getParentDirectory(MediaDevice selectedDevice, MediaDriveInfo selectedDrive, MediaDirectoryInfo selectedDirectory)
        {
            MediaDirectoryInfo directory = null;

            if (selectedDevice == null || selectedDrive == null || selectedDirectory == null)
                return null;

            const char splitChar = '\\';

            string[] words = selectedDirectory.FullName.Split(splitChar);

            if (words.Length > 1)
            {
                string parentDir = "";
                for (int index = 1; index < words.Length - 1; index++)
                {
                    parentDir = parentDir + splitChar.ToString() + words[index];
                }

                directory = getDirectory(selectedDevice, selectedDrive, parentDir, false);
            }

            return directory;
        }

        public static List<MediaDirectoryInfo> getDirectories(MediaDevice selectedDevice, MediaDirectoryInfo selectedDirectory, bool filter, bool sort)
        {
            if (selectedDevice == null || selectedDirectory == null)
                return null;

            // Names excluded by prefix when filter is true; StartsWith is a prefix test, so a
            // folder named DownloadsOld is dropped as well.
            string[] exceptions = { "Android", "DCIM", "Download", "FOUND.000", "LOST.DIR", "System Volume Information" };

            connectDevice(selectedDevice);

            List<MediaDirectoryInfo> directoryList = new List<MediaDirectoryInfo>();
            // The pattern *.* with TopDirectoryOnly covers the direct subfolders only; no deeper
            // level is searched.
            IEnumerable<MediaDirectoryInfo> directories = selectedDirectory.EnumerateDirectories("*.*", SearchOption.TopDirectoryOnly);

            if (filter )
            {
                IEnumerable<MediaDirectoryInfo> filteredDirectories = directories.Where(c => exceptions.All(ex => !c.Name.StartsWith(ex)));
                if (filteredDirectories != null)
                {
                    foreach (MediaDirectoryInfo directory in filteredDirectories)
                    {
                        // Names starting with a dot are skipped in both branches, filtered or not.
                        if (!directory.Name.StartsWith("."))
                        {
                            directoryList.Add(directory);
                        }
                    }
                }
            }
            else
            {
                foreach (MediaDirectoryInfo directory in directories)
                {
                    if (!directory.Name.StartsWith("."))
                    {
                        directoryList.Add(directory);
                    }
                }
            }

            if (sort)
            {
                DirectorySort dirSort = new DirectorySort();
                directoryList.Sort(dirSort);
            }
            // Disconnects unconditionally; this method has no flag to keep the connection open.
            disconnectDevice(selectedDevice);

            return directoryList;
        }

        /// <summary>
        /// Lists the files in one folder that match filter, a wildcard pattern such as *.gpx,
        /// skipping dot-files and sorting by name. Returns an empty list, not null, when nothing
        /// matches.
        /// </summary>
        public static List<MediaFileInfo> getFiles(MediaDevice selectedDevice, MediaDirectoryInfo selectedDirectory, string filter)
        {
            if (selectedDevice == null || selectedDirectory == null)
                return null;

            List<MediaFileInfo> fileList = new List<MediaFileInfo>();

            connectDevice(selectedDevice);

            IEnumerable<MediaFileInfo> files = selectedDirectory.EnumerateFiles(filter, SearchOption.TopDirectoryOnly);
            if (files != null)
            {
                foreach (MediaFileInfo file in files)
                {
                    if (!file.Name.StartsWith("."))
                    {
                        fileList.Add(file);
                    }
                }
            }

            FileSort fileSort = new FileSort();
            fileList.Sort(fileSort);

            disconnectDevice(selectedDevice);

            return fileList;
        }

        /// <summary>
        /// Looks up a single file by name. EnumerateFiles gets fileName as its pattern, and the
        /// loop then keeps the first result whose name equals fileName once both are lower-cased,
        /// so a file named Trip.GPX matches trip.gpx. Refresh re-reads the folder from the device
        /// before listing. Returns null when no file matches.
        /// </summary>
        public static MediaFileInfo getFile(MediaDevice selectedDevice, MediaDirectoryInfo selectedDirectory, string fileName)
        {
            MediaFileInfo remoteFile = null;

            if (selectedDevice == null || selectedDirectory == null)
                return null;

            connectDevice(selectedDevice);

            selectedDirectory.Refresh();
            IEnumerable<MediaFileInfo> files = selectedDirectory.EnumerateFiles(fileName, SearchOption.TopDirectoryOnly);
            if (files != null)
            {
                foreach (MediaFileInfo file in files)
                {
                    if (file.Name.ToLower().Equals(fileName.ToLower()))
                    {
                        remoteFile = file;
                        break;
                    }
                }
            }

            disconnectDevice(selectedDevice);

            return remoteFile;
        }

        /// <summary>
        /// Downloads a device file to localFilePath and returns true only if every step succeeds.
        /// The whole file is buffered in memory, then rewound to position 0 so CopyTo writes it
        /// from the start. Missing local folders are created. FileMode.CreateNew makes the write
        /// fail if the local file already exists; that error, like any transfer error, is logged
        /// and gives false. The device is disconnected afterwards whether or not the copy worked.
        /// </summary>
        public static bool pullFile(MediaDevice selectedDevice, MediaFileInfo remoteFile, string localFilePath)
        {
            bool result = false;

            if (selectedDevice == null || remoteFile == null || localFilePath == null || localFilePath.Length == 0)
                return false;

            try
            {
                var memoryStream = new MemoryStream();

                connectDevice(selectedDevice);

                selectedDevice.DownloadFile(remoteFile.FullName, memoryStream);
                memoryStream.Position = 0;

                FileInfo fileInfo = new FileInfo(localFilePath);

                fileInfo.Directory.Create();
                using (FileStream file = new FileStream(localFilePath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    memoryStream.CopyTo(file);
                }

                memoryStream.Close();
                result = true;
            }
            catch (Exception ex)
            {
                writeLog("UsbUtilities pullFile " + ex.Message);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Uploads a local file to the full remote path remoteFileName and returns true on success;
        /// the push helpers for each kind of file call it. A missing local file returns false
        /// before any connection is made.
        /// </summary>
        static bool pushFile(MediaDevice selectedDevice, string localFilePath, string remoteFileName)
        {
            bool result = false;

            if (selectedDevice == null || remoteFileName == null || remoteFileName.Length == 0 || localFilePath == null || localFilePath.Length == 0)
                return false;

            if (!File.Exists(localFilePath))
                return false;

            connectDevice(selectedDevice);

            try
            {
                // The file goes up under a passing name and replaces any file of its own name
                // only once that has worked, so a failed push leaves the device's file as it was.
                selectedDevice.UploadFile(localFilePath, remoteFileName + ".part");
                if (selectedDevice.FileExists(remoteFileName))
                {
                    selectedDevice.DeleteFile(remoteFileName);
                }
                // Rename takes only the new file name, not a path: the text after the last
                // backslash, so \Card\Routes\trip.gpx becomes trip.gpx beside the .part file.
                selectedDevice.Rename(remoteFileName + ".part", remoteFileName.Substring(remoteFileName.LastIndexOf('\\') + 1));

                result = true;
            }
            catch (Exception ex)
            {
                writeLog("UsbUtilities pushFile " + ex.Message);
            }

            // Disconnects even when the caller asked to stay connected, so any later step of the
            // caller has to reconnect.
            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Same lookup as getDevice, but it returns a boolean and rejects an empty name first.
        /// </summary>
        public static bool checkDeviceExists(string deviceName)
        {
            if (deviceName == null || deviceName.Length == 0)
                return false;

            IEnumerable<MediaDevice> devices = MediaDevice.GetDevices();

            foreach (MediaDevice device in devices)
            {
                if (device.Description.Equals(deviceName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether any drive's VolumeLabel equals the second backslash segment of driveName,
        /// so \Card is checked against Card. getDrives is called with stayConnected false, so the
        /// device is already disconnected by the time the loop runs.
        /// </summary>
        public static bool checkDriveExists(MediaDevice selectedDevice, string driveName)
        {
            bool result = false;

            if (selectedDevice == null || driveName == null || driveName.Length == 0)
                return false;

            connectDevice(selectedDevice);

            MediaDriveInfo[] drives = getDrives(selectedDevice, false);

            const char splitChar = '\\';

            var words = driveName.Split(splitChar);

            foreach (var drive in drives)
            {
                if (drive.VolumeLabel.Equals(words[1]))
                {
                    result = true;
                    break;
                }
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        // utils

        public static void disconnectDevice(MediaDevice selectedDevice)
        {
            // Only disconnects a device that reports itself connected, so a call on a closed
            // device does nothing.
            if (selectedDevice != null && selectedDevice.IsConnected)
            {
                selectedDevice.Disconnect();
            }
        }

        /// <summary>
        /// Opens the device with default access and sharing only when it is not already connected.
        /// A failure is logged and swallowed, so callers carry on with a device that may still be
        /// closed and fail later in their own calls.
        /// </summary>
        public static void connectDevice(MediaDevice selectedDevice)
        {
            try
            {
                if (selectedDevice != null && !selectedDevice.IsConnected)
                    selectedDevice.Connect(MediaDeviceAccess.Default, MediaDeviceShare.Default, false);
            }
            catch (Exception ex)
            {
                writeLog("UsbUtilities connectDevice " + ex.Message);
            }
        }

        // routes
        // get

        public static MediaDevice getRemoteRoutesDevice()
        {
            // Returns the device named by the UsbRoutesDevice setting, or null when the setting is
            // empty or no attached device has that description.
            string deviceName = "";

            if (Settings.Default.UsbRoutesDevice.Length > 0)
            {
                deviceName = Settings.Default.UsbRoutesDevice;
            }

            if (deviceName.Length == 0)
                return null;

            MediaDevice selectedDevice = getDevice(deviceName);

            return selectedDevice;
        }

        /// <summary>
        /// Looks the routes device up first; null if it is not found.
        /// </summary>
        public static MediaDirectoryInfo getRemoteRoutesDirectory(bool stayConnected)
        {
            MediaDevice selectedDevice = getRemoteRoutesDevice();
            if (selectedDevice == null)
                return null;

            return getRemoteRoutesDirectory(selectedDevice, stayConnected);
        }

        /// <summary>
        /// Resolves the UsbRoutesDir setting, such as \Card\Routes, to a folder on the given device
        /// through getDrives, getDrive and getDirectory. stayConnected is passed to both inner
        /// calls and also decides the final disconnect. A null result means an empty setting, no
        /// drive with that label, or a missing folder along the path.
        /// </summary>
        public static MediaDirectoryInfo getRemoteRoutesDirectory(MediaDevice selectedDevice, bool stayConnected)
        {
            string directory = "";

            if (Settings.Default.UsbRoutesDir.Length > 0)
            {
                directory = Settings.Default.UsbRoutesDir;
            }

            if (directory.Length == 0)
                return null;

            connectDevice(selectedDevice);

            MediaDriveInfo[] drives = getDrives(selectedDevice, stayConnected);
            MediaDriveInfo drive = getDrive(drives, directory);

            MediaDirectoryInfo remoteRouteDir = getDirectory(selectedDevice, drive, directory, stayConnected) ;

            if ( ! stayConnected)
                disconnectDevice(selectedDevice);

            return remoteRouteDir;
        }

        /// <summary>
        /// True only when the routes device and the whole configured folder path can be found; the
        /// device ends up disconnected.
        /// </summary>
        public static bool remoteRouteSettingsOK()
        {
            if (getRemoteRoutesDirectory(false) != null)
            {
                return true;
            }
            return false;
        }

        // is

        public static bool remoteRouteExists(string routeName)
        {
            // A route exists when getRemoteRoute finds a file named routeName plus .gpx.
            if (getRemoteRoute(routeName) == null)
            {
                return false;
            }
            return true;
        }

        // get

        public static MediaFileInfo getRemoteRoute(string routeName)
        {
            // Each call resolves the device and folder afresh from the settings; .gpx is appended
            // here, so routeName is given without it.
            MediaDevice selectedDevice = getRemoteRoutesDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteRoutesDirectory(false);
            if (directory == null)
                return null;

            return getFile(selectedDevice, directory, routeName + ".gpx");
        }

        /// <summary>
        /// Same listing as getFiles with the pattern *.gpx, run against the configured routes
        /// folder; null means the device or folder could not be found, and an empty list means no
        /// routes.
        /// </summary>
        public static List<MediaFileInfo> getRemoteRoutes()
        {
            MediaDevice selectedDevice = getRemoteRoutesDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteRoutesDirectory(false);
            if (directory == null)
                return null;

            List<MediaFileInfo> fileList = new List<MediaFileInfo>();

            connectDevice(selectedDevice);

            IEnumerable<MediaFileInfo> files = directory.EnumerateFiles("*.gpx", SearchOption.TopDirectoryOnly);
            if (files != null)
            {
                foreach (MediaFileInfo file in files)
                {
                    if (!file.Name.StartsWith("."))
                    {
                        fileList.Add(file);
                    }
                }
            }

            FileSort fileSort = new FileSort();
            fileList.Sort(fileSort);

            disconnectDevice(selectedDevice);

            return fileList;
        }

        // push

        public static bool pushRoute(string localFilePath, string routeName)
        {
            // Uploads a local file as routeName.gpx into the routes folder; returns false when the
            // device or folder cannot be found or the upload fails.
            bool result = false;

            MediaDevice selectedDevice = getRemoteRoutesDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo routesDirectory = getRemoteRoutesDirectory(selectedDevice, true);
            if (routesDirectory != null)
            {
                string remoteFilePath = routesDirectory.FullName + "\\" + routeName + ".gpx";

                // pushFile replaces any existing file of the same name only once the upload has
                // worked. It disconnects the device when done, so the disconnect below may find it
                // already closed.
                result = pushFile(selectedDevice, localFilePath, remoteFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Downloads routeName.gpx from the routes folder into localRoutesDir, so Maps and trip
        /// give Maps\trip.gpx. The remote file is looked up again through getRemoteRoute, which
        /// disconnects the device, and pullFile then reconnects. If the file is missing, remoteFile
        /// is null and pullFile returns false.
        /// </summary>
        public static bool pullRoute(string localRoutesDir, string routeName)
        {
            bool result = false;

            MediaDevice selectedDevice = getRemoteRoutesDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo routesDirectory = getRemoteRoutesDirectory(selectedDevice, true);
            if (routesDirectory != null)
            {
                string localFilePath = localRoutesDir + "\\" + routeName + ".gpx";
                MediaFileInfo remoteFile = getRemoteRoute(routeName);
                result = pullFile(selectedDevice, remoteFile, localFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        // tracks
        // get

        public static MediaDevice getRemoteTracksDevice()
        {
            // Same as the routes device lookup, using the UsbTracksDevice setting; null when it is
            // empty or unmatched.
            string deviceName = "";

            if (Settings.Default.UsbTracksDevice.Length > 0)
            {
                deviceName = Settings.Default.UsbTracksDevice;
            }

            if (deviceName.Length == 0)
                return null;

            MediaDevice selectedDevice = getDevice(deviceName);

            return selectedDevice;
        }

        /// <summary>
        /// Looks the tracks device up first; stayAttached plays the same part as stayConnected for
        /// routes.
        /// </summary>
        public static MediaDirectoryInfo getRemoteTracksDirectory(bool stayAttached)
        {
            MediaDevice selectedDevice = getRemoteTracksDevice();
            if (selectedDevice == null)
                return null;

            return getRemoteTracksDirectory(selectedDevice, stayAttached);
        }

        /// <summary>
        /// Resolves the UsbTracksDir setting the same way as the routes folder; null for an empty
        /// setting, an unknown drive label or a missing folder.
        /// </summary>
        public static MediaDirectoryInfo getRemoteTracksDirectory(MediaDevice selectedDevice, bool stayAttached)
        {
            string directory = "";

            if (Settings.Default.UsbTracksDir.Length > 0)
            {
                directory = Settings.Default.UsbTracksDir;
            }

            if (directory.Length == 0)
                return null;

            connectDevice(selectedDevice);

            MediaDriveInfo[] drives = getDrives(selectedDevice, stayAttached);

            MediaDriveInfo drive = getDrive(drives, directory);

            MediaDirectoryInfo remoteTrackDir = getDirectory(selectedDevice, drive, directory, stayAttached) ;

            if ( ! stayAttached)
                disconnectDevice(selectedDevice);

            return remoteTrackDir;
        }

        /// <summary>
        /// True only when the tracks device and its configured folder both resolve.
        /// </summary>
        public static bool remoteTrackSettingsOK()
        {
            if (getRemoteTracksDirectory(false) != null)
            {
                return true;
            }
            return false;
        }

        // is

        public static bool remoteTrackExists(string trackName)
        {
            // A track exists when a file named trackName plus .gpx is found in the tracks folder,
            // compared after lower-casing.
            if (getRemoteTrack(trackName) == null)
            {
                return false;
            }
            return true;
        }

        // get

        public static MediaFileInfo getRemoteTrack(string trackName)
        {
            // Appends .gpx and looks the file up with getFile, which disconnects the device when
            // done.
            MediaDevice selectedDevice = getRemoteTracksDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteTracksDirectory(false);
            if (directory == null)
                return null;

            return getFile(selectedDevice, directory, trackName + ".gpx");
        }

        /// <summary>
        /// Lists the .gpx files in the tracks folder with dot-files excluded, sorted by name; null
        /// if the device or folder is missing.
        /// </summary>
        public static List<MediaFileInfo> getRemoteTracks()
        {
            MediaDevice selectedDevice = getRemoteTracksDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteTracksDirectory(false);
            if (directory == null)
                return null;

            List<MediaFileInfo> fileList = new List<MediaFileInfo>();

            connectDevice(selectedDevice);

            IEnumerable<MediaFileInfo> files = directory.EnumerateFiles("*.gpx", SearchOption.TopDirectoryOnly);
            if (files != null)
            {
                foreach (MediaFileInfo file in files)
                {
                    if (!file.Name.StartsWith("."))
                    {
                        fileList.Add(file);
                    }
                }
            }

            FileSort fileSort = new FileSort();
            fileList.Sort(fileSort);

            disconnectDevice(selectedDevice);

            return fileList;
        }

        // push

        public static bool pushTrack(string localFilePath, string trackName)
        {
            // Returns false when the device or tracks folder cannot be resolved; otherwise it
            // returns the result of pushFile for tracksDirectory\trackName.gpx.
            bool result = false;

            MediaDevice selectedDevice = getRemoteTracksDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo tracksDirectory = getRemoteTracksDirectory(selectedDevice, true);
            if (tracksDirectory != null)
            {
                string remoteFilePath = tracksDirectory.FullName + "\\" + trackName + ".gpx";

                result = pushFile(selectedDevice, localFilePath, remoteFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Builds localTracksDir\trackName.gpx and downloads into it; CreateNew in pullFile makes
        /// this fail if that local file already exists.
        /// </summary>
        public static bool pullTrack(string localTracksDir, string trackName)
        {
            bool result = false;

            MediaDevice selectedDevice = getRemoteTracksDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo tracksDirectory = getRemoteTracksDirectory(selectedDevice, true);
            if (tracksDirectory != null)
            {
                string localFilePath = localTracksDir + "\\" + trackName + ".gpx";
                MediaFileInfo remoteFile = getRemoteTrack(trackName);
                result = pullFile(selectedDevice, remoteFile, localFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        // waypoints

        public static bool remoteWaypointSettingsOK()
        {
            // True only when the waypoints device and folder resolve; remoteWaypointsSettingsOK
            // below makes the same check.
            if (getRemoteWaypointsDirectory(false) != null)
            {
                return true;
            }
            return false;
        }

        // get

        public static MediaDevice getRemoteWaypointsDevice()
        {
            // Uses the UsbWaypointsDevice setting; null when it is empty or no attached device's
            // description matches.
            string deviceName = "";

            if (Settings.Default.UsbWaypointsDevice.Length > 0)
            {
                deviceName = Settings.Default.UsbWaypointsDevice;
            }

            if (deviceName.Length == 0)
                return null;

            MediaDevice selectedDevice = getDevice(deviceName);

            return selectedDevice;
        }

        /// <summary>
        /// Looks the waypoints device up, then resolves the folder with the overload below.
        /// </summary>
        public static MediaDirectoryInfo getRemoteWaypointsDirectory(bool stayAttached)
        {
            MediaDevice selectedDevice = getRemoteWaypointsDevice();
            if (selectedDevice == null)
                return null;

            return getRemoteWaypointsDirectory(selectedDevice, stayAttached);
        }

        /// <summary>
        /// Resolves the UsbWaypointsDir setting through drive label and folder walk, as for routes
        /// and tracks.
        /// </summary>
        public static MediaDirectoryInfo getRemoteWaypointsDirectory(MediaDevice selectedDevice, bool stayAttached)
        {
            string directory = "";

            if (Settings.Default.UsbWaypointsDir.Length > 0)
            {
                directory = Settings.Default.UsbWaypointsDir;
            }

            if (directory.Length == 0)
                return null;

            connectDevice(selectedDevice);

            MediaDriveInfo[] drives = getDrives(selectedDevice, stayAttached);

            MediaDriveInfo drive = getDrive(drives, directory);

            MediaDirectoryInfo remoteWaypointDir = getDirectory(selectedDevice, drive, directory, stayAttached) ;

            if ( ! stayAttached)
                disconnectDevice(selectedDevice);

            return remoteWaypointDir;
        }

        /// <summary>
        /// Same check as remoteWaypointSettingsOK.
        /// </summary>
        public static bool remoteWaypointsSettingsOK()
        {
            if (getRemoteWaypointsDirectory(false) != null)
            {
                return true;
            }
            return false;
        }

        // is

        public static bool remoteWaypointExists(string waypointName)
        {
            // A waypoint file exists when getRemoteWaypoint finds waypointName plus .gpx.
            if (getRemoteWaypoint(waypointName) == null)
            {
                return false;
            }
            return true;
        }

        // get

        public static MediaFileInfo getRemoteWaypoint(string waypointName)
        {
            // Resolves device and folder from the settings, then finds the file by name after
            // lower-casing both sides.
            MediaDevice selectedDevice = getRemoteWaypointsDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteWaypointsDirectory(false);
            if (directory == null)
                return null;

            return getFile(selectedDevice, directory, waypointName + ".gpx");
        }

        /// <summary>
        /// Lists the .gpx files in the waypoints folder, dot-files excluded and sorted by name;
        /// null means the device or folder was not found.
        /// </summary>
        public static List<MediaFileInfo> getRemoteWaypoints()
        {
            MediaDevice selectedDevice = getRemoteWaypointsDevice();
            if (selectedDevice == null)
                return null;

            MediaDirectoryInfo directory = getRemoteWaypointsDirectory(false);
            if (directory == null)
                return null;

            List<MediaFileInfo> fileList = new List<MediaFileInfo>();

            connectDevice(selectedDevice);

            IEnumerable<MediaFileInfo> files = directory.EnumerateFiles("*.gpx", SearchOption.TopDirectoryOnly);
            if (files != null)
            {
                foreach (MediaFileInfo file in files)
                {
                    if (!file.Name.StartsWith("."))
                    {
                        fileList.Add(file);
                    }
                }
            }

            FileSort fileSort = new FileSort();
            fileList.Sort(fileSort);

            disconnectDevice(selectedDevice);

            return fileList;
        }

        // push

        public static bool pushWaypoint(string localFilePath, string waypointName)
        {
            // Returns false unless the waypoints folder resolves and pushFile succeeds for
            // waypointsDirectory\waypointName.gpx.
            bool result = false;

            MediaDevice selectedDevice = getRemoteWaypointsDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo waypointsDirectory = getRemoteWaypointsDirectory(selectedDevice, true);
            if (waypointsDirectory != null)
            {
                string remoteFilePath = waypointsDirectory.FullName + "\\" + waypointName + ".gpx";

                result = pushFile(selectedDevice, localFilePath, remoteFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Downloads waypointName.gpx into localWaypointsDir; a missing remote file gives a null
        /// remoteFile, and pullFile then returns false.
        /// </summary>
        public static bool pullWaypoint(string localWaypointsDir, string waypointName)
        {
            bool result = false;

            MediaDevice selectedDevice = getRemoteWaypointsDevice();
            if (selectedDevice == null)
                return false;

            connectDevice(selectedDevice);

            MediaDirectoryInfo waypointsDirectory = getRemoteWaypointsDirectory(selectedDevice, true);
            if (waypointsDirectory != null)
            {
                string localFilePath = localWaypointsDir + "\\" + waypointName + ".gpx";
                MediaFileInfo remoteFile = getRemoteWaypoint(waypointName);
                result = pullFile(selectedDevice, remoteFile, localFilePath);
            }

            disconnectDevice(selectedDevice);

            return result;
        }

        /// <summary>
        /// Writes mess to Error.txt in a Mapper folder under the user's Personal folder;
        /// WriteAllText replaces the file, so only the latest message is kept.
        /// </summary>
        static void writeLog(string mess)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Mapper\\Error.txt";
            File.WriteAllText(path, mess);
        }
    }
}
