using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Integration.API
{
    /// <summary>
    /// Serializable is for Unity or .NET serialization, and the JsonProperty names apply only to
    /// Newtonsoft.
    /// </summary>
    [Serializable]
    public class SolneVanFilter {

        [JsonProperty(PropertyName = "description")]
        public string Description {get; set;}
        
        [JsonProperty(PropertyName = "filter_id")]
        public int FilterId {get; set;}
        
        [JsonProperty(PropertyName = "parent_id")]
        public int ParentId {get; set;}
        
        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
            var sb = new StringBuilder();
            sb.Append("class Filter {\n");
            sb.Append("  Description: ").Append(Description).Append("\n");
            sb.Append("  FilterId: ").Append(FilterId).Append("\n");
            sb.Append("  ParentId: ").Append(ParentId).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
        
        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson() {
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

    }
}
