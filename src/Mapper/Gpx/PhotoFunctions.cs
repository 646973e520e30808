/*
 * Reads the GPS position from a photo's EXIF metadata and turns the photo into a map marker, then
 * manages those markers on a shared overlay with the id "photos". createPhotoMarker calls
 * ResizePhoto, which loads the file and hands it to ResizeBitmap to be rotated and scaled to fit
 * the box. It then stacks the result above an arrow image and wraps it in a PhotoMarker with a
 * tooltip. The marker only appears once showPhoto adds it to the overlay. Every other method finds
 * or removes markers in that same overlay.
 */
using System;
using System.Data.SQLite;
using GMap.NET;
using GMap.NET.WindowsForms;
using Mapper.Common;
using Mapper.Markers;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using System.Drawing;
using System.Linq;

namespace Mapper.Gpx
{
    public class PhotoFunctions
    {
        Form1 mapper;
        GMapControl gmap;
        public GMapOverlay photos;
        private string overlayName = "photos";
        Mapper.Common.Common common;

        public PhotoFunctions(Form1 form1)
        {
            mapper = form1;
            gmap = mapper._gMap;
            common = new Mapper.Common.Common(gmap);
            // Must run after gmap is assigned, because findMarkersOverlay searches gmap.Overlays.
            photos = findMarkersOverlay();
        }

        public bool hasPhotoMarker()
        {
            // Counts every marker in the overlay, so any marker at all makes this true.
            if (photos.Markers.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reuses an existing overlay with the same id before creating one, so repeated
        /// construction never adds a second "photos" overlay to the map.
        /// </summary>
        public GMapOverlay findMarkersOverlay()
        {
            foreach (GMapOverlay l in gmap.Overlays)
            {
                if (l.Id.Equals(overlayName)) return l;
            }
            GMapOverlay x = new GMapOverlay(overlayName);
            gmap.Overlays.Add(x);
            return x;

        }

        public void showPhoto(PhotoMarker photoMarker)
        {
            photos.Markers.Add(photoMarker);
        }

        public static Bitmap GetIcon(string name)
        {
            Bitmap bmp = Mapper.Properties.Resources.ResourceManager.GetObject(name, Mapper.Properties.Resources.Culture) as Bitmap;
            return bmp;
        }

        public PhotoMarker createPhotoMarker(string filePath)
        {
            // Takes the first GPS directory in the file's metadata; a photo without one yields
            // null and no marker.
            GpsDirectory gpsDirectory = ImageMetadataReader.ReadMetadata(filePath).OfType<GpsDirectory>().FirstOrDefault();
            if (gpsDirectory == null)
                return null;

            // A GPS directory without a usable location also gives null, in the else branch below.
            if (gpsDirectory.TryGetGeoLocation(out var gpsLocation))
            {
                // Coordinates are rounded to five decimals for display, e.g. 51.5007291 becomes
                // 51.50073; ToString follows the current culture's decimal separator.
                var info = Math.Round(gpsLocation.Latitude, 5).ToString() + " " +
                           Math.Round(gpsLocation.Longitude, 5).ToString();
                var gridRef = mapper.gpxFunctions.getGridRef(new PointLatLng(gpsLocation.Latitude, gpsLocation.Longitude));
                info = info + "\n\n" + gridRef + "\n\nRight click to close";

                PointLatLng point = new PointLatLng(gpsLocation.Latitude, gpsLocation.Longitude);

                // The photo is scaled to fit a 300x300 box, so one side is always exactly 300.
                Bitmap bitmap = ResizePhoto(filePath, 300, 300);

                var arrowImage = new Bitmap(Mapper.Properties.Resources.arrow);

                // The photo is drawn 11 px to the right and the arrow at x = 0 beneath it. For
                // example, a 300x225 photo and an arrow of height h give a 311 x (225 + h) image.
                int width = 11; //bottom arrow width mod for odd/even Width
                int mergedWidth = bitmap.Width;
                int mergedHeight = bitmap.Height + arrowImage.Height;

                Bitmap mergedImage = new Bitmap(mergedWidth+width, mergedHeight);

                using (Graphics g = Graphics.FromImage(mergedImage))
                {
                    g.DrawImage(bitmap, new Point(width, 0));
                    g.DrawImage(arrowImage, new Point(0, bitmap.Height));                    
                }
                // Only the intermediate bitmaps are disposed here; mergedImage stays alive inside
                // the marker.
                bitmap.Dispose();
                arrowImage.Dispose();
                // The offset raises the merged image by its height, so the arrow at its bottom
                // points at the photo's map position.
                Point offset = new Point(0, -mergedHeight);
                PhotoMarker photoMarker = new PhotoMarker(point, null, mergedImage, offset);
                if (info.Length>0)
                {
                    photoMarker.ToolTipText = info;
                    photoMarker.ToolTip.Fill = Brushes.LightGray;
                    photoMarker.ToolTip.Foreground = Brushes.Black;
                    photoMarker.ToolTip.Stroke = Pens.Black;
                    photoMarker.ToolTip.TextPadding = new Size(20, 20);
                }
                return photoMarker;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Clears every marker on the photos overlay, but only when there is at least one.
        /// </summary>
        public void deleteVisibleMarker()
        {
            if (photos.Markers.Count > 0)
            {
                photos.Clear();
            }
        }

        public void deletePhotoMarker(PhotoMarker marker)
        {
            photos.Markers.Remove(marker);
        }

        public void deletePhotoMarker(string markerName)
        {
            var photoMarker = findMarkerByName(markerName);
            if (photoMarker != null) photos.Markers.Remove(photoMarker);
        }

        public void deleteAllPhotos()
        {
            photos.Clear();
        }
        public bool markerExist(string markerName)
        {
            var marker = findMarkerByName(markerName);
            if (marker != null)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns the first overlay marker that is of type Photo and whose Name equals markerName,
        /// or null if none matches; the match is exact and case-sensitive.
        /// </summary>
        public PhotoMarker findMarkerByName(string markerName)
        {
            foreach (var markerItem in photos.Markers)
            {
                PhotoMarker marker = (PhotoMarker)markerItem;
                Common.Common.MarkerTypes type = common.getMarkerType(marker);
                if (type == Common.Common.MarkerTypes.Photo && marker.Name.Equals(markerName))
                {
                    return (PhotoMarker)markerItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Tag 274 is the standard EXIF Orientation tag. A value of 1 needs no change, 3 rotates by
        /// 180, 8 rotates by 270, and any other value rotates by 90. RotateFlip changes the bitmap
        /// that was passed in.
        /// </summary>
        public Bitmap ResizeBitmap(Bitmap bmp,int width, int height)
        {
            //resizes photo to fit into the defined size
            //then rotates if needed

            //save original values
            int orientation = 274;
            int newWidth = width;
            int newHeight = height;
            int originalWidth;
            int originalHeight;
            //check orientation from photo exif
            if (bmp.PropertyIdList.Contains(orientation))
            {
                var property = bmp.GetPropertyItem(orientation);
                // if value 1 photo have correct horizontal orientation
                if (property.Value[0] != 1)
                {
                    //otherwise rotation is incorrect: fix rotation THEN resize image
                    //note that after a quarter turn photo width and height switch their values
                    if (property.Value[0] == 3) bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    else if (property.Value[0] == 8) bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    else bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    //from now on just work with new, proper rotated image
                }
            }
            //find photo previous and desired (300x300) proportions
            originalWidth = bmp.Width;
            originalHeight = bmp.Height;            
            // The longer side takes the full box size and the other side is scaled down with
            // integer division. For example, 4000x3000 gives a height of 3000*300/4000 = 225, so
            // 300x225. A square photo falls into the else branch and keeps width/height unchanged.
            // Smaller photos are scaled up in the same way, so 100x50 becomes 300x150.
            if (originalWidth > originalHeight)
            {
                //example 300x300 and 500x400; we need 300x240, i.e. keep proportions 
                newHeight = originalHeight * height / originalWidth;
            } else {
                //example 300x300 and 400x500; we need 240x300
                newWidth = originalWidth * width / originalHeight;
            }
            //create new image with desired dimensions 
            Bitmap result = new Bitmap(newWidth, newHeight);
            //draw current image into resized and properly rotated one
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(bmp, 0, 0, newWidth, newHeight);
            //return Bitmap
            return result;
        }

        /// <summary>
        /// The loaded bitmap is disposed once ResizeBitmap has drawn it into a new bitmap, which
        /// releases the file; only the resized copy is returned.
        /// </summary>
        public Bitmap ResizePhoto(string filePath, int width, int height)
        {
            //loads photo from file path
            using (Bitmap result = new Bitmap(filePath))
            //proportionaly resizes and rotates if needed
            return ResizeBitmap(result, width, height);                        
        }

    }
}
