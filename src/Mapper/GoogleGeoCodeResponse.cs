/*
 * Data-holder classes with no logic that mirror the shape of geocoding response payloads. The
 * lower-case classes carry no attributes, so any binding depends on their property names. The
 * OsGeoCodeResponse group uses data-contract attributes, so a data-contract serializer matches
 * only the quoted key names to the properties. OsGeoCodeResponseList lets a list of such responses
 * be read as one collection.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Mapper
{
    public class GoogleGeoCodeResponse
    {
        public candidates[] candidates { get; set; }
        public results[] results { get; set; }
        public address Address { get; set; }
        public string status { get; set; }
    }

    public class candidates
    {
        public string formatted_address { get; set; }
        public geometry geometry { get; set; }
    }

    public class results
    {
        public address_component[] address_components { get; set; }
    }

    public class geometry
    {
        public location location { get; set; }
    }

    public class location
    {
        /// <summary>
        /// Latitude and longitude are held as strings, so callers must parse them before any
        /// numeric use.
        /// </summary>
        public string lat { get; set; }
        public string lng { get; set; }
    }

    public class address_component
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
    }

    public class json
    {
        public address[] addresses { get; set; }
    }

    public class address
    {
        public string state { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// CollectionDataContract makes a data-contract serializer read and write this type as a list
    /// of OsGeoCodeResponse items.
    /// </summary>
    [CollectionDataContract]
    internal class OsGeoCodeResponseList : Collection<OsGeoCodeResponse>
    {
    }

    [DataContract]
    internal class OsGeoCodeResponse
    {
        [DataMember(Name = "header")]
        public OsGeoCodeResponse_header header { get; set; }

        [DataMember(Name = "results")]
        public OsGeoCodeResponse_results[] results { get; set; }
    }

    [DataContract]
    public class OsGeoCodeResponse_header
    {
        [DataMember(Name = "query")]
        public string query { get; set; }

        [DataMember(Name = "format")]
        public string format { get; set; }
    }

    [DataContract]
    public class OsGeoCodeResponse_results
    {
        /// <summary>
        /// The payload key is GAZETTEER_ENTRY, while the property is named gazetteer_entry; the
        /// DataMember name is what gets matched.
        /// </summary>
        [DataMember(Name = "GAZETTEER_ENTRY")]
        public OsGeoCodeResponse_GAZETTEER_ENTRY gazetteer_entry { get; set; }
    }

    [DataContract]
    public class OsGeoCodeResponse_GAZETTEER_ENTRY
    {
        [DataMember(Name = "NAME1")]
        public string NAME1 { get; set; }
        [DataMember(Name = "COUNTY_UNITARY")]
        public string COUNTY_UNITARY { get; set; }
        [DataMember(Name = "DISTRICT_BOROUGH")]
        public string DISTRICT_BOROUGH { get; set; }
        /// <summary>
        /// Unlike location, these coordinates are typed as double, so the payload must carry
        /// numeric values here.
        /// </summary>
        [DataMember(Name = "GEOMETRY_X")]
        public double GEOMETRY_X { get; set; }
        [DataMember(Name = "GEOMETRY_Y")]
        public double GEOMETRY_Y { get; set; }
    }

    [DataContract]
    public class OsGeoCodeResponse_error
    {
    }
}
