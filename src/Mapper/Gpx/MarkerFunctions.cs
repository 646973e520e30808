using System;
using System.Data.SQLite;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using Mapper.Common;
using Mapper.Markers;
using Mapper.OverlayObjects;
using Mapper.Properties;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using GeoUK;

namespace Mapper.Gpx
{
    public class MarkerFunctions
    {
        Form1 mapper;
        GMapControl gmap;
        /// <summary>
        /// Shared overlay holding route points, track points, location and profile markers
        /// together, so every loop over it sees all of these marker kinds.
        /// </summary>
        public GMapOverlay markers;
        private string overlayName = "markers";
        Mapper.Common.Common common;

        private Pen blackPen = new Pen(Color.Black, 2);
        private Bitmap routepointBitmap = null;
        private Bitmap routepointLockedBitmap = null;
        private Bitmap routepointSelectedBitmap = null;
        private Bitmap routepointLockedSelectedBitmap = null;
        private Bitmap trackPointBitmap = null;
        private Bitmap trackpointSelectedBitmap = null;
        private Bitmap locationMarkerBitmap = null;

        private Bitmap profileMarkerBitmap = null;

        public MarkerFunctions(Form1 form1)
        {
            mapper = form1;
            gmap = mapper._gMap;
            markers = findMarkersOverlay();
            common = new Mapper.Common.Common(gmap);
        }
               
        /// <summary>
        /// Reuses the overlay with this id if the control already has one, so creating the helper
        /// more than once never stacks duplicate overlays.
        /// </summary>
        public GMapOverlay findMarkersOverlay()
        {
            foreach (GMapOverlay overlay in gmap.Overlays)
            {
                if (overlay.Id.Equals(overlayName)) return overlay;
            }
            GMapOverlay markersOverlay = new GMapOverlay(overlayName);
            gmap.Overlays.Add(markersOverlay);
            return markersOverlay;           
        }

        public void showMarkerLayer(bool show)
        {
            //show/hide marker overlay
            markers.IsVisibile = show;
        }
                
        public RoutepointMarker createRoutepoint(PointLatLng point, string parent, string desc, int orderInRoute, bool isVisible)
        {
            
            Color routeColour = Color.Red;
            MapperRoute route = mapper.routeFunctions.findRoute(parent);
            if (route!=null) { 
                routeColour = route.RouteBaseColour; //use same hue for chosen point
                // A colour whose Name is "0" is treated as unset, so the Preferences colour is
                // used instead.
                if (route.RouteBaseColour.Name.Equals("0")) routeColour = ColorTranslator.FromHtml(Settings.Default.RouteColour); //use Preferences colour if colour not set in gpx
            }            
            // get lighter colour for chosen point
            int alpha = routeColour.A + 50;
            // Alpha is clamped because FromArgb throws for values above 255; an opaque colour of
            // 255 stays 255, while 100 becomes 150.
            if (alpha > 255) alpha = 255;
            Color col = Color.FromArgb(alpha, routeColour.R, routeColour.G, routeColour.B);
            
            // The bitmaps are cached after the first call, so every later routepoint reuses the
            // first route's colours whatever colour is passed here.
            RoutepointMarker marker = new RoutepointMarker(gmap, point, desc, getRoutepointBitmap(routeColour), getRoutepointSelectedBitmap(col), getRoutepointLockedBitmap(routeColour), getRoutepointLockedSelectedBitmap(routeColour));
            marker.Parent = parent;
            marker.IsVisible = isVisible;
            marker.OrderInRoute = orderInRoute;
            marker.GridRef = mapper.gpxFunctions.getGridRef(point);
            marker.Elevation = mapper.elevations.getElevation(point);
            return marker;
        }

        public RoutepointMarker addRoutepoint(GMapRoute route, PointLatLng point, string desc, int orderInRoute, bool isVisible)
        {
            // add routepoint to current route                       
            RoutepointMarker marker = createRoutepoint(point, route.Name, desc, orderInRoute, isVisible);
            // The route must already hold the new point, so the last index is Count - 1; with 5
            // points, order 4 appends without renumbering.
            if (orderInRoute == route.Points.Count - 1) //check if new point is last point
            {
                markers.Markers.Add(marker);
            }
            else //insert routepoint in route between 2 points
            {
                // Every later point of the same route moves up by one to make room, so orders stay
                // contiguous; for example, inserting at 2 turns 2,3,4 into 3,4,5.
                foreach (RoutepointMarker rp in markers.Markers.OfType<RoutepointMarker>())
                {
                    if (rp.Parent==route.Name && rp.OrderInRoute >= orderInRoute)
                    {
                        rp.OrderInRoute += 1;
                    }
                }
                markers.Markers.Add(marker);
            }
            return marker;
        }

        /// <summary>
        /// <para>Delete routepoint marker and repair numbering of following ones</para>
        /// <para> - does not drop waypoints from route</para>
        /// </summary>
        ///<param name="route">The parent route</param>
        ///<param name="marker">The marker to remove</param>
        public void deleteRoutepoint(GMapRoute route, RoutepointMarker marker)
        {
            // The order is read before removal so that the following points of this route can each
            // be shifted down by one.
            int originalIndex = marker.OrderInRoute;
            markers.Markers.Remove(marker);
            foreach (RoutepointMarker markerItem in markers.Markers.OfType<RoutepointMarker>())
            {
                if (markerItem.Parent==route.Name && markerItem.OrderInRoute >= originalIndex)
                {
                    markerItem.OrderInRoute -= 1;
                }
            }
        }

        public RoutepointMarker findMouseOverRoutepoint()
        {
            foreach (RoutepointMarker routepoint in markers.Markers.OfType<RoutepointMarker>())
            {
                if (routepoint.IsMouseOver) //find mouseovered routepoint
                {
                    return routepoint;
                }
            }
            return null;
        }

        /// <summary>
        /// Track points use the lightened colour for both the normal and the selected bitmap,
        /// unlike routepoints.
        /// </summary>
        public TrackpointMarker createTrackpoint(PointLatLng point, string parent, string desc, int orderInTrack, bool isVisible, Color trackBaseColour)
        {            
            //get selected track colour as set in Preferences            
            Color trackColour = trackBaseColour;
            if (trackColour.Name.Equals("0")) trackColour = ColorTranslator.FromHtml(Settings.Default.TrackColour); //use Preferences colour if colour not set in gpx
            // get lighter colour for chosen point
            int alpha = trackColour.A + 50;
            if (alpha > 255) alpha = 255;
            Color col = Color.FromArgb(alpha, trackColour.R, trackColour.G, trackColour.B);
            TrackpointMarker marker = new TrackpointMarker(gmap, point, desc, getTrackpointBitmap(col), getTrackpointSelectedBitmap(col));
            marker.Parent = parent;
            marker.IsVisible = isVisible;
            marker.OrderInTrack = orderInTrack;
            marker.GridRef = mapper.gpxFunctions.getGridRef(point);
            marker.Elevation = mapper.elevations.getElevation(point);
            return marker;
        }

        public TrackpointMarker addTrackpoint(MapperTrack track, PointLatLng point, string desc, int orderInTrack, bool isVisible)
        {
            // add trackpoint to current route
            TrackpointMarker marker = createTrackpoint(point, track.Name, desc, orderInTrack,isVisible, track.TrackBaseColour);
            // Same append-or-insert rule as for routepoints: the track already includes the point,
            // so Count - 1 means last.
            if (orderInTrack == track.Points.Count - 1) //check if new point is last point
            {
                markers.Markers.Add(marker);
            }
            else //insert trackpoint in track between 2 points
            {
                // The marker type is checked before casting because this overlay also holds
                // routepoint, location and profile markers.
                foreach (GMapMarker markerLoop in markers.Markers)
                {
                    Common.Common.MarkerTypes type = common.getMarkerType(markerLoop);
                    if (type==Common.Common.MarkerTypes.Trackpoint)
                    {
                        TrackpointMarker tp = (TrackpointMarker)markerLoop;
                        if (tp.Parent==track.Name && tp.OrderInTrack >= orderInTrack)
                        {
                            tp.OrderInTrack += 1;
                        }
                    }
                }
                markers.Markers.Add(marker);
            }
            return marker;
        }


        public void removeAllTrackpoints()
        {
            // Matches are collected first, because removing items from the collection while
            // enumerating it would invalidate the enumerator.
            List<GMapMarker> markersToDelete = new List<GMapMarker>();
            foreach(GMapMarker markerItem in markers.Markers)
            {
                Common.Common.MarkerTypes type = common.getMarkerType(markerItem);
                if (type == Common.Common.MarkerTypes.Trackpoint)
                {
                    markersToDelete.Add(markerItem);
                }
            }
            foreach (GMapMarker markerItem in markersToDelete)
            {
                markers.Markers.Remove(markerItem);
            }
        }

        public void deleteTrackpoint(GMapRoute track, TrackpointMarker marker)
        {
            // OrderInTrack is used as a direct index into Points and LocalPoints, so all three
            // must stay aligned; later trackpoints of this track move down by one.
            int index = marker.OrderInTrack;
            markers.Markers.Remove(marker);
            track.Points.RemoveAt(index);
            track.LocalPoints.RemoveAt(index);
            foreach (TrackpointMarker markerItem in markers.Markers.OfType<TrackpointMarker>())
            {
                if (markerItem.Parent == track.Name && markerItem.OrderInTrack >= index)
                {
                    markerItem.OrderInTrack -= 1;
                }
            }
        }

        public void deleteAllMarkers()
        {
            markers.Clear();
        }

        /// <summary>
        /// Built once and cached: a 36px ring in the route colour with a white centre, leaving a
        /// 6px coloured border.
        /// </summary>
        public Bitmap getRoutepointBitmap(Color routeColour)
        {
            //if routepoint bitmap already exist just return it
            if (routepointBitmap!=null) return routepointBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;
            
            routepointBitmap = new Bitmap((int)width, (int)width);
           
            using (Graphics g = Graphics.FromImage(routepointBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush routeColourBrush = new SolidBrush(routeColour))
            {
                g.FillEllipse(routeColourBrush, 0, 0, width, width);
                g.FillEllipse(whiteBrush, 6, 6, width - 12, width - 12);
            }
            
            return routepointBitmap;
        }
        
        public Bitmap getRoutepointLockedBitmap(Color routeColour)
        { 
            //if routepoint locked bitmap already exist just return it
            if (routepointLockedBitmap != null) return routepointLockedBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;
            routepointLockedBitmap = new Bitmap((int)width, (int)width);

            using (Graphics g = Graphics.FromImage(routepointLockedBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush routeColourBrush = new SolidBrush(routeColour))
            {
                g.FillEllipse(routeColourBrush, 0, 0, width, width);
                g.FillEllipse(whiteBrush, 6, 6, width - 12, width - 12);

                // Two diagonals from 12 to 24 draw a black cross over the ring to mark the point
                // as locked.
                g.DrawLine(blackPen, 12, 12, width - 12, width - 12);
                g.DrawLine(blackPen, width - 12, 12, 12, width - 12);
            }
            return routepointLockedBitmap;
        }

        private Bitmap getRoutepointSelectedBitmap(Color routeColour)
        {
            //if routepoint selected bitmap already exist just return it
            if (routepointSelectedBitmap != null) return routepointSelectedBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;
            routepointSelectedBitmap = new Bitmap((int)width,(int)width);

            using (Graphics g = Graphics.FromImage(routepointSelectedBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush routeColourBrush = new SolidBrush(routeColour))
            using (Brush blackBrush = new SolidBrush(Color.Black))
            {
                // Layers from the outside in are black 2px, white 2px, colour 4px, then a white
                // centre of 20px.
                g.FillEllipse(blackBrush, 0, 0, width, width);
                g.FillEllipse(whiteBrush, 2, 2, width - 4, width - 4);
                g.FillEllipse(routeColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(routeColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(whiteBrush, 8, 8, width - 16, width - 16);
            }
            return routepointSelectedBitmap;
        }

        private Bitmap getRoutepointLockedSelectedBitmap(Color routeColour)
        {
            //if routepoint locked selected bitmap already exist just return it
            if (routepointLockedSelectedBitmap != null) return routepointLockedSelectedBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;
            routepointLockedSelectedBitmap = new Bitmap((int)width, (int)width);
            using (Graphics g = Graphics.FromImage(routepointLockedSelectedBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush routeColourBrush = new SolidBrush(routeColour))
            using (Brush blackBrush = new SolidBrush(Color.Black))
            {
                g.FillEllipse(blackBrush, 0, 0, width, width);
                g.FillEllipse(whiteBrush, 2, 2, width - 4, width - 4);
                g.FillEllipse(routeColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(routeColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(whiteBrush, 8, 8, width - 16, width - 16);

                g.DrawLine(blackPen, 12, 12, width - 12, width - 12);
                g.DrawLine(blackPen, width - 12, 12, 12, width - 12);
            }
            return routepointLockedSelectedBitmap;
        }

        public Bitmap getTrackpointBitmap(Color trackColour)
        {
            //if trackpoint bitmap already exist just return it
            if (trackPointBitmap != null) return trackPointBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;
            
            trackPointBitmap = new Bitmap((int)width, (int)width);
          
            using (Graphics g = Graphics.FromImage(trackPointBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush trackColourBrush = new SolidBrush(trackColour))
            {
                g.FillEllipse(trackColourBrush, 0, 0, width, width);
                g.FillEllipse(whiteBrush, 6, 6, width - 12, width - 12);
            }
            
            return trackPointBitmap;
        }

        private Bitmap getTrackpointSelectedBitmap(Color trackColour)
        {
            //if trackpoint selected bitmap already exist just return it
            if (trackpointSelectedBitmap != null) return trackpointSelectedBitmap;

            //else create new bitmap when called for first time and return it
            float width = 36;           
            trackpointSelectedBitmap = new Bitmap((int)width, (int)width);
            using (Graphics g = Graphics.FromImage(trackpointSelectedBitmap))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            using (Brush trackColourBrush = new SolidBrush(trackColour))
            using (Brush blackBrush = new SolidBrush(Color.Black))
            { 
                g.FillEllipse(blackBrush,0,0,width,width);
                g.FillEllipse(whiteBrush, 2, 2, width - 4, width - 4);
                g.FillEllipse(trackColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(trackColourBrush, 4, 4, width - 8, width - 8);
                g.FillEllipse(whiteBrush, 8, 8, width - 16, width - 16); 
            }
            return trackpointSelectedBitmap;
        }
      
        private Bitmap getLocationMarkerBitmap()
        {
            //location marker bitmap should not change so it makes no sense to create new bitmap everytime it is called
            //it is sufficient to load it once and return it everytime afterwards
            if (locationMarkerBitmap != null) return locationMarkerBitmap;

            // The resource is copied into a new Bitmap so the cached instance belongs to this
            // class.
            locationMarkerBitmap = new Bitmap(Mapper.Properties.Resources.crosshair_active);
            return locationMarkerBitmap;
        }

        private Bitmap getProfileMarkerBitmap()
        {
            //profile marker bitmap should not change so it makes no sense to create new bitmap everytime it is called
            //it is sufficient to create it once and return it everytime afterwards
            if (profileMarkerBitmap != null) return profileMarkerBitmap;

            // A 30px image with a red dot 12px across at its centre and a black circle 28px
            // across, which leaves room for the 2px pen.
            Bitmap bitmap = new Bitmap(30, 30);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush red = new SolidBrush(ColorTranslator.FromHtml("#FFFF0000")))
            {
                Pen outlinePen = new Pen(Color.FromArgb(255, 0, 0, 0), 2);
                g.FillEllipse(red, 8, 8, 12, 12);                
                g.DrawEllipse(outlinePen, 0, 0, 28, 28);
            }
            profileMarkerBitmap = bitmap;
            return bitmap;
        }

        public void hideRouteMarkers(GMapRoute route, bool isVisible)
        {
            //loop through all markers and hide/show those which belong to this route
            foreach (RoutepointMarker markerItem in markers.Markers.OfType<RoutepointMarker>())
            {
                if (markerItem.Parent == route.Name)
                {
                    markerItem.IsVisible = isVisible;
                }
            }
        }

        public LocationMarker createLocationMarker(PointLatLng point, string text)
        {            
            LocationMarker marker = new LocationMarker(point, "location", null,text, getLocationMarkerBitmap());
            marker.Parent = "location";
            markers.Markers.Add(marker);
            return marker;
        }

        public LocationMarker deleteLocationMarker(LocationMarker marker)
        {
            if (marker == null) return null;
            markers.Markers.Remove(marker);
            return null;
        }

        /// <summary>
        /// Only routepoints that hold noData are queried again, and a value is kept only when a
        /// real elevation is returned.
        /// </summary>
        public void refreshMissingElevations()
        {
            //elevation values may have not been available when some markers were created
            //check if they are available now and update markers
            foreach(RoutepointMarker marker in markers.Markers.OfType<RoutepointMarker>())
            {
                //refreshes missing elevations
                if (marker.Elevation == mapper.elevations.noData)
                {
                    int elevation = mapper.elevations.getElevation(marker.Position);                    
                    if (elevation != mapper.elevations.noData && elevation != marker.Elevation)
                    {
                        marker.Elevation = elevation;
                    }
                }
            }
        }

        public ProfileMarker addProfileMarker(PointLatLng point)
        {
            ProfileMarker marker = createProfileMarker(point);
            markers.Markers.Add(marker);
            return marker;
        }

        public ProfileMarker createProfileMarker(PointLatLng point)
        {            
            ProfileMarker marker = new ProfileMarker(point, getProfileMarkerBitmap());
            
            return marker;
        }

        public ProfileMarker deleteProfileMarker(ProfileMarker marker)
        {
            if (marker == null) return null;
            markers.Markers.Remove(marker);
            return null;
        }

    }
}
