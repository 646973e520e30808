// A stand-in for the MediaDevices package, written from this program's calls (Common/UsbUtilities.cs,
// Popups/UsbFilePicker.cs). The real package reaches phones through Windows' portable-device layer, which
// Mono lacks. Here each folder under the folder named by the environment variable MEDIADEVICES_ROOT is a
// device (unset or empty: no devices), each subfolder of a device is one of its drives, and paths on a
// device read "\<volume label>\folder\file.gpx". Names match without regard to case, as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MediaDevices
{
    public enum MediaDeviceAccess
    {
        Default
    }

    public enum MediaDeviceShare
    {
        Default
    }

    public class MediaDevice
    {
        // The connection belongs to the phone, not to one MediaDevice object: UsbUtilities lists a folder
        // found through one object after connecting another for the same phone.
        private static readonly HashSet<string> connected = new HashSet<string>();
        private readonly string folder;

        private MediaDevice(string folder)
        {
            this.folder = folder;
        }

        public string DeviceId => folder;

        public string Description => Path.GetFileName(folder);

        public bool IsConnected => connected.Contains(folder);

        public static IEnumerable<MediaDevice> GetDevices()
        {
            string root = Environment.GetEnvironmentVariable("MEDIADEVICES_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            {
                return new MediaDevice[0];
            }
            return Directory.GetDirectories(root).OrderBy(d => d).Select(d => new MediaDevice(d)).ToArray();
        }

        public void Connect(MediaDeviceAccess access, MediaDeviceShare share, bool enableCache)
        {
            connected.Add(folder);
        }

        public void Disconnect()
        {
            connected.Remove(folder);
        }

        public MediaDriveInfo[] GetDrives()
        {
            CheckConnected();
            return Directory.GetDirectories(folder).OrderBy(d => d).Select(d => new MediaDriveInfo(this, d)).ToArray();
        }

        public bool FileExists(string path)
        {
            CheckConnected();
            return File.Exists(Resolve(path));
        }

        public void DeleteFile(string path)
        {
            CheckConnected();
            File.Delete(Resolve(path));
        }

        public void UploadFile(string source, string path)
        {
            CheckConnected();
            File.Copy(source, Resolve(path));
        }

        // Gives the file at path the name newName in its folder.
        public void Rename(string path, string newName)
        {
            CheckConnected();
            string real = Resolve(path);
            File.Move(real, Path.Combine(Path.GetDirectoryName(real), newName));
        }

        public void DownloadFile(string path, Stream stream)
        {
            CheckConnected();
            using (FileStream file = File.OpenRead(Resolve(path)))
            {
                file.CopyTo(stream);
            }
        }

        internal MediaDirectoryInfo Top => new MediaDirectoryInfo(this, folder, "\\");

        internal void CheckConnected()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException(Description + " is not connected");
            }
        }

        // Walks a device path one name at a time, taking the entry on disk that matches without regard
        // to case, or the name as given where nothing matches (a file about to be uploaded).
        private string Resolve(string path)
        {
            string real = folder;
            foreach (string word in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string match = Directory.Exists(real) ? Directory.GetFileSystemEntries(real)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), word, StringComparison.OrdinalIgnoreCase)) : null;
                real = match ?? Path.Combine(real, word);
            }
            return real;
        }
    }

    public class MediaDriveInfo
    {
        private readonly MediaDevice device;
        private readonly string folder;

        internal MediaDriveInfo(MediaDevice device, string folder)
        {
            this.device = device;
            this.folder = folder;
        }

        public string Name => Path.GetFileName(folder);

        public string VolumeLabel => Name;

        public MediaDirectoryInfo RootDirectory => new MediaDirectoryInfo(device, folder, "\\" + Name);
    }

    public class MediaDirectoryInfo
    {
        private readonly MediaDevice device;
        private readonly string folder;

        internal MediaDirectoryInfo(MediaDevice device, string folder, string fullName)
        {
            this.device = device;
            this.folder = folder;
            FullName = fullName;
        }

        public string Name => Path.GetFileName(folder);

        public string FullName { get; }

        // A drive's root has the device's top as its parent; the top has none.
        public MediaDirectoryInfo Parent
        {
            get
            {
                if (FullName == "\\")
                {
                    return null;
                }
                int last = FullName.LastIndexOf('\\');
                return last == 0 ? device.Top : new MediaDirectoryInfo(device, Path.GetDirectoryName(folder), FullName.Substring(0, last));
            }
        }

        // Nothing is cached: every listing reads the folder afresh.
        public void Refresh()
        {
            device.CheckConnected();
        }

        public IEnumerable<MediaDirectoryInfo> EnumerateDirectories(string searchPattern, SearchOption searchOption)
        {
            device.CheckConnected();
            List<MediaDirectoryInfo> found = new List<MediaDirectoryInfo>();
            foreach (string d in Directory.GetDirectories(folder))
            {
                MediaDirectoryInfo directory = new MediaDirectoryInfo(device, d, FullName.TrimEnd('\\') + "\\" + Path.GetFileName(d));
                if (Matches(directory.Name, searchPattern))
                {
                    found.Add(directory);
                }
                if (searchOption == SearchOption.AllDirectories)
                {
                    found.AddRange(directory.EnumerateDirectories(searchPattern, searchOption));
                }
            }
            return found;
        }

        public IEnumerable<MediaFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption)
        {
            device.CheckConnected();
            List<MediaFileInfo> found = Directory.GetFiles(folder).Where(f => Matches(Path.GetFileName(f), searchPattern))
                .Select(f => new MediaFileInfo(Path.GetFileName(f), FullName.TrimEnd('\\') + "\\" + Path.GetFileName(f))).ToList();
            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (MediaDirectoryInfo directory in EnumerateDirectories("*", SearchOption.TopDirectoryOnly))
                {
                    found.AddRange(directory.EnumerateFiles(searchPattern, searchOption));
                }
            }
            return found;
        }

        // Wildcards as on Windows: * and ? within a name, and "*.*" for everything.
        private static bool Matches(string name, string pattern)
        {
            string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return pattern == "*.*" || Regex.IsMatch(name, regex, RegexOptions.IgnoreCase);
        }
    }

    public class MediaFileInfo
    {
        internal MediaFileInfo(string name, string fullName)
        {
            Name = name;
            FullName = fullName;
        }

        public string Name { get; }

        public string FullName { get; }
    }
}
