/*
 * Defines the classes XmlSerializer maps a GPX 1.1 waypoint file onto. The gpx root holds repeated
 * wpt elements and metadata, and each wpt carries lat and lon attributes with name, sym and desc
 * elements. Display state on Wpt and Gpx, such as visibility, lock, label, colour, symbol and
 * package id, sits beside the mapped members and is written as plain elements named after the
 * properties.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace Mapper.Gpx
{
    public class XmlSerializeWaypoint
    {
        /// <summary>
        /// Unlike the Wpt types in the route and track classes, this one has an XmlRoot, so it can
        /// be serialized alone as a namespaced wpt element. It also starts unlocked and writable,
        /// with no colour taken from settings.
        /// </summary>
        [XmlRoot(ElementName = "wpt", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Wpt
        {
            [XmlAttribute("lat")]
            public double lat { get; set; }

            [XmlAttribute("lon")]
            public double lon { get; set; }

            /// <summary>
            /// A public field, so XmlSerializer writes it as a latitude element, separate from the
            /// lat attribute.
            /// </summary>
            public double latitude;

            [XmlElement("name")]
            public string name { get; set; }

            [XmlElement("sym")]
            public string sym { get; set; }

            [XmlElement("desc")]
            public string desc { get; set; }

            public Color waypointColor { get; set; }

            public bool isVisible { get; set; } = true;

            public bool showLabel { get; set; } = false;

            public bool isReadOnly { get; set; } = false;

            public bool isLocked { get; set; } = false;

            public Extensions extensions { get; set; }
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
            [XmlElement("mmtlocked")]
            public string mmtlocked { get; set; }

            [XmlElement("mmtvisible")]
            public string mmtvisible { get; set; }

            [XmlElement("mmtpackage")]
            public string mmtmmtpackage { get; set; }

            [XmlElement("mmtcolor")]
            public string mmtcolor { get; set; }

            [XmlElement("mmtshowlabel")]
            public string mmtshowlabel { get; set; }

            [XmlElement("mmtsymbol")]
            public string mmtsymbol { get; set; }

            public Color waypointColor { get; set; }
            public bool isVisible { get; set; } = true;
            public bool isLocked { get; set; } = false;
            public bool showLabel { get; set; } = false;
        }

        /// <summary>
        /// Gpx maps only wpt and metadata, so rte or trk elements in the file are skipped as
        /// unknown on read.
        /// </summary>
        [XmlRoot(ElementName = "gpx", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Gpx
        {
            [XmlElement("wpt")]
            public List<Wpt> wpts { get; set; }

            public Metadata metadata { get; set; }

            public string name { get; set; }

            public string filePath { get; set; }

            public bool isVisible { get; set; }

            public bool isLocked { get; set; }

            public bool isPackage { get; set; }

            public bool showLabel { get; set; }

            public Color waypointColor { get; set; }

            public string symbol { get; set; }

            /// <summary>
            /// packageId is a double and, like the other unattributed members, is written as its
            /// own element.
            /// </summary>
            public double packageId { get; set; }
        }

    }
}
