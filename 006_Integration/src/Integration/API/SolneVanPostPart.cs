using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;
using RestSharp.Contrib;
using Integration.API;


namespace Integration.API
{ 
    /// <summary>
    /// Defines SolneVanPostPart
    /// </summary>
    public  class SolneVanPostPart {
        /// <summary>
        /// Name of part, for selection in window (SolneVan code in question)
        /// </summary>
        /// <value>Name of part, for selection in window</value>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Notes for Project (can be downloaded) 
        /// </summary>
        /// <value>Notes for Project (can be downloaded)</value>
        [JsonProperty(PropertyName = "notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Display Texts in Preview Window (one time only) 
        /// </summary>
        /// <value>Display Texts in Preview Window (one time only)</value>
        [JsonProperty(PropertyName = "texts")]
        public string Texts { get; set; }

        /// <summary>
        /// Gets or Sets FilterIds
        /// </summary>
        [JsonProperty(PropertyName = "filter_ids")]
        public List<int> FilterIds { get; set; }

        /// <summary>
        /// optional array of extra Data (Json Like) 
        /// </summary>
        /// <value>optional array of extra Data (Json Like)</value>
        [JsonProperty(PropertyName = "extra")]
        public List<ExtraInfo> mExtra { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // Extra is a List, so it prints as its type name rather than its entries.
            StringBuilder sb = new StringBuilder();
            sb.Append("class SolnevanPostPart {\n");
  
            sb.Append("  Name: ").Append(Name).Append("\n");
  
            sb.Append("  Notes: ").Append(Notes).Append("\n");
  
            sb.Append("  Texts: ").Append(Texts).Append("\n");
  
            sb.Append("  FilterIds: ").Append(FilterIds).Append("\n");
  
            sb.Append("  Extra: ").Append(mExtra).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson() {
            // Keys follow the JsonProperty names: name, notes, texts, filter_ids and extra. They
            // do not follow the C# names, so mExtra is written as "extra".
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Defines extra information for Api
        /// </summary>
        public class ExtraInfo
        { 
            /// <summary>
            /// Gets or Sets Key
            /// </summary>
            [JsonProperty(PropertyName = "key")]
            public string Key { get; set; }

            /// <summary>
            /// Gets or Sets Value
            /// </summary>
            [JsonProperty(PropertyName = "value")]
            public string Value { get; set; }

            /// <summary>
            /// Gets or Sets ArrayValue
            /// </summary>
            [JsonProperty(PropertyName = "array_value")]
            public object ArrayValue { get; set; }

            /// <summary>
            /// Returns the string presentation of the object
            /// </summary>
            /// <returns>String presentation of the object</returns>
            public override string ToString() {
                // Key/value pair attached to a post or part. ArrayValue is typed object so any
                // JSON shape the server sends can be held. It prints through its own ToString.
                StringBuilder sb = new StringBuilder();
                sb.Append("class ExtraInfo {\n");
  
                sb.Append("  Key: ").Append(Key).Append("\n");
  
                sb.Append("  Value: ").Append(Value).Append("\n");
  
                sb.Append("  ArrayValue: ").Append(ArrayValue).Append("\n");
                sb.Append("}\n");
                return sb.ToString();
            }
  
            /// <summary>
            /// Returns the JSON string presentation of the object
            /// </summary>
            /// <returns>JSON string presentation of the object</returns>
            public string ToJson() {
                // Writes key, value and array_value. An unset ArrayValue is written as null.
                return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            }

        }
    }
}
