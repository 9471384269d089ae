/*
 * Plain Newtonsoft.Json models for response bodies; each nested class maps snake_case JSON keys to
 * C# properties through JsonProperty attributes and holds no logic.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Integration.API
{
    public class Responses {
  
        public class Error {
      
            [JsonProperty(PropertyName = "details")]
            public string Details {get; set;}

        }
    
        public class BeginSharePost200 {
      
            [JsonProperty(PropertyName = "post_upload_id")]
            public string PostUploadId {get; set;}

        }
    
        public class CreatePostPart200 {
      
            [JsonProperty(PropertyName = "part_id")]
            public string PartId {get; set;}

        }
    
        public class CommitPost200 {
      
            /// <summary>
            /// Deserializes as a nested SolneVanPost object rather than as an ID string.
            /// </summary>
            [JsonProperty(PropertyName = "remote_post_reference")]
            public SolneVanPost RemotePostReference {get; set;}

        }
    
        public class GetPosts200 {
      
            /// <summary>
            /// Stays null when the key is absent, since Newtonsoft leaves unmatched properties at
            /// their default.
            /// </summary>
            [JsonProperty(PropertyName = "posts")]
            public List<SolneVanPost> Posts {get; set;}

            [JsonProperty(PropertyName = "categories")]
            public List<PostCategoryDefinition> Categories {get; set;}

        }
    
    }
}
