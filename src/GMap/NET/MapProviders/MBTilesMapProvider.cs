/*
 * Serves map tiles from one local MBTiles database at a time through a singleton provider that
 * uses the Mercator projection. setMap must run first: it builds the helper and copies its zoom
 * range, row inversion and bounds into the provider. Until then GetTileImage returns null,
 * withinMap returns false and Center returns 0,0. Tiles are read from the helper as raw bytes and
 * decoded through the Windows Forms image proxy.
 */
using System;
using GMap.NET;
using GMap.NET.Projections;
using GMap.NET.WindowsForms;
using MBTilesSupport.Helpers;

namespace GMap.NET.MapProviders {
    public class MBTilesMapProvider : GMapProvider {
        public static readonly MBTilesMapProvider Instance;

        GMapProvider[] overlays;

        readonly Guid id = new Guid("DBBE6AB2-895B-47F3-BFC3-781203948C7D");
        readonly string name = "MBTilesMap";

        private MBTilesHelper _mbtiles = null;

        MBTilesMapProvider() {}

        static MBTilesMapProvider() {
            Instance = new MBTilesMapProvider();
        }

        /* **************************************************************
        * 20200803
        * MBTilesMapProvider can only display one map at a time.
        * Hence MBTilesMapProvider.setMap() is to pass in the db path.
        * ************************************************************** */
        public void setMap(String dbpath) {
            // A null or empty path returns without any change, so a database loaded earlier stays
            // active.
            if (dbpath == null || dbpath.Length == 0) return;

            // initialize MBTilesHelper.
            _mbtiles = new MBTilesHelper(dbpath);
            // assign Min and Max zoom.
            MaxZoom = _mbtiles.MaxZoom;
            MinZoom = _mbtiles.MinZoom;
            //  invert Y from 0.
            InvertedAxisY = true;
            // assign Area
            if (_mbtiles.Bounds != null) {
                // When the database reports no bounds, Area keeps whatever value it already had.
                Area = RectLatLng.FromLTRB(_mbtiles.Bounds.West, _mbtiles.Bounds.North, _mbtiles.Bounds.East, _mbtiles.Bounds.South);
            }
        } // setMap()

        public bool withinMap(PointLatLng point) {
            // Rebuilds the same rectangle that setMap assigned to Area, so a point counts as
            // inside only when it lies within the database bounds.
            if (_mbtiles == null || _mbtiles.Bounds == null) return false;
            else return RectLatLng.FromLTRB(_mbtiles.Bounds.West, _mbtiles.Bounds.North, _mbtiles.Bounds.East, _mbtiles.Bounds.South).Contains(point);
        }

        public PointLatLng Center() {
            if (_mbtiles != null && _mbtiles.Center != null) {
                // return PointLatLng(!! lat-lon order !!) 
                return new PointLatLng(_mbtiles.Center.Y, _mbtiles.Center.X);
            }
            else if (_mbtiles != null && _mbtiles.Bounds != null) {
                // Falls back to the midpoint of the bounds. For example, North 50, South 40, West
                // 10, East 20 gives latitude 45, longitude 15.
                return new PointLatLng((_mbtiles.Bounds.North + _mbtiles.Bounds.South) / 2, (_mbtiles.Bounds.West + _mbtiles.Bounds.East) / 2);
            }
            else return new PointLatLng(0.0, 0.0);
        }

        public bool IsVector() {
            // The format text is compared without regard to case, so both PBF and pbf count as
            // vector tiles.
            if (_mbtiles != null && _mbtiles.Format != null && _mbtiles.Format.ToLower().Equals("pbf")) {
                return true;
            }
            return false;
        }

        public override Guid Id {
            get {
                return id;
            }
        }

        public override string Name {
            get {
                return name;
            }
        }

        public override GMapProvider[] Overlays {
            get {
                // Return the array with just ourselves
                if (overlays == null) {
                    overlays = new GMapProvider[] { this };
                }
                return overlays;
            }
        }

        public override PureProjection Projection {
            get {
                return MercatorProjection.Instance;
            }
        }

        public override PureImage GetTileImage(GPoint pos, int zoom) {
            // With no database loaded yet, or zooms outside its range, null comes without querying it.
            if (_mbtiles == null || zoom > MaxZoom || zoom < MinZoom) {
                return null;
            }
            else {
                return getImage(pos, zoom);
            }
        }

        private PureImage getImage(GPoint pos, int zoom) {
            PureImage img = null;
            byte[] bytes = _mbtiles.GetTileStream(pos.X, pos.Y, zoom);
            // A null or empty byte array means there is no tile at this address, so null is
            // returned without decoding.
            if (bytes != null && bytes.Length > 0) {
                img = GMapImageProxy.Instance.FromArray(bytes);
            }
            return img;
        }

        public MBTilesHelper getHelper() {
            return _mbtiles;
        } // getHelper();
    }
}
