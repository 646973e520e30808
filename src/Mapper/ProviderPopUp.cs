using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;            // For OpenFileDialog
using System.IO;
using System.Reflection;

using GMap.NET;                        // To get generic GMaps
using GMap.NET.CacheProviders;         // To get generic GMaps
using GMap.NET.WindowsForms;           // To get gmap has memory cache
using GMap.NET.MapProviders;           // To get Provider names

using Mapper.Common;

namespace Mapper
{
    /**
     * Popup to choose the map server to use as a source
     **/
    public partial class ProviderPopUp : Form
    {
        // gmap object to refresh
        GMapControl gmap;

        string currentMap;

        string currentDirectory;

        private Common.Common common;
             
        List<GMapProvider> providerList;

        private string currentProvider = "OpenStreetMapProvider";

        private bool settingsChange = false;

        public ProviderPopUp(GMapControl gmap)
        {
            InitializeComponent();

            // Turn off Min, Max, Close.
            this.ControlBox = false;

            this.gmap = gmap;
            this.common = new Common.Common(gmap);

            // Runs in the constructor, before Load, so the cache size is shown as soon as the
            // popup opens.
            showCacheFile();
        }

        /**
         * Load the saved settings and fill the list of providers
         **/
        private void ProviderPopUp_Load(object sender, EventArgs e)
        {
            // An empty saved value keeps the OpenStreetMap default.
            if (Properties.Settings.Default.CurrentProvider.Length > 0)
            {
                currentProvider = Properties.Settings.Default.CurrentProvider;
            }
            // Remove redundant 'Provider' to make same as provider name
            if (currentProvider.EndsWith("Provider"))
            {
                // Saved settings store names with the suffix, e.g. "OpenStreetMapProvider", while
                // the list shows "OpenStreetMap"; trimming lets FindString match the displayed
                // name.
                currentProvider = currentProvider.Substring(0,
                    currentProvider.Length - "Provider".Length);
            }
            currentDirectory = Properties.Settings.Default.CurrentDirectory;
            currentMap = Properties.Settings.Default.CurrentMap;

            // Items show their ToString(), the Name. No DisplayMember or ValueMember: Mono reads
            // them through the first item's type, which fails for providers of other types.

            // .List is the names of implemented providers
            providerList = GMapProviders.List;
            // Not implemented providers each have their own name
            providerList = addOtherProviders(providerList);
            // Which ones will not work in my Apps
            providerList = removeOtherProviders(providerList);

            // Sort these here because GMap doesn't

            // Create IComparer
            GFG gfg = new GFG();

            // To display Output messages
            Console.WriteLine("\nSort with a comparer:");

            // Sorting provider list 
            providerList.Sort(gfg);

            // Set the displayed provider list
            providersListBox.DataSource = providerList;

            // Move the selection the one chosen earlier. -1 does not select
            int index = providersListBox.FindString(currentProvider);
            // FindString is a case-insensitive prefix match, so the first item in sorted order
            // that starts with the saved name is selected.
            if (index != -1)
                providersListBox.SetSelected(index, true);

            // Ensure all first setting are displayed
            showSettings(currentProvider + "Provider");
        }

        /**
        * The list is from the concrete classes of Providers
        * There are more abstract classes which are not implemented as concrete 
        */
        private List<GMapProvider> addOtherProviders(List<GMapProvider> providerList)
        {
            // MBTilesMap uses abstract base class
            providerList = addProvider(providerList, typeof(MBTilesMapProvider));

            // Use abstract classes that are not in list
            providerList = addProvider(providerList, typeof(OrdnanceSurveyProvider));
            providerList = addProvider(providerList, typeof(NewZealandMapProvider));
            providerList = addProvider(providerList, typeof(FranceIgnMapProvider));
            providerList = addProvider(providerList, typeof(MichelinMapProvider));
            providerList = addProvider(providerList, typeof(OpenTopoMapProvider));
            providerList = addProvider(providerList, typeof(SpainIgnMapProvider));
            providerList = addProvider(providerList, typeof(SwissMobilityMapProvider));
            providerList = addProvider(providerList, typeof(MapydotczMapProvider));
            providerList = addProvider(providerList, typeof(ForUMapsProvider));

            return providerList;
        }

        private List<GMapProvider> addProvider(List<GMapProvider> providerList,
            Type type)
        {
            // Getting All Fields Present in the mentioned class
            FieldInfo[] fields = type.GetFields();

            // Checking Each field
            foreach (FieldInfo field in fields)
            {
                // GetValue(null) reads static fields only; instance fields fail the cast or the
                // call and are passed over.
                GMapProvider provider = field.GetValue(null) as GMapProvider;
                if (provider != null)
                {
                    // The Contains check stops a provider that GMapProviders.List already holds
                    // from being listed twice.
                    if (!providerList.Contains(provider))
                        providerList.Add(provider);
                    // Only the first static field holding a GMapProvider is taken, normally the
                    // single shared instance, so a class with several such fields adds just one
                    // entry.
                    break;
                }
            }
            return providerList;
        }

        // Providers removed as they either don't work or won't with my code
        private List<GMapProvider> removeOtherProviders(List<GMapProvider> providerList)
        {
            // Most are servers I can't access
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YahooMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YahooSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YahooSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YahooHybridMapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleChinaMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleChinaSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleChinaHybridMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleChinaTerrainMapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleKoreaMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleKoreaSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.GoogleKoreaHybridMapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.NearMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.NearSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.NearHybridMapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaReliefMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.Lithuania3dMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YandexSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaOrtoFotoMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaOrtoFotoOldMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaHybridMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaHybridOldMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LithuaniaTOP50));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.LatviaMapProvider));

            // These do not seem to work with my versions of GMap
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.MapBenderWMSProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.TurkeyMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CloudMadeMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechMapProviderOld));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechSatelliteMapProviderOld));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHybridMapProviderOld));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechTuristMapProviderOld));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHistoryMapProviderOld));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHybridMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHistoryMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechTuristMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechGeographicMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechTuristWinterMapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_Imagery_World_2D_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_ShadedRelief_World_2D_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_StreetMap_World_2D_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_Topo_US_2D_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_World_Physical_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_World_Shaded_Relief_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_World_Street_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_World_Terrain_Base_MapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_World_Topo_MapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.ArcGIS_DarbAE_Q2_2011_NAVTQ_Eng_V5_MapProvider));

            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHybridMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechHistoryMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechSatelliteMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.CzechTuristMapProvider));

            // No meaning
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.EmptyProvider));
            // Don't know why
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.SpainMapProvider));
            // API key free, but obsolete
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YandexMapProvider));
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.YandexHybridMapProvider));
            // Same as Bing
            providerList = removeProvider(providerList, typeof(GMap.NET.MapProviders.BingOSMapProvider));
            // Same as OpenStreetMap 
            providerList = removeProvider(providerList, 
                typeof(GMap.NET.MapProviders.OpenStreetMapQuestHybridProvider));
            providerList = removeProvider(providerList, 
                typeof(GMap.NET.MapProviders.OpenStreetMapQuestProvider));
            providerList = removeProvider(providerList, 
                typeof(GMap.NET.MapProviders.OpenStreet4UMapProvider));
            return providerList;
        }

        /**
        * Like addition, removal uses the first provider field of the class.
        * Maybe the List should just be converted to Dicionary 
        **/
        private List<GMapProvider> removeProvider(List<GMapProvider> providerList,
            Type type)
        {
            // Getting All fields of the bad provider
            FieldInfo[] fields = type.GetFields();
            // Checking Each field
            foreach (FieldInfo field in fields)
            {
                // Reading a static field runs the type's static initializer, which may throw; the
                // exception is swallowed so one failing provider does not stop the removal of the
                // rest.
                try
                {
                    GMapProvider provider = field.GetValue(null) as GMapProvider;
                    if (provider != null)
                    {
                        // Removing a provider that is not in the list does nothing, so repeated or
                        // absent types are harmless here.
                        if (providerList.Contains(provider))
                            providerList.Remove(provider);
                        break;
                    }
                }
                catch { }
            }
            return providerList;
        }

        /**
        * Finally select the type provider selected
       **/
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (providersListBox.SelectedIndex != -1)
            {
                // Stored without the suffix; every settings key built from it appends "Provider".
                currentProvider = providersListBox.SelectedItem.ToString();

                // Needs a feedback if MBTilesMap and file not selected
                if (currentProvider.Equals("MBTilesMap"))
                {
                    // The saved setting is read, not the field, because selectMapButton_Click
                    // saves the chosen path before it calls back into this method.
                    string currentMap = Properties.Settings.Default.CurrentMap;

                    // No MBTilesMap selected, go and get one
                    if (!File.Exists(currentMap))
                    {
                        string message =
                            "You must select a valid MBTiles database";
                        MessageBox.Show(message, "Map Providers",
                            MessageBoxButtons.OK);
                        // buttonOK has DialogResult OK in the designer, so None is needed to keep
                        // the popup open while a map file is chosen.
                        this.DialogResult = DialogResult.None;
                        // This opens the file dialog, and a successful pick calls buttonOK_Click
                        // again, which then finds the saved file and closes the popup.
                        this.selectMapButton_Click(sender, e);
                        return;
                    }
                }
                else
                {
                    // Other providers should not have this setting
                    Properties.Settings.Default.CurrentMap = "";
                }

                // Only change and reload if new provider; More efficient
                if (!Properties.Settings.Default.CurrentProvider.Equals(
                    providersListBox.SelectedItem.ToString() + "Provider"))
                {
                    Properties.Settings.Default.CurrentProvider =
                     providersListBox.SelectedItem.ToString() + "Provider";
                    Properties.Settings.Default.Save();

                    // Do not use cache of previous server in Parent
                    gmap.Manager.MemoryCache.Clear();
                }
            }
            // Make sure local filepaths saved
            if (settingsChange)
                saveSettings(currentProvider + "Provider");

            // Set explicitly because the method is also reached from the double click and the file
            // dialog, not only from the OK button.
            DialogResult = DialogResult.OK;
            Close();
        }

        /**
        * If new provider then change view of setting parms.
        * Might want to save if changes made.
        **/
        private void providersListBox_MouseClick(object sender,
            MouseEventArgs e)
        {
            // Save first if change made to this provider
            if (settingsChange)
                saveSettings(currentProvider + "Provider");

            // Pending key edits are saved first, while currentProvider still names the provider
            // they belong to; currentProvider is only moved to the new selection afterwards.
            string provider = providersListBox.SelectedItem.ToString()
                            + "Provider";
            // Change the View
            showSettings(provider);
            // Keep track
            currentProvider = providersListBox.SelectedItem.ToString();

            // Repaints so the controls shown or hidden by showSettings appear at once.
            this.Refresh();
        }

        /**
        * Clear and hide all unused setting controls, then show the ones 
        * that apply to the provider selected.
        * 
        * Just add another ".StartsWith()" for each provider setting.
        **/
        private void showSettings(string provider)
        {
            // Local files
            if (provider.Equals("MBTilesMapProvider"))
            {
                filePath.Text = currentMap;
                filePath.Visible = true;
                selectMapButton.Visible = true;

                parmsPanel.Visible = false;
                // Clearing the key text prevents one provider's key from showing, or being saved,
                // under another provider.
                clientKey.Text = null;
                userKeyButton.Visible = false;
            }
            // Only require User key setup
            else if (provider.StartsWith("FranceIgn"))
            {
                filePath.Visible = false;
                selectMapButton.Visible = false;

                parmsPanel.Visible = false;
                clientKey.Text = null;
                userKeyButton.Visible = true;
            }
            // Only require User key setup
            else if (provider.StartsWith("OrdnanceSurvey"))
            {
                filePath.Visible = false;
                selectMapButton.Visible = false;

                parmsPanel.Visible = false;
                clientKey.Text = null;
                userKeyButton.Visible = true;
            }
            else
            {
                // Others don't have any special parms
                filePath.Visible = false;
                selectMapButton.Visible = false;

                parmsPanel.Visible = false;
                clientKey.Text = null;
                userKeyButton.Visible = false;
            }

            // Setting clientKey.Text above fires TextChanged, which sets settingsChange; it is
            // reset last so that merely switching the view is not taken for an edit and saved.
            settingsChange = false;
        }

        // Add onto this when more server specific settings needed
        private void saveSettings(string provider)
        { 
            // Requirement
            if (provider.StartsWith("FranceIgnMap"))
            {
                // Don't forget, must match Label
                Properties.Settings.Default.FranceIgnMapProvider_Pass =
                    clientKey.Text;
                Properties.Settings.Default.Save();
            }
            else if (provider.StartsWith("OrdnanceSurvey"))
            {
                Properties.Settings.Default.OsMapProvider_Pass =
                    clientKey.Text;
                Properties.Settings.Default.Save();
            }
            // Cleared even for providers without a key setting, so an edit made there is dropped
            // rather than saved later.
            settingsChange = false;
        }

        /**
        * Just another way to select the map provider
        **/
        private void providersListBox_MouseDoubleClick(object sender, 
            MouseEventArgs e)
        {
            // A double click acts as selecting and pressing OK.
            buttonOK_Click(sender, e);
        }

        /**
        * Clear database table for only this provider
        **/
        private void clearCacheButton_Click(object sender, EventArgs e)
        {
            string provider = providersListBox.SelectedItem.ToString() 
                                + "Provider";
           
            // The name passed must include the "Provider" suffix.
            GMapProvider mapProvider = common.getMapProvider(provider);

            if (MessageBox.Show("Are You sure?", "Clear " + provider + " cache?", 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                == DialogResult.OK)
            { 
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // clears the tiles of this provider from the database
                    gmap.Manager.PrimaryCache.DeleteOlderThan(DateTime.Now
                        , mapProvider.DbId);

                    // Deleting rows does not shrink the database file; compacting does, and it
                    // also refreshes the size shown in the popup.
                    compactDb();

                    // The RAM cache is cleared after the database so tiles already loaded are
                    // fetched again rather than shown from memory.
                    gmap.Manager.MemoryCache.Clear();   // force clear cache (RAM)
                    MessageBox.Show("Done. Cache is clear.");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                // This is reached on success and on a caught exception, so the cursor is always
                // restored after confirmation.
                Cursor.Current = Cursors.Default;
            }
        }

        /**
        * Clear database table for all providers
        **/
        private void clearAllButton_Click(object sender, EventArgs e)
        { 
            if(MessageBox.Show("Are You sure?", "Clear all caches?", 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                == DialogResult.OK)
            { 
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // clears the tiles of all providers from the database
                    gmap.Manager.PrimaryCache.DeleteOlderThan(DateTime.Now, 
                        null);  // all tiles

                    compactDb();

                    gmap.Manager.MemoryCache.Clear();   // force clear cache (RAM)
                    MessageBox.Show("Done. Cache is clear.");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                Cursor.Current = Cursors.Default;
            }
        }

        /**
        * Show the user key of the current provider for editing
        **/
        private void userKeyButton_Click(object sender, EventArgs e)
        {
            filePath.Visible = false;
            selectMapButton.Visible = false;

            parmsPanel.Visible = true;

            // currentProvider holds the name without the "Provider" suffix, for example
            // "FranceIgnMap".
            if (currentProvider.Equals("FranceIgnMap"))
            {
                clientKey.Text =
                    Properties.Settings.Default.FranceIgnMapProvider_Pass;
            }
            else if (currentProvider.StartsWith("OrdnanceSurvey"))
            {
                clientKey.Text =
                    Properties.Settings.Default.OsMapProvider_Pass;
            }

            // Keep the popup open
            DialogResult = DialogResult.None;
        }
        
        /**
        * open file dialog to locate database
        **/
        private void selectMapButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog
            {
                InitialDirectory = currentDirectory,
                Title = "Browse Map Files",
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "mbtiles",
                Filter = "mbtiles files (*.mbtiles)|*.mbtiles",
                FilterIndex = 2,
                RestoreDirectory = true,
                ReadOnlyChecked = true,
                ShowReadOnly = true
            };


            if (file.ShowDialog() == DialogResult.OK)
            {
                currentMap = file.FileName;
                currentDirectory = Path.GetDirectoryName(currentMap);

                // Cannot click OK until this save is made
                Properties.Settings.Default.CurrentMap = currentMap;
                // The folder is remembered so the next file dialog opens where the last map was
                // found.
                Properties.Settings.Default.CurrentDirectory = currentDirectory;
                Properties.Settings.Default.Save();

                filePath.Text = currentMap;
                // The path must be saved before this call, because buttonOK_Click checks
                // File.Exists on the saved CurrentMap.
                this.buttonOK_Click(sender, e);
            }
            else
            {
                // selectMapButton has DialogResult Cancel in the designer; resetting it to None
                // keeps the popup open when the file dialog is cancelled.
                DialogResult = DialogResult.None;
            }

        }

        /**
        * Save user key after changed.
        **/
        private void ClientKey_TextChanged(object sender, EventArgs e)
        {
            // Saving when OK or a task change occurs
            settingsChange = true;
        }

        /**
        * Help on getting server keys
        **/
        private void HelpButton_Click(object sender, EventArgs e)
        {
            if (currentProvider.StartsWith("OrdnanceSurvey"))
            {   
                string message = 
                       "For connections to Ordnance Survey maps from Bing, you might need a valid 'Bing Maps API Key'.\n\n";
                message += 
                       "You can get this from the Bing Maps Portal at https://www.bingmapsportal.com/ \n\n";

                MessageBox.Show(message, "Map Providers", 
                    MessageBoxButtons.OK);
            }
            else if (currentProvider.StartsWith("FranceIgnMap"))
            {
                string message = 
                    "For connections to IGN France, you might need to register for a key to access the maps.\n\n";
                message += 
                    "You can do this at http://professionnels.ign.fr/ .\n\n";
                message +=
                    "This is free (and in French!) and will give you a licence for a year.";

                MessageBox.Show(message, "Map Providers", 
                    MessageBoxButtons.OK);
            }
        }

        /**
         * Full compact. How to do it incrementally?
         **/
        private void compactDb()
        {
            GMap.NET.CacheProviders.SQLitePureImageCache tileCache =
                (GMap.NET.CacheProviders.SQLitePureImageCache)(gmap.Manager.PrimaryCache);
            // The cast requires the primary cache to be a SQLitePureImageCache and throws
            // otherwise; the file path is built from that cache's location.
            string cacheFile = tileCache.CacheLocation + @"TileDBv5\en\Data.gmdb";

            gmap.Manager.OptimizeMapDb(cacheFile);

            showCacheFile();
        }

        /**
         * Add current cache file size to the popup to let user know what
         * space is being used.
         **/
        private void showCacheFile()
        {
            GMap.NET.CacheProviders.SQLitePureImageCache tileCache =
                (GMap.NET.CacheProviders.SQLitePureImageCache)(gmap.Manager.PrimaryCache);
            // The same cache path as in compactDb; both must change together.
            string cacheName = tileCache.CacheLocation + @"TileDBv5\en\Data.gmdb";

            FileInfo fileInfo = new System.IO.FileInfo(cacheName);
            // No cache file yet (no tile stored) counts as empty: FileInfo.Length would throw, and
            // this runs from the constructor, before the popup is shown.
            long fileSize = fileInfo.Exists ? fileInfo.Length : 0;

            string size = "Map Cache is " + cacheName + " " + GetFileSize(fileSize);

            cacheFile.Text = size;
        }

        /// <summary>
        /// Sizes use powers of 1024, and "##.##" drops trailing zeros; 1536 gives "1.5 KB", 1572864
        /// gives "1.5 MB", exactly 2147483648 gives "2 GB".
        /// </summary>
        private string GetFileSize(double byteCount)
        {
            // Zero or a negative count keeps "0 Bytes".
            string size = "0 Bytes";
            if (byteCount >= 1073741824.0)
                size = String.Format("{0:##.##}", byteCount / 1073741824.0) + " GB";
            else if (byteCount >= 1048576.0)
                size = String.Format("{0:##.##}", byteCount / 1048576.0) + " MB";
            else if (byteCount >= 1024.0)
                size = String.Format("{0:##.##}", byteCount / 1024.0) + " KB";
            else if (byteCount > 0 && byteCount < 1024.0)
                size = byteCount.ToString() + " Bytes";

            return size;
        }

        /**
         * Close popup too without applying changes.
         **/
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving the selection or any key edits.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        // Implement automatic sorting by comparer 
        class GFG : IComparer<GMapProvider>
        {
            /// <summary>
            /// Sorts providers by Name, since GMapProviders.List comes unsorted; a null on either
            /// side counts as equal.
            /// </summary>
            public int Compare(GMapProvider x, GMapProvider y)
            {
                if (x == null || y == null)
                {
                    return 0;
                }
                // string.CompareTo uses the current culture, so the order follows the user's
                // locale rather than plain character codes.
                return x.Name.CompareTo(y.Name);
            }
        }
    }
}
