/*
 * Holds one WordPress-style post as deserialized from JSON, with nested types that mirror the JSON
 * shape: rendered title and guid, featured-media sizes, embedded authors and meta fields.
 * ConvertToDefaultTPediaProject maps it into the app's Project with a single en-us language entry
 * and HTML-decodes the title and author. It returns null whenever the meta carries no download
 * link.
 */
using System;
using System.Collections.Generic;
using RestSharp.Contrib;
using UnityEngine;

[Serializable]
public class NewVelroTraProject {
    [Serializable]
    public class Meta {
        public string bundle;
        public string solnevan_project;
        public string ebook;
    }
    [Serializable]
    public class WpFeaturedMedia {
        public MediaDetails media_details;
    }
    [Serializable]
    public class WpFeaturedMediaOptimized {
        public WpFeaturedMedia first;
    }
    [Serializable]
    public class AuthorOptimized {
        public Author first;
    }
    [Serializable]
    public class Embedded {
        public WpFeaturedMedia[] wpfeaturedmedia;
        public List<Author> author;
    }
    [Serializable]
    public class MediaDetails {
        public Sizes sizes;
    }
    [Serializable]
    public class Author {
        public string name;
    }

    [Serializable]
    public class Sizes {
        public ImageSize thumbnail;
    }
    [Serializable]
    public class ImageSize {
        public string source_url;
    }

    [Serializable]
    public class Title {
        public string rendered;
    }

    [Serializable]
    public class tpGuid {
        public string rendered;
    }

    public string date;
    public string link;
    public int id;
    public int author;
    /// <summary>
    /// Checked before _embedded when a thumbnail URL is chosen.
    /// </summary>
    public WpFeaturedMedia better_featured_image;
    public Title title;
    public tpGuid guid;
    public Meta meta;
    public Embedded _embedded;
    public List<int> taxonomies;
    public bool locked;
    public string lockedUrl;

    public Project ConvertToDefaultTPediaProject() {
        var result = new Project();
        result.id = id.ToString();
        // Bundle stays null when meta or its bundle field is missing.
        result.tpediaBundle = meta != null && meta.bundle != null ? meta.bundle : null;
        result.taxonomies = this.taxonomies;
        if (title != null && title.rendered != null) {
            // Tags are split from the raw rendered title, before any HTML decoding.
            result.tags = new List<string>(Project.SplitTagsFromName(title.rendered));
        }
        result.locked = locked;
        result.lockedUrl = lockedUrl;
        ProjectLanguage language = new ProjectLanguage();
        language.title = title != null ? HttpUtility.HtmlDecode(title.rendered) : null;
        language.langCode = "en-us";
        language.numberOfBoards = -1;
        try {
            // The thumbnail comes from better_featured_image when present, otherwise from the
            // first embedded media item; any exception along either chain is swallowed, leaving
            // thumbnailUrl unset.
            language.thumbnailUrl = better_featured_image != null ?
                        better_featured_image.media_details.sizes.thumbnail.source_url :
                        _embedded.wpfeaturedmedia[0].media_details.sizes.thumbnail.source_url;
        } catch(Exception ex) {
        }
        // An empty or missing solnevan_project leaves downloadUrl null, which makes the method
        // return null below.
        if (meta != null && !String.IsNullOrEmpty(meta.solnevan_project)) {
            language.downloadUrl = meta.solnevan_project;
        }
        result.languages = new List<ProjectLanguage>();
        result.languages.Add(language);
        result.date = date;
        // Only the first embedded author is used, and only when its name is non-empty.
        if (_embedded != null && _embedded.author != null && _embedded.author.Count > 0) {
            var mAuthor = _embedded.author[0];
            if (!string.IsNullOrEmpty(mAuthor.name)) {
                result.author = HttpUtility.HtmlDecode(mAuthor.name);
            }
        }
        if (guid != null && guid.rendered != null) {
            result.link = guid.rendered;
        }
        // A project without a download link is dropped by returning null even though result is
        // fully built, so callers must handle null.
        if (language.downloadUrl == null) {
            return null;
        } else {
            return result;
        }
    }
}
