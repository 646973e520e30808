using System;
using System.IO;
using System.Windows.Forms;
using Mapper.Properties;
using Xunit;

// The program keeps one set of settings and one map control per process: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mapper.Tests
{
    /// <summary>
    /// Fresh settings and empty Routes, Tracks and Waypoints folders for one test; Start() opens
    /// the main window on them as the program does.
    /// </summary>
    public sealed class TestHome : IDisposable
    {
        public readonly string Dir;
        public readonly string RoutesDir;
        public readonly string TracksDir;
        public readonly string WaypointsDir;
        public Form1 Mapper;

        public TestHome()
        {
            Settings.Default.Reset();
            GMap.NET.GMaps.Instance.MemoryCache.Clear();
            Dir = Path.Combine(Path.GetTempPath(), "mapper-test-" + Guid.NewGuid().ToString("N"));
            RoutesDir = Directory.CreateDirectory(Path.Combine(Dir, "Routes")).FullName;
            TracksDir = Directory.CreateDirectory(Path.Combine(Dir, "Tracks")).FullName;
            WaypointsDir = Directory.CreateDirectory(Path.Combine(Dir, "Waypoints")).FullName;
            Settings.Default.RoutesDir = RoutesDir;
            Settings.Default.TracksDir = TracksDir;
            Settings.Default.WaypointsDir = WaypointsDir;
        }

        public Form1 Start()
        {
            Mapper = new Form1();
            return Mapper;
        }

        /// <summary>
        /// Writes a GPX 1.1 file holding the given elements and returns its path.
        /// </summary>
        public string Gpx(string folder, string name, string elements)
        {
            string path = Path.Combine(folder, name + ".gpx");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<gpx xmlns=\"http://www.topografix.com/GPX/1/1\" version=\"1.1\" creator=\"test\">\n" + elements + "\n</gpx>\n");
            return path;
        }

        /// <summary>
        /// Shows the window and lets it work until the condition holds or the time runs out.
        /// </summary>
        public static bool Pump(Func<bool> done, int millis = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(millis);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }

        public void Dispose()
        {
            if (Mapper != null) Mapper.Dispose();
            Settings.Default.Reset();
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
