/*
 * Plain data holders with empty constructors: a point with double X and Y, a tile address with
 * integer X and Y, and a box bounded by north, south, east and west.
 */
namespace LanneVio.MBTiles
{
	public class CoordinatePair
	{
		public double X { get; set; }
		public double Y { get; set; }

		public CoordinatePair()
		{
		}
	}

	public class TileAddress
	{
		public int X { get; set; }
		public int Y { get; set; }

		public TileAddress()
		{
		}
	}

	public class GeoExtent
	{
		public double North { get; set; }
		public double South { get; set; }
		public double East { get; set; }
		public double West { get; set; }

		public GeoExtent()
		{
		}
	}
}
