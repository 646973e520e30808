/*
 * Drives the Waypoints screen's country button against the geocode server that GEOCODE_SERVER
 * names, then reads the GPX file back. Three waypoints are saved first, with only Chamonix already
 * carrying text, and only Paris is selected before the click. The assertion expects all three to
 * end with text, Chamonix to keep Alps, and the order to change from Aberdeen, Paris, Chamonix to
 * Chamonix, Paris, Aberdeen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mapper.Markers;
using Mapper.Properties;
using Xunit;

namespace Mapper.Tests
{
    /// <summary>
    /// Add Country of the Waypoints screen, against the geocode stand-in (stubs/geocode) that
    /// GEOCODE_SERVER names; .ci/run starts it.
    /// </summary>
    public class CountryTests
    {
        [Fact]
        public void AddCountryFillsRegionOrCountryAndSortsTheFile()
        {
            string server = Environment.GetEnvironmentVariable("GEOCODE_SERVER");
            // The test fails here, rather than being skipped, when the variable is unset or empty.
            Assert.False(string.IsNullOrEmpty(server), "GEOCODE_SERVER must name the running geocode stand-in (stubs/geocode), e.g. http://127.0.0.1:8765");
            using (var home = new TestHome())
            {
                Settings.Default.GeocodeServer = server;
                string file = home.Gpx(home.WaypointsDir, "Trip",
                    "<wpt lat=\"57.14900\" lon=\"-2.09400\"><name>Aberdeen</name></wpt>\n" +
                    "<wpt lat=\"48.85660\" lon=\"2.35220\"><name>Paris</name></wpt>\n" +
                    "<wpt lat=\"45.92370\" lon=\"6.86940\"><name>Chamonix</name><extensions><mmtextrainfo>Alps</mmtextrainfo></extensions></wpt>");
                WaypointsPopUp popup = new WaypointsPopUp(home.Start(), null);
                popup.Show();
                ListBox list = (ListBox)popup.Controls.Find("waypointsListBox", true).Single();
                list.SelectedItem = list.Items.Cast<WaypointMarker>().Single(m => m.Name == "Paris");
                ((Button)popup.Controls.Find("countryButton", true).Single()).PerformClick();

                XNamespace gpx = "http://www.topografix.com/GPX/1/1";
                // A waypoint without mmtextrainfo casts to a null string and reads as "Paris:", so
                // it would not match the expected sequence.
                var wpts = XDocument.Load(file).Root.Elements(gpx + "wpt")
                    .Select(w => w.Element(gpx + "name").Value + ":" + (string)w.Descendants(gpx + "mmtextrainfo").FirstOrDefault());
                Assert.Equal(new[] { "Chamonix:Alps", "Paris:France", "Aberdeen:Scotland" }, wpts);
            }
        }
    }
}
