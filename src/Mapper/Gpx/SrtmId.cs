using GMap.NET;
using System;
using System.Linq;
using System.Globalization;

namespace Mapper.Gpx
{
	public class SrtmId
	{
		public bool failed;

		private readonly char[] alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

		public string id = "";
		public string viewFinderSquare = "";

		public SrtmId(double lat, double lng)
		{
			id = DeduceSrtmId(lat, lng);
			viewFinderSquare = DeduceViewfinderSquare(lat, lng);
			failed = false;
		}


		string DeduceSrtmId(double lat, double lng)
		{
			string id = "";
			// lat must be between 60N (top bound) and -54S (lower bound)
			if (lat > 0)    // North
			{
				id += "N";
				// A whole-number latitude belongs to the tile below it; e.g. 51.0 gives N50, while
				// 51.3 gives N51.
				if (lat % 1 == 0)  // isInteger
				{
					string tmp = ((int)lat - 1).ToString("D2", CultureInfo.InvariantCulture);
					id += tmp;
				}
				else
				{
					string tmp = ((int)(Math.Floor(lat))).ToString("D2", CultureInfo.InvariantCulture);
					id += tmp;
				}
			}
			else  // south
			{
				id += "S";
				// South tiles are named by the latitude of their lower edge; e.g. -33.2 gives S34.
				// Latitude 0 also goes here and gives S01.
				string tmp = ((int)(Math.Floor(-lat + 1))).ToString("D2", CultureInfo.InvariantCulture);
				id += tmp;
			}
			if (lng >= 0 && lng <= 180)     // East if on or east of the prime meridian, up to and including 180
			{
				id += "E";
				string tmp = ((int)(Math.Floor(lng))).ToString("D3", CultureInfo.InvariantCulture);
				id += tmp;
			}
			else if (lng <= 0 && lng >= -180)    // West
			{
				id += "W";
				// A whole-number west longitude names its own tile; e.g. -2.0 gives W002, while
				// -2.4 gives W003.
				if (lng % 1 == 0)  // isInteger
				{
					string tmp = ((int)(-lng)).ToString("D3", CultureInfo.InvariantCulture);
					id += tmp;
				}
				else
				{
					string tmp = ((int)(Math.Floor(-lng + 1))).ToString("D3", CultureInfo.InvariantCulture);
					id += tmp;
				}
			}
			else
			{
				// Longitude outside -180..180 gives an empty id; failed is still left false.
				id = "";
			}
			return id;
		}

		// Viewfinder Square
		public string DeduceViewfinderSquare(double lat, double lng)
		{
			// convert to a string
			string viewfinderId = "";
			if (lat >= 0)   // north
			{

				int offset = 0;
				if (Math.Floor(lat) == 0) // equator
				{
					offset = 0; //should be zero
				}
				else
				{
					// Each letter covers 4 degrees of latitude; e.g. 51.3 gives index 12, "M".
					offset = (int)Math.Floor(Math.Floor(lat) / 4);
				}
				string pos = alphabet[offset].ToString();

				// offset N(lat)S(lng), centred at 000, from 1-72 positive East from 180W to 174W
				double offsetEw = (Math.Floor(lng + 180) % 360);
				int offsetEw2 = 0;
				// Longitudes from -180 to -179, and exactly 180, give column 01.
				if (offsetEw == 0)
					offsetEw2 = 1;
				else
					offsetEw2 = (int)(Math.Floor(offsetEw / 6)) + 1;  // one based not zero based
				string viewfinderDegrees = (offsetEw2).ToString("D2", CultureInfo.InvariantCulture);
				viewfinderId = pos + viewfinderDegrees;
			}
			else if (lat < 0)
			{
				double y = Math.Floor(-lat) / 4;
				// South squares use the same 4-degree letters with an "S" prefix; e.g. -33.2 gives
				// "SI".
				string offsetNs = alphabet[(int)(Math.Floor(y))].ToString();
				int position = (int)(Math.Floor(Math.Floor((lng + 180) % 360) / 6) + 1);
				string tmp = (position).ToString("D2", CultureInfo.InvariantCulture);
				viewfinderId = "S" + offsetNs + tmp;
			}
			return viewfinderId;
		}
	}
}
