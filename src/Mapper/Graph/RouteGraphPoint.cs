namespace Mapper.Graph
{
    /// <summary>
    /// One point of an elevation profile: its position, the distance along the route to it (km)
    /// and its elevation (m).
    /// </summary>
    public class RouteGraphPoint
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
        public double Distance { get; set; }
        public double Elevation { get; set; }

        public RouteGraphPoint(double lat, double lng, double distance, double elevation)
        {
            Lat = lat;
            Lng = lng;
            Distance = distance;
            Elevation = elevation;
        }
    }
}
