/*
 * Data contracts for reading a geocoding search response as a list of places. Each place maps the
 * service's snake_case JSON names onto properties: identifiers, coordinates, type and class,
 * display name, licence text, bounding box and a nested address.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Mapper.SearchResults
{
    /// <summary>
    /// With this list type, a whole JSON array of places can be read in one call.
    /// </summary>
    [CollectionDataContract]
    class GeoResponseOSMNominatimList : Collection<GeoResponseOSMNominatim> { }

    [DataContract]
    public class GeoResponseOSMNominatim
    {
        [DataMember(Name = "place_id")]
        public Int64 Place_Id { get; set; }
        [DataMember(Name = "osm_id")]
        public Int64 Osm_Id { get; set; }
        /// <summary>
        /// Latitude and longitude are read as doubles, so the serializer has to turn them into
        /// numbers.
        /// </summary>
        [DataMember(Name = "lat")]
        public Double Latitude { get; set; }
        [DataMember(Name = "lon")]
        public Double Longitude { get; set; }
        [DataMember(Name = "type")]
        public String Location_Type { get; set; }
        [DataMember(Name = "display_name")]
        public String DisplayName { get; set; }
        [DataMember(Name = "class")]
        public String Location_Class { get; set; }
        [DataMember(Name = "licence")]
        public String Lizenz { get; set; }
        [DataMember(Name = "osm_type")]
        public String Osm_Type { get; set; }
        /// <summary>
        /// The bounding box values are kept as the strings received, without parsing into
        /// coordinates.
        /// </summary>
        [DataMember(Name = "boundingbox")]
        public String[] BoundingBox { get; set; }
        /// <summary>
        /// Address stays null when a result has no address object, so callers must check it before
        /// reading its parts.
        /// </summary>
        [DataMember(Name = "address")]
        public AddressClass Address { get; set; }
        /// <summary>
        /// Every address part is optional text, and any part missing from a result stays null.
        /// </summary>
        [DataContract]
        public class AddressClass
        {
            [DataMember(Name = "house_number")]
            public String HouseNumber { get; set; }
            [DataMember(Name = "road")]
            public String Road { get; set; }
            [DataMember(Name = "suburb")]
            public String Suburb { get; set; }
            [DataMember(Name = "city")]
            public String City { get; set; }
            [DataMember(Name = "county")]
            public String County { get; set; }
            [DataMember(Name = "state")]
            public String State { get; set; }
            [DataMember(Name = "postcode")]
            public String Postcode { get; set; }
            [DataMember(Name = "country")]
            public String Country { get; set; }
            [DataMember(Name = "country_code")]
            public String Countrycode { get; set; }
        }
    }
}
