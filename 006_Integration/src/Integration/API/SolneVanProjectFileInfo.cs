using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;
using RestSharp.Contrib;
using Integration.API;


namespace Integration.API
{ 
    /// <summary>
    /// information for Solnevan Project File FileInfo Object. Optional, if you don't want to update, no need to provide or filled with empty data
    /// </summary>
 
    public  class SolneVanProjectFileInfo {
        /// <summary>
        /// Last modified in this format 2021-05-21T21:17:52Z
        /// </summary>
        [JsonProperty(PropertyName = "modified_date")]
        public string ModifiedDate { get; set; }

        /// <summary>
        /// Filename. Example Situations.ctppk
        /// </summary>
        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }

        /// <summary>
        /// Path to File
        /// </summary>
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        /// <summary>
        /// File Size in bytes 
        /// </summary>
        [JsonProperty(PropertyName = "file_size")]
        public long FileSize { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // FileSize is a long, so files over 2 GB still fit. ModifiedDate stays a string in the
            // form 2021-05-21T21:17:52Z, as built by RepositoryUtils.GetFileInfo.
            StringBuilder sb = new StringBuilder();
            sb.Append("class SolnevanProjectFileInfo {\n");
  
            sb.Append("  ModifiedDate: ").Append(ModifiedDate).Append("\n");
  
            sb.Append("  Filename: ").Append(Filename).Append("\n");
  
            sb.Append("  Path: ").Append(Path).Append("\n");
  
            sb.Append("  FileSize: ").Append(FileSize).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson() {
            // Produces the solnevan_project_file_info object embedded in a post.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

    }
}
