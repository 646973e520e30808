/*
 * These tests drive the map-provider dialog through its own controls and private mouse handlers,
 * then check what it saved, what the map shows and what the tile cache holds. Each test runs
 * inside a `TestHome` and builds the main window with `Start()`. It opens the popup on that
 * window's map control, reaches handlers by reflection and rereads the saved settings with
 * `Reload()`. Tile rows are written to and counted in the cache's SQLite file directly, so the
 * popup's cache buttons can be checked against real data. Message boxes and file dialogs are
 * answered by an `Answers` scope whose recorded texts the tests compare.
 */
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
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    public class ProviderPopUpTests
    {
        /// <summary>
        /// Searches nested controls as well. `Single()` throws when no control or more than one
        /// control has the name, so a renamed or duplicated control fails the test at once.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static ProviderPopUp Open(Form1 mapper)
        {
            // The popup works on the map control of the given window, so a choice saved here can
            // then be applied with `setMapProvider` on the same window.
            ProviderPopUp popup = new ProviderPopUp(mapper._gMap);
            popup.Show();
            return popup;
        }

        static void Handle(ProviderPopUp popup, string handler)
        {
            // Calls a private handler by name, passing the popup as sender and a single left click
            // at (0,0). A handler name that matches no method gives a null `MethodInfo`, and
            // `Invoke` then throws.
            typeof(ProviderPopUp).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup,
                new object[] { popup, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        }

        /// <summary>
        /// Selects the provider of that name as a click on it does.
        /// </summary>
        static void Click(ProviderPopUp popup, string name)
        {
            ListBox list = Find<ListBox>(popup, "providersListBox");
            // `FindStringExact` returns -1 for a name not in the list, and that index clears the
            // selection instead of failing.
            list.SelectedIndex = list.FindStringExact(name);
            Handle(popup, "providersListBox_MouseClick");
        }

        /// <summary>
        /// Tiles stored a day ago for the provider: 300 KB in all.
        /// </summary>
        static void Store(string cache, int type)
        {
            // The cache file must already hold a `Tiles` table. The test does not create one here.
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + cache))
            {
                db.Open();
                // Three tiles at x = 0, 1 and 2, row 0, zoom 12, each 100,000 zero bytes: 300,000
                // bytes for the one provider.
                for (int x = 0; x < 3; x++)
                {
                    SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO Tiles (Type, X, Y, Zoom, Tile, CacheTime) VALUES (@type, @x, 0, 12, @tile, @time)", db);
                    command.Parameters.AddWithValue("@type", type);
                    command.Parameters.AddWithValue("@x", x);
                    command.Parameters.AddWithValue("@tile", new byte[100000]);
                    command.Parameters.AddWithValue("@time", DateTime.Now.AddDays(-1));
                    command.ExecuteNonQuery();
                }
            }
        }

        static long Count(string cache, int type)
        {
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + cache))
            {
                db.Open();
                SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM Tiles WHERE Type = @type", db);
                command.Parameters.AddWithValue("@type", type);
                // System.Data.SQLite returns `COUNT(*)` as a 64-bit integer, which is why the
                // result is unboxed as `long`.
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void ListHoldsTheProvidersSortedWithTheProgramsOwnAndNotTheRemovedOnesWithTheCurrentSelected()
        {
            using (TestHome home = new TestHome())
            {
                // The setting holds the provider name with "Provider" appended, so the list should
                // show the matching name "OpenCycleMap" selected.
                Settings.Default.CurrentProvider = "OpenCycleMapProvider";
                using (ProviderPopUp popup = Open(home.Start()))
                {
                    ListBox list = Find<ListBox>(popup, "providersListBox");
                    string[] names = list.Items.Cast<object>().Select(p => p.ToString()).ToArray();
                    // Compares the list with its own de-duplicated copy sorted by the current
                    // culture. A repeated name or an item out of order fails.
                    Assert.Equal(names.Distinct().OrderBy(n => n, StringComparer.CurrentCulture), names);
                    // `Except` leaves any expected name that the list lacks, and `Intersect` below
                    // leaves any excluded name that the list still shows.
                    Assert.Empty(new[] { "4UMaps", "MBTilesMap", "FranceIgnMap", "OrdnanceSurveyMap", "OpenTopoMap", "OpenStreetMap" }.Except(names));
                    Assert.Empty(new[] { "YahooMap", "None", "BingOSMap", "OpenStreet4UMap", "CzechMap", "ArcGIS_World_Topo_Map" }.Intersect(names));
                    Assert.Equal("OpenCycleMap", list.SelectedItem.ToString());
                }
            }
        }

        [Fact]
        public void OkOrDoubleClickSavesTheChosenProviderAndTheMapUsesIt()
        {
            using (TestHome home = new TestHome())
            {
                Form1 mapper = home.Start();
                using (ProviderPopUp popup = Open(mapper))
                {
                    Click(popup, "OpenCycleMap");
                    Find<Button>(popup, "buttonOK").PerformClick();
                    // `PerformClick` on OK sets the dialog result without the popup being shown
                    // modally.
                    Assert.Equal(DialogResult.OK, popup.DialogResult);
                }
                // Applies the saved setting to the map, which must then hold the provider's shared
                // instance.
                mapper.setMapProvider();
                Assert.Same(OpenCycleMapProvider.Instance, mapper._gMap.MapProvider);

                using (ProviderPopUp popup = Open(mapper))
                {
                    Click(popup, "BingMap");
                    // A double click on the selection accepts it just as OK does.
                    Handle(popup, "providersListBox_MouseDoubleClick");
                    Assert.Equal(DialogResult.OK, popup.DialogResult);
                }
                // `Reload` discards in-memory values, so the check sees only what was persisted.
                Settings.Default.Reload();
                Assert.Equal("BingMapProvider", Settings.Default.CurrentProvider);
                mapper.setMapProvider();
                Assert.Same(BingMapProvider.Instance, mapper._gMap.MapProvider);

                // Saved by an older version, whose list held them.
                foreach (GMapProvider czech in new GMapProvider[] { CzechTuristMapProvider.Instance, CzechTuristMapProviderOld.Instance })
                {
                    // These providers are not offered in the list, but a setting naming them must
                    // still resolve to their instances.
                    Settings.Default.CurrentProvider = czech.Name + "Provider";
                    mapper.setMapProvider();
                    Assert.Same(czech, mapper._gMap.MapProvider);
                }
            }
        }

        [Fact]
        public void MBTilesWithNoFileAsksForOneAndTheMapShowsItsTiles()
        {
            using (TestHome home = new TestHome())
            {
                // Builds an MBTiles file whose metadata holds zoom 10 and a centre, given as
                // longitude, latitude and zoom.
                string file = home.MBTiles("('minzoom', '10'), ('maxzoom', '10'), ('center', '-1.4,50.9,10')");
                Form1 mapper = home.Start();
                using (ProviderPopUp popup = Open(mapper))
                using (Answers answers = new Answers(dialog => Answers.OpenFile(dialog, file)))
                {
                    Click(popup, "MBTilesMap");
                    Find<Button>(popup, "buttonOK").PerformClick();
                    // OK with no MBTiles file chosen first shows exactly this one message and then
                    // asks for a file. The chosen file completes the dialog with OK.
                    Assert.Equal(new[] { "You must select a valid MBTiles database" }, answers.Messages);
                    Assert.Equal(DialogResult.OK, popup.DialogResult);
                }
                Settings.Default.Reload();
                Assert.Equal(file, Settings.Default.CurrentMap);
                // The folder of the chosen file is saved too, as the folder of the test home.
                Assert.Equal(home.Dir, Settings.Default.CurrentDirectory);
                Assert.Equal("MBTilesMapProvider", Settings.Default.CurrentProvider);

                mapper.setMapProvider();
                mapper.Show();
                Bitmap shot = new Bitmap(mapper._gMap.Width, mapper._gMap.Height);
                // Pumps messages until the painted centre pixel matches the test tile's colour.
                // `Pump` must report the check as met, or the assertion fails.
                Assert.True(TestHome.Pump(() =>
                {
                    mapper._gMap.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    return shot.GetPixel(shot.Width / 2, shot.Height / 2).ToArgb() == Color.Lime.ToArgb();
                }));
            }
        }

        [Fact]
        public void KeyButtonShowsTheSavedKeyAndAnEditedKeyIsSavedAndGoesIntoTileAddresses()
        {
            using (TestHome home = new TestHome())
            {
                // Each provider keeps its own key setting. Distinct old values show which setting
                // fills the key box.
                Settings.Default.FranceIgnMapProvider_Pass = "fr-old";
                Settings.Default.OsMapProvider_Pass = "os-old";
                using (ProviderPopUp popup = Open(home.Start()))
                using (Answers answers = new Answers(dialog => Answers.OpenFile(dialog, null)))
                {
                    TextBox key = Find<TextBox>(popup, "clientKey");
                    Click(popup, "FranceIgnMap");
                    // The key box shows the saved key only after the key button is pressed for the
                    // selected provider.
                    Find<Button>(popup, "userKeyButton").PerformClick();
                    Assert.Equal("fr-old", key.Text);
                    // Each help press adds one message, so the two presses give the two texts
                    // checked below, in order.
                    Find<Button>(popup, "helpButton").PerformClick();
                    key.Text = "fr-new";
                    // Moving to another provider saves the edit.
                    Click(popup, "OrdnanceSurveyMap");
                    Find<Button>(popup, "userKeyButton").PerformClick();
                    Assert.Equal("os-old", key.Text);
                    Find<Button>(popup, "helpButton").PerformClick();
                    key.Text = "os-new";
                    // OK saves the key for the provider selected at that moment, here Ordnance
                    // Survey.
                    Find<Button>(popup, "buttonOK").PerformClick();

                    Assert.Equal(2, answers.Messages.Count);
                    Assert.StartsWith("For connections to IGN France", answers.Messages[0]);
                    Assert.StartsWith("For connections to Ordnance Survey maps from Bing", answers.Messages[1]);
                }
                Settings.Default.Reload();
                Assert.Equal("fr-new", Settings.Default.FranceIgnMapProvider_Pass);
                Assert.Equal("os-new", Settings.Default.OsMapProvider_Pass);
                // The IGN provider puts the saved key between slashes in the tile address at once.
                Assert.Contains("/fr-new/", FranceIgnMapProvider.Instance.MakeTileImageUrl(new GPoint(1, 2), 7));
                // The Ordnance Survey provider reads its key when it is made, at the next start.
                object os = Activator.CreateInstance(typeof(OrdnanceSurveyProvider), true);
                // The private tile-address method takes a tile position, a zoom and a language,
                // and the address must end with the key.
                Assert.EndsWith("key=os-new", (string)typeof(OrdnanceSurveyProvider).GetMethod("MakeTileImageUrl", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(os, new object[] { new GPoint(1, 2), 7, "en" }));
            }
        }

        [Fact]
        public void CacheFileAndSizeShowAndClearRemovesOneProvidersTilesAndClearAllTheRest()
        {
            using (TestHome home = new TestHome())
            {
                Form1 mapper = home.Start();
                string location = mapper._gMap.Manager.PrimaryCache.CacheLocation;
                // The tile database sits under the cache location in `TileDBv5/en/Data.gmdb`. The
                // tests write rows into it directly.
                string cache = Path.Combine(location, "TileDBv5", "en", "Data.gmdb");
                // `DbId` is the `Type` value under which each provider's tiles are stored.
                int street = OpenStreetMapProvider.Instance.DbId, cycle = OpenCycleMapProvider.Instance.DbId, tiles = MBTilesMapProvider.Instance.DbId;
                Store(cache, street);
                Store(cache, cycle);
                Store(cache, tiles);
                using (ProviderPopUp popup = Open(mapper))
                using (Answers answers = new Answers(dialog => Answers.OpenFile(dialog, null)))
                {
                    Label shown = Find<Label>(popup, "cacheFile");
                    // The label joins the cache location and the relative path with no separator,
                    // followed by a space and the size. The location is therefore expected to end
                    // in a backslash.
                    Assert.StartsWith("Map Cache is " + location + @"TileDBv5\en\Data.gmdb ", shown.Text);
                    string full = shown.Text;
                    // The file length before any clear is the baseline for checking that a clear
                    // shrinks the file.
                    long size = new FileInfo(cache).Length;

                    Click(popup, "OpenStreetMap");
                    Find<Button>(popup, "clearCacheButton").PerformClick();
                    // Clearing with OpenStreetMap selected removes only that provider's rows, and
                    // the cycle map's three rows stay.
                    Assert.Equal(0, Count(cache, street));
                    Assert.Equal(3, Count(cache, cycle));
                    Assert.True(new FileInfo(cache).Length < size);
                    // The label's size part must change after the clear.
                    Assert.NotEqual(full, shown.Text);

                    Click(popup, "MBTilesMap");
                    Find<Button>(popup, "clearCacheButton").PerformClick();
                    Assert.Equal(0, Count(cache, tiles));
                    Assert.Equal(3, Count(cache, cycle));

                    string half = shown.Text;
                    size = new FileInfo(cache).Length;
                    // Clear All empties the rest of the table, here the cycle map's rows.
                    Find<Button>(popup, "clearAllButton").PerformClick();
                    Assert.Equal(0, Count(cache, cycle));
                    Assert.True(new FileInfo(cache).Length < size);
                    Assert.NotEqual(half, shown.Text);
                    // Each of the three clears asks for confirmation and then reports the result,
                    // giving six messages in order.
                    Assert.Equal(new[] { "Are You sure?", "Done. Cache is clear.", "Are You sure?", "Done. Cache is clear.", "Are You sure?", "Done. Cache is clear." }, answers.Messages);
                }
                // No cache file yet: an empty cache.
                File.Delete(cache);
                // The popup is only built, not shown. Its constructor fills the label, which reads
                // zero bytes when the cache file is missing.
                using (ProviderPopUp popup = new ProviderPopUp(mapper._gMap))
                {
                    Assert.EndsWith(" 0 Bytes", Find<Label>(popup, "cacheFile").Text);
                }
            }
        }

        [Fact]
        public void KeyButtonSelectMapAndACancelledFileDialogKeepThePopupOpenAndCancelSavesNothing()
        {
            using (TestHome home = new TestHome())
            {
                Form1 mapper = home.Start();
                // `closingsBeforeCancel` starts at -1, so the final check also proves that the
                // `Shown` handler ran.
                int closings = 0, closingsBeforeCancel = -1;
                using (ProviderPopUp popup = new ProviderPopUp(mapper._gMap))
                using (Answers answers = new Answers(dialog => Answers.OpenFile(dialog, null)))
                {
                    // Mono starts closing a modal form as soon as a button sets its DialogResult.
                    popup.FormClosing += (sender, e) => closings++;
                    // These steps run inside the modal loop, after the dialog appears. OK with
                    // MBTiles and no file, and Select Map, both meet a file dialog answered with
                    // nothing. The popup must not start closing before Cancel.
                    popup.Shown += (sender, e) =>
                    {
                        Click(popup, "MBTilesMap");
                        Find<Button>(popup, "buttonOK").PerformClick();
                        Find<Button>(popup, "selectMapButton").PerformClick();
                        Click(popup, "FranceIgnMap");
                        Find<Button>(popup, "userKeyButton").PerformClick();
                        Find<TextBox>(popup, "clientKey").Text = "typed";
                        closingsBeforeCancel = closings;
                        Find<Button>(popup, "buttonCancel").PerformClick();
                    };
                    // Cancel must close the dialog with `DialogResult.Cancel` and save neither the
                    // provider nor the typed key.
                    Assert.Equal(DialogResult.Cancel, popup.ShowDialog(mapper));
                }
                Assert.Equal(0, closingsBeforeCancel);
                Settings.Default.Reload();
                // After the reload, the provider and key still hold the values the home started
                // with.
                Assert.Equal("OpenStreetMapProvider", Settings.Default.CurrentProvider);
                Assert.Equal("", Settings.Default.FranceIgnMapProvider_Pass);
            }
        }
    }
}
