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
    /// JSON model of a repository post. Each property maps to a snake_case key through
    /// JsonProperty, so renaming a C# property does not change the wire format.
    /// </summary>
    public  class SolneVanPost {
        /// <summary>
        /// Gets or Sets CategoriesIds
        /// </summary>
        [JsonProperty(PropertyName = "categories_ids")]
        public List<string> CategoriesIds { get; set; }

        /// <summary>
        /// Gets or Sets RemotePostId
        /// </summary>
        [JsonProperty(PropertyName = "remote_post_id")]
        public string RemotePostId { get; set; }

        /// <summary>
        /// Link to post 
        /// </summary>
        [JsonProperty(PropertyName = "post_url")]
        public string PostUrl { get; set; }

        /// <summary>
        /// Title for Post
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Author name 
        /// </summary>
        [JsonProperty(PropertyName = "author_name")]
        public string AuthorName { get; set; }
  
        /// <summary>
        /// Gets or Sets Date
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// Gets or Sets Thumbnail Url
        /// </summary>
        [JsonProperty(PropertyName = "thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Gets or Sets Filter Id
        /// </summary>
        [JsonProperty(PropertyName = "filter_ids")]
        public List<int> FilterIds { get; set; }

        /// <summary>
        /// Gets or Sets AlternativeProjectFileUrl
        /// </summary>
        [JsonProperty(PropertyName = "alternative_project_file_url")]
        public string AlternativeProjectFileUrl { get; set; }

        /// <summary>
        /// Gets or Sets Keywords
        /// </summary>
        [JsonProperty(PropertyName = "keywords")]
        public List<string> Keywords { get; set; }

        /// <summary>
        /// Gets or Sets SolnevanProjectFileInfo
        /// </summary>
        [JsonProperty(PropertyName = "solnevan_project_file_info")]
        public SolneVanProjectFileInfo SolnevanProjectFileInfo { get; set; }

        /// <summary>
        /// Gets or Sets Lang
        /// CODE <https://loc.gov/standards/iso639-2/php/code_list.php
        /// </summary>
        [JsonProperty(PropertyName = "lang")]
        public string Lang { get; set; }

        /// <summary>
        /// Gets or Sets Locked
        /// </summary>
        [JsonProperty(PropertyName = "locked")]
        public bool? Locked { get; set; }

        /// <summary>
        /// URL for Lock Display(SolneVan Code in question) 
        /// </summary>
        [JsonProperty(PropertyName = "locked_url")]
        public string LockedUrl { get; set; }

        /// <summary>
        /// optional array of extra Data (Json Like) 
        /// </summary>
        [JsonProperty(PropertyName = "extra")]
        public List<SolneVanPostPart.ExtraInfo> Extra { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // Lists are appended through their own ToString, so CategoriesIds, FilterIds, Keywords
            // and Extra print their type name, not their items. Null values append nothing.
            StringBuilder sb = new StringBuilder();
            sb.Append("class SolnevanPost {\n");
  
            sb.Append("  CategoriesIds: ").Append(CategoriesIds).Append("\n");
  
            sb.Append("  RemotePostId: ").Append(RemotePostId).Append("\n");
  
            sb.Append("  PostUrl: ").Append(PostUrl).Append("\n");
  
            sb.Append("  Title: ").Append(Title).Append("\n");
  
            sb.Append("  AuthorName: ").Append(AuthorName).Append("\n");
  
            sb.Append("  Date: ").Append(Date).Append("\n");
  
            sb.Append("  ThumbnailUrl: ").Append(ThumbnailUrl).Append("\n");
  
            sb.Append("  FilterIds: ").Append(FilterIds).Append("\n");
  
            sb.Append("  AlternativeProjectFileUrl: ").Append(AlternativeProjectFileUrl).Append("\n");
  
            sb.Append("  Keywords: ").Append(Keywords).Append("\n");
  
            sb.Append("  SolnevanProjectFileInfo: ").Append(SolnevanProjectFileInfo).Append("\n");
  
            sb.Append("  Lang: ").Append(Lang).Append("\n");
  
            sb.Append("  Locked: ").Append(Locked).Append("\n");
  
            sb.Append("  LockedUrl: ").Append(LockedUrl).Append("\n");
  
            sb.Append("  Extra: ").Append(Extra).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson() {
            // Indented output with default settings, so null properties are still written as JSON
            // null.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// returns SolneVanPost from Dravatia Project
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static SolneVanPost ConvertFromDefault(Project original)
        {
            // Builds a post from a local project. Only the first language entry is read, so
            // original.languages must hold at least one element or indexing throws.
            SolneVanPost myPost = new SolneVanPost();
            Project outfit = new Project();

            myPost.RemotePostId = original.id;
            myPost.FilterIds = original.taxonomies;
            myPost.Keywords = original.tags;
            myPost.Title = original.languages[0].title;
            myPost.AlternativeProjectFileUrl = original.languages[0].downloadUrl;
            myPost.ThumbnailUrl = original.languages[0].thumbnailUrl;
            myPost.Date = original.date;
            myPost.AuthorName = original.author;
            myPost.PostUrl = original.link;
            myPost.Locked = original.locked;
            myPost.LockedUrl = original.lockedUrl;

            return myPost;
        }

        /// <summary>
        /// Returns default project for Tpedia from previous GUI versions
        /// </summary>
        /// <returns></returns>
        public Project ConvertToDefaultTPediaProject()
        {
            // Turns this post into a local project. The post id doubles as the bundle id, so both
            // always match.
            Project p = new Project();

            p.id = this.RemotePostId;
            p.tpediaBundle = p.id;
            p.taxonomies = FilterIds;
            // Tags split from the title come first and keywords are appended after them.
            if (Title != null)
                p.tags = new List<string>(Project.SplitTagsFromName(this.Title));
            if (Keywords != null)
                foreach(string st in Keywords)
                    p.tags.Add(st);

      
            ProjectLanguage language = new ProjectLanguage();

            // Titles may carry HTML entities, so they are decoded here. For example "Attack &amp;
            // Defence" becomes "Attack & Defence".
            language.title = HttpUtility.HtmlDecode(this.Title);
            if (!string.IsNullOrEmpty(this.Lang))
                language.langCode = this.Lang;
            else
                language.langCode = "en-us";

            // The post carries no board count, so -1 is stored instead of a number.
            language.numberOfBoards = -1;
            language.thumbnailUrl = this.ThumbnailUrl;
            language.downloadUrl = this.AlternativeProjectFileUrl;

            p.languages = new List<ProjectLanguage>();
            p.languages.Add(language);


            p.date = this.Date;
            // The author name is decoded the same way as the title.
            p.author = HttpUtility.HtmlDecode(this.AuthorName);
            p.link = this.PostUrl;
            // A missing Locked value is treated as unlocked.
            p.locked = this.Locked.HasValue ? this.Locked.Value : false;
            p.lockedUrl = this.LockedUrl;

            return p;
        } 
    }
}
