using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Integration.API
{
    public class InterfaceModels {
      
      /// <summary>
      /// This object is shared by reference. The download coroutine writes to it and the caller
      /// reads it. Progress follows UnityWebRequest progress from 0 to 1.
      /// </summary>
      public class ProgressStatus
      {
        public float progress;
        public bool done;
      };

      public class CreatePostBody {
        
        /// <summary>
        /// JsonProperty names are the snake_case field names on the wire. The C# property names can
        /// change freely, but these strings must not.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name {get; set;}
        
        [JsonProperty(PropertyName = "previous_remote_post_id")]
        public string PreviousRemotePostId {get; set;}
        
        [JsonProperty(PropertyName = "project_file_info")]
        public SolneVanProjectFileInfo ProjectFileInfo {get; set;}

        [JsonProperty(PropertyName = "sub_repository_id")]
        public string SubRepositoryId {get; set;}

        /// <summary>
        /// Serialized as "extra" despite the property name.
        /// </summary>
        [JsonProperty(PropertyName = "extra")]
        public List<Extra> mExtra {get; set;}
            
        public class Extra {
      
            [JsonProperty(PropertyName = "name")]
            public string Name {get; set;}
            
            [JsonProperty(PropertyName = "value")]
            public string Value {get; set;}
            
            /// <summary>
            /// Declared as object, so Newtonsoft writes whatever JSON shape the assigned value has,
            /// for example an array or a list.
            /// </summary>
            [JsonProperty(PropertyName = "array_value")]
            public object ArrayValue {get; set;}
            
            /// <summary>
            /// Get the string presentation of the object
            /// </summary>
            /// <returns>String presentation of the object</returns>
            public override string ToString()  {
              var sb = new System.Text.StringBuilder();
              sb.Append("class SolnevanpostpartExtra {\n");
              sb.Append("  Name: ").Append(Name).Append("\n");
              sb.Append("  Value: ").Append(Value).Append("\n");
              sb.Append("  ArrayValue: ").Append(ArrayValue).Append("\n");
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
        
        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
          var sb = new System.Text.StringBuilder();
          sb.Append("class Body {\n");
          sb.Append("  Name: ").Append(Name).Append("\n");
          sb.Append("  PreviousRemotePostId: ").Append(PreviousRemotePostId).Append("\n");
          sb.Append("  ProjectFileInfo: ").Append(ProjectFileInfo).Append("\n");
          sb.Append("  SubRepositoryId: ").Append(SubRepositoryId).Append("\n");
          sb.Append("  Extra: ").Append(mExtra).Append("\n");
          sb.Append("}\n");
          return sb.ToString();
        }
      
        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson() {
          // Indented output is also what is sent as the request body in BeginSharePost.
          return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }
      
      }

      /// <summary>
      /// Positive values equal the HTTP status codes they stand for. Client-side outcomes are
      /// negative, so they cannot clash with any HTTP code.
      /// </summary>
      public enum MethodResult {
        OK = 200, // OK
        BAD_REQUEST = 400, // The server could not comply with the request since it is either malformed or otherwise incorrect.
        UNAUTHORIZED = 401, // Authentication is possible but has failed or not yet been provided
        FORBIDDEN = 403, // The request was a valid request, but the server is refusing to respond to it.
        INTERNAL_ERROR = 500, // Internal Server Error
        SERVICE_UNAVAILABLE = 503, // The server is currently unable to handle the request
        
        CONNECTION_ERROR = -1, // The result can't be obtained because of a network connection problem
        INVALID_DATA = -2, // The result has been obtained, but the type wasn't the expected one
        UNKNOWN = -100 // Unknown result
      };

      /// <summary>
      /// This is a struct, so it is copied on assignment. The request callbacks replace the whole
      /// value rather than editing a shared one.
      /// </summary>
      public struct ResponseStatus
      {
        public MethodResult result;
        public string errorDetails;
      };
    }

}
