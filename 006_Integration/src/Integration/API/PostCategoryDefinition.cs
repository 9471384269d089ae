using System;
using Newtonsoft.Json;

namespace Integration.API
{
    /// <summary>
    /// One entry of the categories list in a GetPosts response. The category id is carried as a
    /// string, not a number.
    /// </summary>
    public class PostCategoryDefinition {
      
      /// <summary>
      /// The Category ID.
      /// </summary>
      [JsonProperty(PropertyName = "category_id")]
      public string CategoryId {get; set;}
      
      /// <summary>
      /// The Category Name.
      /// </summary>
      [JsonProperty(PropertyName = "name")]
      public string Name {get; set;}
      
      /// <summary>
      /// Get the string presentation of the object
      /// </summary>
      /// <returns>String presentation of the object</returns>
      public override string ToString()  {
        var sb = new System.Text.StringBuilder();
        sb.Append("class PostCategoryDefinition {\n");
        sb.Append("  CategoryId: ").Append(CategoryId).Append("\n");
        sb.Append("  Name: ").Append(Name).Append("\n");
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
