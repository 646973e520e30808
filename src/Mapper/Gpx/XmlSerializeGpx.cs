/*
 * XmlSerializer maps these classes to and from GPX 1.1 documents. A gpx root holds waypoints,
 * routes and tracks; routes hold rtept points and tracks hold trkseg segments of trkpt points.
 * Metadata, routes and tracks may carry an extensions block of mmt-named string values. Besides
 * the GPX elements, the classes hold display and file state such as visibility, lock, colour,
 * width and file path; public members without XmlIgnore are still serialized under their own
 * names. Point times stay as raw text, and reading a track's trkseg merges its segments into one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Drawing;

namespace Mapper.Gpx
{
    public class XmlSerializeGpx
    {
        /// <summary>
        /// XmlRoot on a nested class matters only when that class is serialized as the document
        /// root; elsewhere the property that holds it decides the element name.
        /// </summary>
        [XmlRoot(ElementName = "gpx", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Gpx
        {
            /// <summary>
            /// XmlElement on a list makes each wpt a direct child of gpx with no wrapper element.
            /// The serializer creates the list, so a file with no wpt elements gives an empty list.
            /// </summary>
            [XmlElement("wpt")]
            public List<Wpt> wpts { get; set; }

            /// <summary>
            /// Each rte and trk element becomes one list entry, in file order.
            /// </summary>
            [XmlElement("rte")]
            public List<Rte> rtes { get; set; }

            [XmlElement("trk")]
            public List<Trk> trks { get; set; }

            public Metadata metadata { get; set; }

            public string name { get; set; }

            /// <summary>
            /// Initializers run in the parameterless constructor the serializer uses, so these
            /// defaults hold whenever the file lacks the element: visible, unlocked, no label, zero
            /// paused time and empty strings.
            /// </summary>
            public bool isVisible { get; set; } = true;
            public bool isLocked { get; set; } = false;

            public string filePath { get; set; }
            public Color defaultColor { get; set; }
            public int defaultWidth { get; set; }

            public bool showLabel { get; set; } = false;
            public string symbol { get; set; }
            public long pausedMillis { get; set; } = 0;
            public string timeZone { get; set; } = "";
            public string extraInfo { get; set; } = "";
        }

        [XmlRoot(ElementName = "rte", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Rte
        {
            [XmlElement("rtept")]
            public List<Rtept> rtepts { get; set; }

            [XmlElement("name")]
            public string name { get; set; }

            public Color routeColor { get; set; }

            public Extensions extensions { get; set; }

            public bool isLocked { get; set; } = false;
            public bool isVisible { get; set; } = true;

            public string filePath { get; set; }

            public bool isReadOnly { get; set; } = false;
            public int routeWidth { get; set; } = 0;

            public long pausedMillis { get; set; } = 0;
            public string timeZone { get; set; } = "";
        }

        [XmlRoot(ElementName = "rtept", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Rtept
        {
            /// <summary>
            /// Raw time text, never parsed, so the file's own time format comes back out unchanged.
            /// </summary>
            public string dateTimeString;

            [XmlElement("ele")]
            public double ele { get; set; }

            /// <summary>
            /// Type = typeof(string) makes the serializer treat the object as text both ways, and
            /// the setter casts it back to string; setting a non-string value from code makes that
            /// cast throw.
            /// </summary>
            [XmlElement("time", Type = typeof(string))]
            public Object date
            {
                get
                {
                    // Missing or empty time gives null, so no empty time element is written;
                    // otherwise the text as read.
                    if (string.IsNullOrEmpty(dateTimeString))
                        return null;
                    else
                        return dateTimeString;
                }
                set {
                    dateTimeString = (string)value;
                }
            }
  
            [XmlAttribute("lat")]
            public double lat { get; set; }

            [XmlAttribute("lon")]
            public double lon { get; set; }
        }

        [XmlRoot(ElementName = "trk", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trk
        {
            /// <summary>
            /// Every trkseg of the trk, in file order. trkseg joins their points into one segment.
            /// </summary>
            [XmlElement("trkseg")]
            public List<Trkseg> trksegs { get; set; } = new List<Trkseg>();

            /// <summary>
            /// The one segment that is drawn and saved: the points of all the trk's segments.
            /// </summary>
            [XmlIgnore]
            public Trkseg trkseg
            {
                get
                {
                    // Reading this property rewrites trksegs: segments of 3 and 2 points become
                    // one segment of 5, in order, so a later save writes a single trkseg. With no
                    // segments it returns null.
                    if (trksegs.Count > 1) trksegs = new List<Trkseg> { new Trkseg { trkpts = trksegs.SelectMany(s => s.trkpts).ToList() } };
                    return trksegs.Count > 0 ? trksegs[0] : null;
                }
                // Assigning replaces every segment with the one given.
                set { trksegs = new List<Trkseg> { value }; }
            }

            [XmlElement("name")]
            public string name { get; set; }

            public bool isVisible { get; set; } = true;
            public Color trackColor { get; set; }

            public string filePath { get; set; }

            public bool isLocked { get; set; } = false;
            public bool isReadOnly { get; set; } = false;
            public int trackWidth { get; set; } = 0;
            public double trackDistance { get; set; } = 0;
            public long pausedMillis { get; set; } = 0;
            public string timeZone { get; set; } = "";

            public Extensions extensions { get; set;}
        }

        [XmlRoot(ElementName = "trkseg", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trkseg
        {
            [XmlElement("trkpt")]
            public List<Trkpt> trkpts { get; set; }
        }

        /// <summary>
        /// Same time handling as Rtept: text is stored, and given back as read.
        /// </summary>
        [XmlRoot(ElementName = "trkpt", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trkpt
        {
            public string dateTimeString;

            [XmlElement("ele")]
            public double ele { get; set; }

            [XmlElement("time", Type = typeof(string))]
            public Object date
            {
                get
                {
                    if (string.IsNullOrEmpty(dateTimeString))
                        return null;
                    else
                        return dateTimeString;
                }
                set
                {
                    dateTimeString = (string)value;
                }
            }

            [XmlAttribute("lat")]
            public double lat { get; set; }

            [XmlAttribute("lon")]
            public double lon { get; set; }
        }

        [XmlRoot(ElementName = "metadata", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Metadata
        {
            [XmlElement("name")]
            public string name { get; set; }

            public Extensions extensions { get; set; }
        }

        [XmlRoot(ElementName = "extensions", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Extensions
        {
            /// <summary>
            /// Each value stays as text and a missing element stays null; nothing here converts
            /// them to bools, numbers or colours.
            /// </summary>
            [XmlElement("mmtlocked")]
            public string mmtlocked { get; set; }

            [XmlElement("mmtvisible")]
            public string mmtvisible { get; set; }

            [XmlElement("mmtcolor")]
            public string mmtcolor { get; set; }

            [XmlElement("mmtwidth")]
            public string mmtwidth { get; set; }

            [XmlElement("mmttimezone")]
            public string mmttimezone { get; set; }

            [XmlElement("mmtshowlabel")]
            public string mmtshowlabel { get; set; }

            [XmlElement("mmtsymbol")]
            public string mmtsymbol { get; set; }

            [XmlElement("mmtpausedmillis")]
            public string mmtpausedmillis { get; set; }

            [XmlElement("mmtextrainfo")]
            public string mmtextrainfo { get; set; }
        }

        public class Wpt
        {
            public double latitude;

            [XmlAttribute("lat")]
            public double lat { get; set; }

            [XmlAttribute("lon")]
            public double lon { get; set; }

            [XmlElement("name")]
            public string name { get; set; }

            [XmlElement("sym")]
            public string sym { get; set; }

            [XmlElement("desc")]
            public string desc { get; set; }

            /// <summary>
            /// Same default rule as Gpx: visible, no label, writable and unlocked unless the file
            /// has those elements.
            /// </summary>
            public bool isVisible { get; set; } = true;

            public Color waypointColor { get; set; }

            public bool showLabel { get; set; } = false;
            public bool isReadOnly { get; set; } = false;
            public bool isLocked { get; set; } = false;

            /// <summary>
            /// Read from an extrainfo child of wpt, which is separate from the mmtextrainfo value
            /// held in extensions.
            /// </summary>
            [XmlElement("extrainfo")]
            public string extraInfo { get; set; }

            public Extensions extensions { get; set; }
        }
    }
   
}
