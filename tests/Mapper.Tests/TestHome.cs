using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.Projections;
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
            // Mono's file dialogs start in the last folder, which an earlier test may have deleted,
            // else on the Desktop.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config"));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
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
        /// A phone "Pixel" whose drive "Internal storage" holds GPX\routes, GPX\tracks and
        /// GPX\waypoints; gives back its GPX folder.
        /// </summary>
        public string Phone()
        {
            string root = Path.Combine(Dir, "devices");
            foreach (string folder in new[] { "routes", "tracks", "waypoints" })
                Directory.CreateDirectory(Path.Combine(root, "Pixel", "Internal storage", "GPX", folder));
            Environment.SetEnvironmentVariable("MEDIADEVICES_ROOT", root);
            return Path.Combine(root, "Pixel", "Internal storage", "GPX");
        }

        /// <summary>
        /// An .mbtiles file with the given metadata rows and one lime tile at zoom 10 holding (50.9, -1.4).
        /// </summary>
        public string MBTiles(string metadata)
        {
            string file = Path.Combine(Dir, "small.mbtiles");
            GPoint tile = MercatorProjection.Instance.FromLatLngToPixel(new PointLatLng(50.9, -1.4), 10);
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + file))
            {
                db.Open();
                SQLiteCommand command = new SQLiteCommand("CREATE TABLE metadata (name text, value text); CREATE TABLE tiles (zoom_level integer, tile_column integer, tile_row integer, tile_data blob);" +
                    "INSERT INTO metadata VALUES " + metadata + "; INSERT INTO tiles VALUES (10, @x, @y, @data)", db);
                command.Parameters.AddWithValue("@x", tile.X / 256);
                command.Parameters.AddWithValue("@y", (1 << 10) - 1 - tile.Y / 256);
                command.Parameters.AddWithValue("@data", Tile(Color.Lime));
                command.ExecuteNonQuery();
            }
            return file;
        }

        public static byte[] Tile(Color colour)
        {
            using (Bitmap tile = new Bitmap(256, 256))
            using (Graphics g = Graphics.FromImage(tile))
            using (MemoryStream png = new MemoryStream())
            {
                g.Clear(colour);
                tile.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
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
            // Fonts and bitmaps left to the finalizer are freed here, while nothing else draws:
            // Mono's drawing library can crash when it frees a font as another is in use.
            GC.Collect();
            GC.WaitForPendingFinalizers();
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

    /// <summary>
    /// While it lives, answers each message box the program shows with its first button, keeping
    /// its text, and hands each other dialog it shows to the given action.
    /// </summary>
    public sealed class Answers : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        readonly Timer timer = new Timer { Interval = 50 };

        public Answers(Action<Form> dialog = null)
        {
            HashSet<Form> busy = new HashSet<Form>();
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None).ToArray())
                {
                    // Answered after this tick, so that a dialog that the answer opens is answered
                    // by the next ticks; one not ready yet is tried again at the next tick (an
                    // exception here would open Mono's own error dialog and stop the test).
                    if (!busy.Add(box)) continue;
                    box.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (box.GetType().Name == "MessageBoxForm")
                            {
                                // Mono's message box keeps its text here.
                                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                                box.AcceptButton.PerformClick();
                                Messages.Add(text);
                            }
                            else if (dialog != null)
                            {
                                dialog(box);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        busy.Remove(box);
                    }));
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers Mono's file dialog with the file, or Cancel when there is none.
        /// </summary>
        public static void OpenFile(Form dialog, string file)
        {
            if (file != null)
                dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            dialog.Controls.OfType<Button>().Single(b => b.Text == (file != null ? "Open" : "Cancel")).PerformClick();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
