/*
 * Data contracts for reading a postcode lookup response: a status string plus an array of results,
 * each holding one postcode.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Mapper
{
    [CollectionDataContract]
    public class PostcodesIoPostcodesResponseList : Collection<PostcodesIoPostcodesResponse> { }

    [DataContract]
    public class PostcodesIoPostcodesResponse
    {
        [DataMember(Name = "status")]
        public string status { get; set; }
        /// <summary>
        /// The JSON name is the singular "result" but the property is the plural results.
        /// </summary>
        [DataMember(Name = "result")]
        public PostcodesIoPostcodesResponse_result[] results { get; set; }
    }

    [DataContract]
    public class PostcodesIoPostcodesResponse_result
    {
        [DataMember(Name = "postcode")]
        public string postcode { get; set; }
    }
}
