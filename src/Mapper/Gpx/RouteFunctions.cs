using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.MapProviders;
using Mapper.Graph;
using Mapper.Markers;
using Mapper.OverlayObjects;
using Mapper.Common;

using static Mapper.Gpx.XmlSerializeGpx;
using Mapper.Properties;
using static Mapper.Common.Common;

namespace Mapper.Gpx
{
	public class RouteFunctions
	{
		Form1 mapper;
		Mapper.Common.Common common;
		GMapControl gmap;

		public GMapOverlay routes;
		string overlayName = "routes";

		// this colour/width should never show up in the gui but use if all else fails
		Color baseColour = ColorTranslator.FromHtml("#00000000"); // rgba
		int baseWidth = 0;

		// this colour/width is used for all new routes created unless a width/colour is specified
		Color defaultRouteColour;
		int defaultRouteWidth;

		// constructor
		public RouteFunctions(Form1 form1)
		{
			mapper = form1;
			this.gmap = mapper._gMap;
			common = new Mapper.Common.Common(this.gmap);
			routes = findRoutesOverlay();

			this.defaultRouteColour = ColorTranslator.FromHtml(Settings.Default.RouteColour);
			this.defaultRouteWidth = Settings.Default.RouteWidth;
		}

		public void splitRoutes(XmlSerializeGpx.Gpx routes, string routePath)
		{
			// split each route into a file of its own and write it out
			foreach (Rte route in routes.rtes)
			{
				// remove invalid filename chars
				route.name = Path.GetInvalidFileNameChars().Aggregate(route.name, (current, c) => current.Replace(c.ToString(), string.Empty));
				// Path is built from the cleaned route name, so two routes whose names differ only
				// by invalid characters write to the same file and the later one wins.
				string newPath = Settings.Default.RoutesDir + @"\" + route.name + ".gpx";
				// don't overwrite the original
				if (newPath.Equals(routePath))
				{
					route.name += "_split";
					newPath = Settings.Default.RoutesDir + @"\" + route.name + ".gpx";

				}
				route.filePath = newPath;
				mapper.gpxFunctions.writeGpxFile(route.filePath);
			}
			// rename original
			string newName = routePath.Replace(".gpx", ".old");
			File.Move(routePath, newName);
		}

		public GMapOverlay findRoutesOverlay()
		{
			foreach (GMapOverlay overlay in gmap.Overlays)
			{
				if (overlay.Id.Equals(overlayName))
					return overlay;
			}
			// The overlay is looked up by Id first so that several RouteFunctions instances share
			// one "routes" overlay rather than stacking duplicates on the map.
			GMapOverlay routesOverlay = new GMapOverlay(overlayName);
			routesOverlay.IsHitTestVisible = true;
			gmap.Overlays.Add(routesOverlay);
			return routesOverlay;
		}

		// displays all routes found in the specified dir
		public bool drawAllRoutes(string routesDir, bool includeHidden)
		{
			bool displayingProgress = false;
			SearchOption SearchSubdirs;
			if (!Settings.Default.ReadRoutesSubdirs)
			{
				SearchSubdirs = SearchOption.TopDirectoryOnly;
			}
			else
			{
				SearchSubdirs = SearchOption.AllDirectories;
			}
			if (mapper.textProgressBar != null && mapper.textProgressBar.Visible)
			{
				// enumerate files to get a count for progress bar
				string[] files = Directory.GetFiles(routesDir, "*.gpx", SearchSubdirs);
				mapper.textProgressBar.Minimum = 0;
				mapper.textProgressBar.Maximum = files.Length;
				displayingProgress = true;
			}
			int count = 0;
			foreach (string routePath in Directory.EnumerateFiles(routesDir, "*.gpx", SearchSubdirs))
			{
				// skip routes that are hidden in readonly folder(s)
				bool readOnly = false;
				// Any folder or file name below the routes folder that starts with "_" makes the
				// file read-only, and such files are skipped entirely rather than drawn.
				string[] parts = routePath.Substring(routesDir.Length).Split(Path.DirectorySeparatorChar);
				foreach (string part in parts)
				{
					if (part.StartsWith("_")) readOnly = true;
				}
				if (!readOnly)
				{
					if (displayingProgress)
					{
						// The bar's maximum was counted with the same pattern and search option,
						// but files can appear between the count and the enumeration, so the value
						// is clamped to avoid an out-of-range exception.
						if (count <= mapper.textProgressBar.Maximum)
							mapper.textProgressBar.Value = count;
						mapper.textProgressBar.CustomText = "Reading Route '" + Path.GetFileName(routePath) + "'";
						count++;
					}

					// When the progress bar is not visible, files are read without counting and
					// count stays zero.
					drawRoute(routePath, includeHidden);
				}
			}
			if (displayingProgress)
			{
				if (count <= mapper.textProgressBar.Maximum)
					mapper.textProgressBar.Value = count;
				mapper.textProgressBar.CustomText = "All Routes Read";
			}
			return true;
		}

		public List<MapperRoute> drawRoute(string routeFile, bool includeHidden)
		{
			if (!File.Exists(routeFile))
			{
				return null;
			}

			// get the gpx data
			XmlSerializeGpx.Gpx gpx = mapper.gpxFunctions.ReadGpxFile(routeFile);
			// Returns null (not an empty list) for a missing file, an unreadable file, or a file
			// with no routes and no tracks; callers must handle both null and empty.
			if (gpx == null || (gpx.rtes.Count == 0 && gpx.trks.Count == 0))
			{
				return null;
			}

			// if track based routefile convert to a route file
			if (gpx.rtes.Count == 0)
				gpx = mapper.gpxFunctions.convertTracksToRoutes(gpx);

			List<MapperRoute> mapperRoutes = new List<MapperRoute>();
			// for each route
			foreach (Rte route in gpx.rtes)
			{
				// The file path is set before the hidden check so that every route carries the
				// file it came from.
				route.filePath = routeFile;

				// exclude hidden routes if wanted
				if (!includeHidden && !route.isVisible)
				{
					continue;
				}

				MapperRoute mapperRoute = createAndDisplayRoute(route);
				mapperRoutes.Add(mapperRoute);
			}

			// display waypoints
			foreach (Wpt waypoint in gpx.wpts)
			{
				mapper.waypointFunctions.createAndDisplayWaypoint(waypoint, routeFile, waypoint.showLabel, waypoint.isReadOnly);
			}
			return mapperRoutes;
		}

		// creates a route object to be drawn on the map
		public MapperRoute createAndDisplayRoute(Rte gpxRoute)
		{
			// lists to hold the route data
			List<PointLatLng> mapPoints = new List<PointLatLng>();   // map coords
			List<string> utcTimes = new List<string>();
			List<double> elevations = new List<double>();

			// load route data into lists
			foreach (Rtept point in gpxRoute.rtepts)
			{
				mapPoints.Add(new PointLatLng(point.lat, point.lon));
				utcTimes.Add(point.dateTimeString);
				elevations.Add(point.ele);
			}

			// check if route is already loaded
			foreach (MapperRoute mapperRoute in routes.Routes)
			{
				// An already loaded route with the same file and name is returned as is; the
				// points read from the file are discarded and no new markers are added.
				if (mapperRoute.FilePath.Equals(gpxRoute.filePath) && mapperRoute.Name.Equals(gpxRoute.name))
				{
					return mapperRoute;
				}
			}
			// create the overlay route
			MapperRoute route = new MapperRoute(this.mapper,
												mapPoints,
												utcTimes,
												elevations,
												gpxRoute.pausedMillis,
												gpxRoute.timeZone,
												gpxRoute.name,
												gpxRoute.filePath
												);
			route.IsHitTestVisible = true;
			route.setLocked(gpxRoute.isLocked);
			route.IsReadonly = gpxRoute.isReadOnly;
			route.IsVisible = gpxRoute.isVisible;

			// set the route colour
			route.Stroke = new Pen(baseColour, baseWidth); // colour set to none
			route.RouteBaseColour = baseColour;
			route.RouteBaseWidth = baseWidth;
			// A colour whose Name is "0" marks "no colour stored"; the route then keeps the fully
			// transparent base colour and width 0, so it is invisible until a colour or width is
			// given.
			if (!gpxRoute.routeColor.Name.Equals("0"))
			{
				route.Stroke = new Pen(gpxRoute.routeColor, route.Stroke.Width);
				route.RouteBaseColour = route.Stroke.Color;
				route.RouteBaseWidth = route.Stroke.Width;
			}
			// Width is applied after colour so that a stored width overrides the width taken from
			// the colour branch while keeping the chosen colour.
			if (gpxRoute.routeWidth != 0)
			{
				route.Stroke = new Pen(route.Stroke.Color, gpxRoute.routeWidth);
				route.RouteBaseColour = route.Stroke.Color;
				route.RouteBaseWidth = route.Stroke.Width;
			}

			// Adding to the cache first removes any loaded route with the same name
			// (case-insensitive), including its routepoint markers.
			addRouteToCache(route);

			// create the markers for the routepoints
			GMapOverlay markers = this.mapper.markerFunctions.findMarkersOverlay();
			int i = 0;
			foreach (PointLatLng point in mapPoints)
			{
				// Markers are tied to the route only by name and index, so the index must match
				// the point's position in route.Points.
				markers.Markers.Add(mapper.markerFunctions.createRoutepoint(point, route.Name, "", i, gpxRoute.isVisible));
				i++;
			}

			return route;
		}

		// displays the route object on the map. This assumes the route pen has been created
		public bool createAndDisplayRoute(MapperRoute route)
		{
			addRouteToCache(route);

			// create the markers for the routepoints
			GMapOverlay markers = this.mapper.markerFunctions.findMarkersOverlay();
			int i = 0;
			foreach (PointLatLng point in route.Points)
			{
				markers.Markers.Add(mapper.markerFunctions.createRoutepoint(point, route.Name, "", i, route.IsVisible));
				i++;
			}
			return true;
		}

		// new route drawn, add it to the routes cache
		// should not see a route with the same name $$
		public void addRouteToCache(MapperRoute route)
		{
			// Lookup is by name only, so routes from different files that share a name replace
			// each other here.
			MapperRoute testRoute = findRoute(route.Name);
			if (testRoute != null)
			{
				removeRouteFromCache(testRoute);
			}

			routes.Routes.Add(route);
		}

		// creates a route, adds to the routes overlay, draws and writes out to file
		public MapperRoute createRoute(string routeName, string filePath, List<PointLatLng> points)
		{
			return createRoute(routeName, filePath, points, defaultRoutePen());
		}

		public MapperRoute createRoute(string routeName, string filePath, List<PointLatLng> points, Pen pen)
		{
			List<string> utcTimes = new List<string>();
			List<double> elevations = new List<double>();

			// create the route
			MapperRoute route = new MapperRoute(this.mapper,
												points,
												utcTimes,
												elevations,
												0,
												"",
												routeName,
												filePath
												);
			route.IsHitTestVisible = true;
			route.Stroke = pen;

			// Unlike the other creation paths, this adds straight to the overlay without removing
			// an existing route of the same name.
			routes.Routes.Add(route);

			// write the route to the correct gpx file as a route (not track)
			XmlSerializeGpx.Gpx gpx = new XmlSerializeGpx.Gpx();
			gpx.name = routeName;
			gpx.filePath = filePath;
			gpx.rtes = new List<Rte>();
			Rte rte = new Rte();   // create a route
			gpx.rtes.Add(rte);
			rte.name = routeName;
			rte.filePath = filePath;
			rte.routeColor = pen.Color;
			// Pen width is truncated to an int, so a width of 2.7 is stored as 2.
			rte.routeWidth = (int)pen.Width;
			rte.rtepts = new List<Rtept>();

			foreach (PointLatLng point in points)
			{
				Rtept rtept = new Rtept();
				// Coordinates are rounded to 6 decimal places (about 0.1 m) for the file only; the
				// in-memory route keeps full precision.
				rtept.lat = Math.Round(point.Lat, 6);
				rtept.lon = Math.Round(point.Lng, 6);
				rte.rtepts.Add(rtept);
			}

			mapper.gpxFunctions.writeGpxToFile(gpx);

			// create the markers for the routepoints
			GMapOverlay markers = this.mapper.markerFunctions.findMarkersOverlay();
			int i = 0;
			foreach (PointLatLng point in points)
			{
				markers.Markers.Add(mapper.markerFunctions.createRoutepoint(point, route.Name, "", i, true));
				i++;
			}

			return route;
		}

		// get the pen to use for a new route
		Pen defaultRoutePen()
		{
			return new Pen(defaultRouteColour, defaultRouteWidth);
		}

		// returns the route with the given name
		public MapperRoute findRoute(string routeName)
		{
			for (int i = 0; i <= routes.Routes.Count - 1; i++)
			{
				MapperRoute currentRoute = (MapperRoute)routes.Routes[i];
				// Names compare case-insensitively; the first match in overlay order is returned.
				if (currentRoute.Name.ToLower().Equals(routeName.ToLower()))
				{
					return currentRoute;
				}
			}
			return null;
		}

		// returns the route with the given file path
		public MapperRoute findRoute(string filePath, bool useFilePath)
		{
			// The bool argument is never read; it only selects this overload.
			for (int i = 0; i <= routes.Routes.Count - 1; i++)
			{
				MapperRoute currentRoute = (MapperRoute)routes.Routes[i];
				if (currentRoute.FilePath.ToLower().Equals(filePath.ToLower()))
				{
					return currentRoute;
				}
			}
			return null;
		}

		// moves an existing routepoint to a new position
		public void moveRouteMarker(GMapRoute route, RoutepointMarker marker, PointLatLng newPosition)
		{
			if (route != null)
			{
				int orderInRoute = marker.OrderInRoute;
				// Point is replaced in place at the same index, so the marker's OrderInRoute stays
				// valid.
				route.Points.RemoveAt(orderInRoute);
				route.Points.Insert(orderInRoute, newPosition);
				marker.Elevation = mapper.elevations.getElevation(newPosition);
				marker.GridRef = mapper.gpxFunctions.getGridRef(newPosition);
				this.gmap.UpdateRouteLocalPosition(route);
			}
		}

		public MapperRoute deleteRoute(MapperRoute selectedRoute)
		{
			if (selectedRoute != null)
			{
				// delete the .gpx
				string filePath = selectedRoute.FilePath;

				// and remove the route and markers from the overlays
				removeRouteFromCache(selectedRoute);

				// The route is removed from the map before the file is deleted, so a failed delete
				// leaves the file on disk but the route gone from view.
				if (File.Exists(filePath))
					File.Delete(filePath);
			}
			return null;
		}

		// copies the given route to another file
		public MapperRoute copyRoute(MapperRoute route)
		{
			if (route != null)
			{
				// make a new route name from the old one
				string routeName = route.Name + "_copy";
				// Copying the same route twice gives the same name and path, so the second copy
				// overwrites the first file.
				string newFilePath = Path.GetDirectoryName(route.FilePath) + "\\" + routeName + ".gpx";
				// hide the source file
				route.IsVisible = false;
				mapper.markerFunctions.hideRouteMarkers(route, false);

				// The source is written out hidden before the copy is created so that its hidden
				// state is saved to its file.
				mapper.gpxFunctions.writeGpxFile(route.FilePath);
				// create the copy
				return createRoute(routeName, newFilePath, route.Points);
			}
			else
				return null;
		}

		public bool routeExist(string routeName)
		{
			GMapRoute route = findRoute(routeName);
			if (route != null)
			{
				return true;
			}
			return false;
		}

		public void clearAllRoutes()
		{
			GMapOverlay markersOverlay = mapper.markerFunctions.findMarkersOverlay();
			// Clears every marker on the markers overlay, not just routepoints, so waypoints are
			// removed too.
			markersOverlay.Clear();
			routes.Clear();
		}

		// removes the given route from the markers and routes lists
		public MapperRoute removeRouteFromCache(GMapRoute route)
		{
			if (route != null)
			{
				string routeName = route.Name;
				// remove the routepoints of the route
				GMapOverlay markersOverlay = mapper.markerFunctions.findMarkersOverlay();
				// Walks backwards so removing a marker does not shift the ones still to be
				// checked.
				for (int i = markersOverlay.Markers.Count - 1; i >= 0; i--)
				{
					MarkerTypes markerType = common.getMarkerType(markersOverlay.Markers[i]);
					if (markerType == MarkerTypes.Routepoint)
					{
						RoutepointMarker routepointMarker = (RoutepointMarker)markersOverlay.Markers[i];
						// Routepoints are matched to their route by name only.
						if (routepointMarker.Parent == routeName)
						{
							markersOverlay.Markers.Remove(routepointMarker);
						}
					}
				}
				// remove the route
				routes.Routes.Remove(route);
			}
			return null;
		}

		// updates other list with new route name
		public void renameRoutePoints(string oldName, string newName)
		{
			GMapOverlay markersOverlay = mapper.markerFunctions.findMarkersOverlay();
			for (int i = markersOverlay.Markers.Count - 1; i >= 0; i--)
			{
				// The overlay holds other marker kinds too; those are passed over.
				RoutepointMarker routepointMarker = markersOverlay.Markers[i] as RoutepointMarker;
				if (routepointMarker != null && routepointMarker.Parent == oldName)
				{
					routepointMarker.Parent = newName;
				}
			}
		}

		// find a routepoint in route
		public RoutepointMarker findRoutePoint(GMapRoute route, int orderInRoute)
		{
			// Find the routepoint
			GMapOverlay markersOverlay = mapper.markerFunctions.findMarkersOverlay();
			for (int i = markersOverlay.Markers.Count - 1; i >= 0; i--)
			{
				RoutepointMarker routepointMarker = markersOverlay.Markers[i] as RoutepointMarker;
				if (routepointMarker != null && routepointMarker.Parent == route.Name && routepointMarker.OrderInRoute == orderInRoute)
				{
					return routepointMarker;
				}
			}
			return null;
		}

		// inserts a route point at the given position in the route
		public RoutepointMarker insertRoutePoint(MapperRoute route, PointLatLng point, int orderInRoute)
		{
			// The point is inserted before the marker is added so that the marker index matches
			// the route's point list.
			route.Points.Insert(orderInRoute, point);
			RoutepointMarker marker = mapper.markerFunctions.addRoutepoint(route, point, "", orderInRoute, true);
			mapper.gpxFunctions.writeGpxFile(route.FilePath);
			return marker;
		}

		// deletes a existing routepoint
		public void deleteRoutePoint(MapperRoute route, RoutepointMarker marker)
		{
			// Must run before the marker is deleted, since OrderInRoute is read from the marker.
			route.Points.RemoveAt(marker.OrderInRoute);
			mapper.markerFunctions.deleteRoutepoint(route, marker);
			mapper.gpxFunctions.writeGpxFile(route.FilePath);
		}

		// locks the given route with the given value
		public void lockRoute(MapperRoute selectedRoute, bool routeLock)
		{
			if (selectedRoute == null)
				return;
			// lock\unlock the route
			selectedRoute.setLocked(routeLock);
			// write back to file
			mapper.gpxFunctions.writeGpxFile(selectedRoute.FilePath);
		}

		public void lockRoute(string routeName, bool routeLock)
		{
			MapperRoute selectedRoute = findRoute(routeName);
			if (selectedRoute != null)
				lockRoute(selectedRoute, routeLock);
		}
		public void lockAllRoutes(bool routeLock)
		{
			foreach (MapperRoute route in this.routes.Routes)
			{
				// skip if already unlocked (ie not bothered to preserve locked state if unlocking all)
				if (route.IsLocked != routeLock)
				{
					lockRoute(route, routeLock);
				}
			}
		}

		// hides the routepoints of a route/all routes
		// assumes routepoints should always be displayed with their route
		public void hideRoute(MapperRoute selectedRoute, bool isVisible)
		{
			if (selectedRoute == null)
				return;
			// hide\show the route
			selectedRoute.IsVisible = isVisible;
			// write back to file
			mapper.gpxFunctions.writeGpxFile(selectedRoute.FilePath);
			mapper.markerFunctions.hideRouteMarkers(selectedRoute, isVisible);
		}

		public void hideRoute(string routeName, bool routeVisible)
		{
			MapperRoute selectedRoute = findRoute(routeName);
			if (selectedRoute != null)
				hideRoute(selectedRoute, routeVisible);
		}
		public void hideAllRoutes(bool routeVisible)
		{
			foreach (MapperRoute route in this.routes.Routes)
			{
				// skip if already shown/hidden (ie not bothered to preserve hidden state if showing all)
				if (route.IsVisible != routeVisible)
				{
					hideRoute(route, routeVisible);
				}
			}
		}

		// if selected route changes colour, change
		public void changePen(MapperRoute route, Color color, int width)
		{
			route.Stroke = new Pen(color, width);
			route.RouteBaseColour = color;
			route.RouteBaseWidth = width;
			mapper.gpxFunctions.writeGpxFile(route.FilePath); //save the existing route to file to keep it updated
		}

		// reverses the direction of the given route
		public void reverseRoute(MapperRoute selectedRoute)
		{
			if (selectedRoute == null)
				return;
			List<PointLatLng> pointsTmp = new List<PointLatLng>();
			foreach (PointLatLng point in selectedRoute.Points)
			{
				// Inserting each point at the front builds the list in reverse order; e.g. A,B,C
				// becomes C,B,A.
				pointsTmp.Insert(0, point);
			}
			selectedRoute.Points.Clear();
			foreach (PointLatLng point in pointsTmp)
			{
				selectedRoute.Points.Add(point);
			}
			mapper.gpxFunctions.writeGpxFile(selectedRoute.FilePath);
		}

		// reduces the points on a route based on bearing between 3 points and distance
		// simplifyBearing defines max bearing change for short section of the route
		// simplifyDistance2 defines min distance between consecutive points
		public MapperRoute simplifyRoute(MapperRoute route, double simplifyBearing = 20)
		{
			// GetDistance returns kilometres, so 0.03 is 30 metres.
			double simplifyDistance2 = 0.03; // 30 metres roughly

			// iterate through route reciting a sliding window of 3 points
			// calc the bearing of the first two, then the middle and last points
			// if the difference is less than the required degree deviation it is straight, so remove the middle (or point 1)
			// if the two points are within x distance remove the middle
			int p = 0;
			while (p + 2 < route.Points.Count)
			{
				PointLatLng point1 = route.Points[p];
				PointLatLng point2 = route.Points[p + 1];
				PointLatLng point3 = route.Points[p + 2];

				double bearing;  // radians

				bearing = common.CalcBearing(point1.Lat, point1.Lng, point2.Lat, point2.Lng);
				// Bearings are normalised to 0..2π and then to whole degrees 0..359 so that the
				// two can be compared.
				if (bearing < 0) // make sure between 0 and 360
				{
					bearing += 2 * Math.PI;
				}
				int degree1 = (int)Math.Round(common.RadianToDegree(bearing));
				if (!(degree1 < 360))
				{
					degree1 -= 360;
				}

				bearing = common.CalcBearing(point2.Lat, point2.Lng, point3.Lat, point3.Lng);
				if (bearing < 0)
				{
					bearing += 2 * Math.PI;
				}
				int degree2 = (int)Math.Round(common.RadianToDegree(bearing));
				if (!(degree2 < 360))
				{
					degree2 -= 360;
				}

				// calc distance between 1 and 2
				PointLatLng p1 = new PointLatLng(route.Points[p].Lat, route.Points[p].Lng);
				PointLatLng p2 = new PointLatLng(route.Points[p + 1].Lat, route.Points[p + 1].Lng);
				double distance2 = GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);

				// first check for a straight road (when less than the bearing
				if (Math.Min(Math.Abs(degree1 - degree2), 360 - Math.Abs(degree1 - degree2)) <= simplifyBearing)
				{
					// Remove deletes the first point equal to point2, which is not the middle one
					// if an earlier point has the same coordinates.
					route.Points.Remove(point2);   // remove the middle point
					// Stepping back one re-checks the previous window, since the point after it
					// has changed.
					if (p > 0)
						p--;  // go back a bit since we have moved points
				}
				else if (distance2 < simplifyDistance2)
				{
					// remove the middle point
					route.Points.Remove(point2);
					// go back a bit since we have moved points
					if (p > 0)
						p--;
				}
				else
				{
					p++;
				}
			}
			return route;
		}

		public double distanceFromStart(RoutepointMarker selectedRoutepoint)
		{
			double distance = 0;
			if (selectedRoutepoint == null)
				return distance;
			MapperRoute route = findRoute(selectedRoutepoint.Parent);
			if (route == null)
				return distance;

			// calculate the distance to the selected route point from the first point on the route
			for (int i = 1; i <= selectedRoutepoint.OrderInRoute; i++)
			{
				distance += GMapProviders.EmptyProvider.Projection.GetDistance(route.Points[i - 1], route.Points[i]);
			}
			return distance;
		}

		public double routeDistance(MapperRoute route)
		{
			double distance = 0;
			for (int i = 1; i < route.Points.Count; i++)
			{
				PointLatLng p1 = new PointLatLng(route.Points[i - 1].Lat, route.Points[i - 1].Lng);
				PointLatLng p2 = new PointLatLng(route.Points[i].Lat, route.Points[i].Lng);
				distance += GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
			}
			return distance;
		}

		// returns the replay elevation data
		public List<RouteGraphPoint> getGraphPoints(MapperRoute selectedRoute)
		{
			double distance = 0;
			List<RouteGraphPoint> graphPoints = new List<RouteGraphPoint>();
			for (int i = 0; i < selectedRoute.Points.Count; i++)
			{
				double ele = mapper.elevations.getElevation(selectedRoute.Points[i]);

				if (i != 0)
				{
					// first point always has a distance of zero as that acts as a point of reference for the rest of the positions
					// if elevation is missing use the previous one
					if (ele == mapper.elevations.noData)
						ele = graphPoints[i - 1].Elevation;
					PointLatLng p1 = new PointLatLng(selectedRoute.Points[i - 1].Lat, selectedRoute.Points[i - 1].Lng);
					PointLatLng p2 = new PointLatLng(selectedRoute.Points[i].Lat, selectedRoute.Points[i].Lng);
					distance += GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
				}
				// check elevation found
				if (ele == mapper.elevations.noData)
				{
					if (i == 0)
					{
						// Zero is used only when the first point has no data.
						ele = 0; // no first points so better to use zero
					}
					else
					{
						ele = graphPoints[graphPoints.Count - 1].Elevation; // last found
					}
				}
				RouteGraphPoint rp = new RouteGraphPoint(selectedRoute.Points[i].Lat, selectedRoute.Points[i].Lng, distance, ele);
				graphPoints.Add(rp);
			}

			// if the distance is very short add more points in between not to miss any hills
			if (distance < 50)
			{
				double halfwayCutOff = mapper.elevations.worldCellSize / 1000;  // based on SRTM resolution cutoff
				// Walks backwards so inserts do not shift points still to be visited.
				for (int i = graphPoints.Count - 1; i > 0; i--)
				{
					PointLatLng p1 = new PointLatLng(graphPoints[i - 1].Lat, graphPoints[i - 1].Lng);
					PointLatLng p2 = new PointLatLng(graphPoints[i].Lat, graphPoints[i].Lng);
					double distance1 = GMapProviders.EmptyProvider.Projection.GetDistance(p1, p2);
					if (distance1 > halfwayCutOff)
					{
						// add an extra in between
						PointLatLng p1a = new PointLatLng((graphPoints[i - 1].Lat + graphPoints[i].Lat) / 2, (graphPoints[i - 1].Lng + graphPoints[i].Lng) / 2);
						distance1 = GMapProviders.EmptyProvider.Projection.GetDistance(p1a, p2);
						// The midpoint's distance is the previous point's distance plus the length
						// from the midpoint to the next point, which is the same as half the
						// segment.
						distance = graphPoints[i - 1].Distance + distance1;
						double ele = mapper.elevations.getElevation(p1a);
						if (ele == mapper.elevations.noData)
							ele = graphPoints[i - 1].Elevation;
						RouteGraphPoint rpa = new RouteGraphPoint(p1a.Lat, p1a.Lng, distance, ele);
						graphPoints.Insert(i, rpa);
						// Jumping forward by 2 (then the loop's i-- leaves i+1) checks the new
						// segment from the midpoint to the next point again, so a long segment
						// keeps being halved until each part is no longer than the cut-off.
						i = i + 2;       // move ahead as we have added extra points
					}
				}
			}
			return graphPoints;
		}
		}
}
