/*
 * Defines the classes XmlSerializer maps a GPX 1.1 route file onto. The gpx root holds repeated
 * rte and wpt elements plus metadata, each rte holds repeated rtept points, and metadata carries
 * an extensions block of mmt-prefixed text values. Display state such as colour, visibility,
 * locking, width, distance and file path sits beside the mapped members. Without XmlIgnore, the
 * serializer writes that state as extra elements named after the properties.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using Mapper.Properties;

namespace Mapper.Gpx
{
    public class XmlSerializeRoute
    {   
        /// <summary>
        /// XmlRoot counts only when Gpx is the type handed to the serializer. A file whose root is
        /// not gpx in the GPX 1.1 namespace then fails to deserialize.
        /// </summary>
        [XmlRoot(ElementName = "gpx", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Gpx
        {
            /// <summary>
            /// XmlElement on a list makes each rte a direct child of gpx with no wrapper element,
            /// so two rte siblings in the file become a list of two.
            /// </summary>
            [XmlElement("rte")]
            public List<Rte> rtes { get; set; }

            [XmlElement("wpt")]
            public List<Wpt> wpts { get; set; }

            public Metadata metadata { get; set; }

            public string filePath { get; set; }

            public string name { get; set; }

            public bool isVisible { get; set; }

            public bool isLocked { get; set; }

            public bool isPackage { get; set; }
        }

        /// <summary>
        /// This XmlRoot, like those on the other nested types, applies only when the type is itself
        /// serialized as the root. Inside Gpx, element names come from the members that hold them.
        /// </summary>
        [XmlRoot(ElementName = "rte", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Rte
        {
            [XmlElement("rtept")]
            public List<Rtept> rtepts { get; set; }

            public string filePath { get; set; }

            [XmlElement("name")]
            public string name { get; set; }

            public Color routeColor { get; set; }

            /// <summary>
            /// Initializers also run for objects the serializer creates. A route read without these
            /// elements is therefore unlocked, visible and writable, with width and distance 0.
            /// </summary>
            public bool isLocked { get; set; } = false;

            public bool isVisible { get; set; } = true;

            public bool isReadOnly { get; set; } = false;

            public int routeWidth { get; set; } = 0;

            public double routeDistance { get; set; } = 0;

        }

        [XmlRoot(ElementName = "rtept", Namespace = "http://www.topografix.com/GPX/1/1")]
        public class Rtept
        {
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
            [XmlElement("mmtlocked")]
            public string mmtlocked { get; set; }

            [XmlElement("mmtvisible")]
            public string mmtvisible { get; set; }

            /// <summary>
            /// The XML element is mmtpackage but the C# property is mmtmmtpackage, so code must use
            /// the property name to reach it.
            /// </summary>
            [XmlElement("mmtpackage")]
            public string mmtmmtpackage { get; set; }

            [XmlElement("mmtcolor")]
            public string mmtcolor { get; set; }

            [XmlElement("mmtwidth")]
            public string mmtwidth { get; set; }

            [XmlElement("mmtshowlabel")]
            public string mmtshowlabel { get; set; }

            [XmlElement("mmtsymbol")]
            public string mmtsymbol { get; set; }

            public Color waypointColor { get; set; }
            public bool isVisible { get; set; } = true;
            public bool isLocked { get; set; } = false;
            public bool showLabel { get; set; } = false;
        }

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
            /// The colour is read from settings each time a Wpt is constructed, including by the
            /// serializer. Unlike Rte, it also starts locked and read-only.
            /// </summary>
            public Color waypointColor { get; set; } = System.Drawing.ColorTranslator.FromHtml(Settings.Default.WaypointColour);
            public bool isVisible { get; set; } = true;
            public bool showLabel { get; set; } = false;
            public bool isLocked { get; set; } = true;
            public bool isReadOnly { get; set; } = true;
        }
    }
}
