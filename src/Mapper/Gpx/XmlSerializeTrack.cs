/*
 * Defines the classes XmlSerializer maps a GPX 1.1 track file onto. The gpx root holds repeated
 * trk and wpt elements plus metadata, and each trk holds one trkseg. That trkseg holds repeated
 * trkpt points with lat and lon attributes and ele and time elements. Track display state and an
 * mmt-prefixed extensions block sit beside the mapped members. Unattributed public properties and
 * fields are still written as elements named after them, and initializer defaults also apply to
 * objects the serializer creates.
 */
using Mapper.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace Mapper.Gpx
{
    public class XmlSerializeTrack
    {

        [XmlRoot(ElementName = "gpx", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Gpx
        {
            [XmlElement("trk")]
            public List<Trk> trks { get; set; }

            [XmlElement("wpt")]
            public List<Wpt> wpts { get; set; }

            public Metadata metadata { get; set; }
        }

        [XmlRoot(ElementName = "trk", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trk
        {
            /// <summary>
            /// A track holds a single segment. The element name trkseg comes from the property
            /// name, since no attribute renames it.
            /// </summary>
            public Trkseg trkseg { get; set; }

            [XmlElement("name")]
            public string name { get; set; }

            public string filePath { get; set; }

            public Color trackColor { get; set; }

            public bool isVisible { get; set; } = true;

            public bool isReadOnly { get; set; } = false;

            public bool showLabel { get; set; } = false;

            public int trackWidth { get; set; } = 0;

            public double trackDistance { get; set; } = 0;

            /// <summary>
            /// Paused time is held here in milliseconds as a long, while the extensions block keeps
            /// an mmtpausedmillis element as text.
            /// </summary>
            public long pausedMillis { get; set; } = 0;
        }

        [XmlRoot(ElementName = "trkseg", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trkseg
        {
            [XmlElement("trkpt")]
            public List<Trkpt> trkpts { get; set; }
        }

        [XmlRoot(ElementName = "trkpt", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Trkpt
        {
            /// <summary>
            /// Elevation maps to an ele element. As a non-nullable double it is always written, as
            /// 0 when never set.
            /// </summary>
            public double ele { get; set; }

            /// <summary>
            /// Declared as string for the serializer. The raw "time" text goes into dateTimeString,
            /// and each read of Date gives it back.
            /// </summary>
            [XmlElement("time", typeof(string))]
            public object Date
            {
                // Null or empty text gives null, so no empty time element is written.
                get => string.IsNullOrEmpty(dateTimeString) ? null : dateTimeString;
                // The serializer passes a string here because of typeof(string) in the attribute.
                // Assigning a non-string object from code throws InvalidCastException, and null
                // stores null.
                set => dateTimeString = (string)value;
            }

            /// <summary>
            /// Being a public field, it is also written by XmlSerializer as its own dateTimeString
            /// element next to time.
            /// </summary>
            public string dateTimeString;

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
            /// All extension values are kept as raw text, so flags, colours and widths arrive as
            /// strings for other code to parse.
            /// </summary>
            [XmlElement("mmtlocked")]
            public string mmtlocked { get; set; }

            [XmlElement("mmtvisible")]
            public string mmtvisible { get; set; }

            [XmlElement("mmtcolor")]
            public string mmtcolor { get; set; }

            [XmlElement("mmtshowlabel")]
            public string mmtshowlabel { get; set; }

            [XmlElement("mmtwidth")]
            public string mmtwidth { get; set; }

            [XmlElement("mmtpausedmillis")]
            public string mmtpausedmillis { get; set; }

            [XmlElement("mmtsymbol")]
            public string mmtsymbol { get; set; }

            public Color waypointColor { get; set; }
            public bool isVisible { get; set; } = true;
            public bool isLocked { get; set; } = false;
            public bool showLabel { get; set; } = false;
        }


        /// <summary>
        /// Wpt has no XmlRoot, so it becomes a wpt element only through Gpx.wpts.
        /// </summary>
        public class Wpt
        {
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

            public Extensions extensions { get; set; }

            /// <summary>
            /// Each construction, including by the serializer, reads the configured colour from
            /// settings, so a loaded waypoint starts with it.
            /// </summary>
            public Color waypointColor { get; set; } = System.Drawing.ColorTranslator.FromHtml(Settings.Default.WaypointColour);
            public bool isVisible { get; set; } = true;
            public bool showLabel { get; set; } = false;
            /// <summary>
            /// Track waypoints default to locked and read-only, while Trk itself has no lock flag.
            /// </summary>
            public bool isLocked { get; set; } = true;
            public bool isReadOnly { get; set; } = true;
        }

    }
}
