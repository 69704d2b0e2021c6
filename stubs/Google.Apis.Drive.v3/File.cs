// Stand-in for Google.Apis.Drive.v3.Data.File (Google Drive client, not served here): the metadata of a Drive file, as its JSON carries it.
using System.Collections.Generic;
using Google.Apis.Requests;
using Newtonsoft.Json;

namespace Google.Apis.Drive.v3.Data
{
    public class File : IDirectResponseSchema
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        [JsonProperty("name")]
        public virtual string Name { get; set; }

        [JsonProperty("parents")]
        public virtual IList<string> Parents { get; set; }

        public virtual string ETag { get; set; }
    }
}
