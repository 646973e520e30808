using System;
using System.IO;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using Mapper.Gpx;
using Mapper.OverlayObjects;
using Mapper.Popups;
using Mapper.Properties;

namespace Mapper
{
    /// <summary>
    /// The main window: the map, with the routes, tracks and waypoints of their folders drawn over
    /// it, and a menu that opens the screens.
    /// </summary>
    public partial class Form1 : Form
    {
        public GpxFunctions gpxFunctions;
        public WaypointFunctions waypointFunctions;
        public TrackFunctions trackFunctions;
        public RouteFunctions routeFunctions;
        public MarkerFunctions markerFunctions;
        public Elevations elevations;

        public MapperTrack selectedTrack;

        // Waypoint symbols; types from SYMBOL_TYPE_EXCLAMATION up are centred on their point.
        public int SYMBOL_TYPE_CIRCLE = 0;
        public int SYMBOL_TYPE_SQUARE = 1;
        public int SYMBOL_TYPE_DIAMOND = 2;
        public int SYMBOL_TYPE_STAR = 3;
        public int SYMBOL_TYPE_TRIANGLE = 4;
        public int SYMBOL_TYPE_EXCLAMATION = 5;
        public int SYMBOL_TYPE_NONE = 6;

        public Form1()
        {
            InitializeComponent();

            Settings.Default.RoutesDir = checkDir(Settings.Default.RoutesDir, "Routes");
            Settings.Default.TracksDir = checkDir(Settings.Default.TracksDir, "Tracks");
            Settings.Default.WaypointsDir = checkDir(Settings.Default.WaypointsDir, "Waypoints");

            gpxFunctions = new GpxFunctions(this);
            elevations = new Elevations(this);
            routeFunctions = new RouteFunctions(this);
            trackFunctions = new TrackFunctions(this);
            markerFunctions = new MarkerFunctions(this);
            waypointFunctions = new WaypointFunctions(this);

            _gMap.Position = new PointLatLng(51.06, -1.31);
            _gMap.Zoom = 12;
            setMapProvider();
            drawAllOverlays();
        }

        /// <summary>
        /// An empty folder setting becomes Mapper\name under the Personal folder; the folder is
        /// created when missing.
        /// </summary>
        private string checkDir(string dir, string name)
        {
            if (dir.Length == 0)
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Mapper", name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Shows the provider that Settings.CurrentProvider names; an MBTiles map is loaded from
        /// Settings.CurrentMap and centred on. Called at start and after the Map Provider screen.
        /// </summary>
        public void setMapProvider()
        {
            string provider = Settings.Default.CurrentProvider;
            if (provider.Equals("MBTilesMapProvider"))
            {
                MBTilesMapProvider.Instance.setMap(Settings.Default.CurrentMap);
                _gMap.MapProvider = MBTilesMapProvider.Instance;
                _gMap.Position = MBTilesMapProvider.Instance.Center();
                _gMap.Zoom = MBTilesMapProvider.Instance.MinZoom;
            }
            else
            {
                _gMap.MapProvider = new Mapper.Common.Common(_gMap).getMapProvider(provider);
            }
        }

        /// <summary>
        /// Reads every route, track and waypoint file of their folders, hidden ones included, and
        /// redraws the map.
        /// </summary>
        public void drawAllOverlays()
        {
            textProgressBar.Visible = true;
            routeFunctions.drawAllRoutes(Settings.Default.RoutesDir, true);
            trackFunctions.drawAllTracks(Settings.Default.TracksDir, true);
            waypointFunctions.drawAllWaypoints(Settings.Default.WaypointsDir, true);
            textProgressBar.Visible = false;
            _gMap.Refresh();
        }

        private void mapProviderMenuItem_Click(object sender, EventArgs e)
        {
            using (ProviderPopUp providerPopUp = new ProviderPopUp(_gMap))
            {
                if (providerPopUp.ShowDialog(this) == DialogResult.OK)
                {
                    setMapProvider();
                    _gMap.Refresh();
                }
            }
        }

        private void waypointsMenuItem_Click(object sender, EventArgs e)
        {
            using (WaypointsPopUp waypointsPopUp = new WaypointsPopUp(this, null))
            {
                waypointsPopUp.ShowDialog(this);
            }
        }

        private void tracksMenuItem_Click(object sender, EventArgs e)
        {
            using (TracksPopUp tracksPopUp = new TracksPopUp(this, null))
            {
                tracksPopUp.ShowDialog(this);
            }
        }

        private void usbMenuItem_Click(object sender, EventArgs e)
        {
            using (UsbPopUp usbPopUp = new UsbPopUp())
            {
                usbPopUp.ShowDialog(this);
            }
        }

        private void printerMenuItem_Click(object sender, EventArgs e)
        {
            using (PrinterPopUp printerPopUp = new PrinterPopUp())
            {
                printerPopUp.ShowDialog(this);
            }
        }

        private void routePlanMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenRouteServicePopUp routePlanPopUp = new OpenRouteServicePopUp(this))
            {
                routePlanPopUp.ShowDialog(this);
            }
        }
    }
}
