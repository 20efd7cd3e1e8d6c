/*
 * Plain data shapes for two kinds of responses. The first is an app envelope (Error, ErrorCode,
 * Message, DataObject) whose payload is either a bundle of cached resources or a list of CMS label
 * stories. The second is a set of CMS content responses built on a shared Story base. Each CMS
 * response wraps a list named stories, and each story subclass adds a typed content object, so
 * label, link and status stories share the metadata in Story. No type here has logic, and every
 * reference-typed property stays null until it is set.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Models.AppApiResponse
{
    /// <summary>
    /// Error defaults to false, so an envelope that never sets Error reads as success even when
    /// DataObject is null.
    /// </summary>
    public class ApiResourcesResponse
    {
        public bool Error { get; set; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public GetAllResourcesResponse DataObject { get; set; }
    }

    public class GetAllResourcesResponse
    {
        /// <summary>
        /// Each Cached* value is held as a raw string and is not parsed here, so any structure
        /// inside it must be read by the code that consumes it.
        /// </summary>
        public string CachedLanguages { get; set; }
        public string CachedLabels { get; set; }
        public string CachedCmsStatus { get; set; }
        public string CachedVasPoints { get; set; }
        public string CachedVas { get; set; }
        public string CachedSupportData { get; set; }
        public string CachedLinks { get; set; }
        public string CachedInitiatives { get; set; }
        public string CachedPromos { get; set; }
        /// <summary>
        /// Unlike the Cached* strings, these three members are typed lists; each stays null when
        /// the payload leaves it out.
        /// </summary>
        public List<TabBarItemModel> TabBarItems { get; set; }
        public List<Parameter> Parameters { get; set; }
        public List<AppVersion> AppVersions { get; set; }
    }

    /// <summary>
    /// Has the same envelope shape as ApiResourcesResponse, but DataObject carries CMS label
    /// stories instead of the resource bundle.
    /// </summary>
    public class CMSResourcesResponse
    {
        public bool Error { get; set; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public Response_CMS_Labels DataObject { get; set; }
    }

    /// <Summary>
    /// CMS Versions and languages
    /// </Summary>
    public class Space
    {
        public int id { get; set; }
        public string name { get; set; }
        public string domain { get; set; }
        public int version { get; set; }
        public List<string> language_codes { get; set; }
    }
    public class Image
    {
        public int id { get; set; }
        public string name { get; set; }
        public string alt { get; set; }
        public string title { get; set; }
        public string filename { get; set; }
        public string fieldtype { get; set; }
    }

    /// <summary>
    /// Holds metadata common to every CMS story; the subclasses below add a typed content property.
    /// Members typed object or List&lt;object&gt; accept any value without a fixed shape. The
    /// non-nullable DateTime fields read as DateTime.MinValue when no value is given.
    /// </summary>
    public class Story
    {
        public string name { get; set; }
        public DateTime created_at { get; set; }
        public DateTime published_at { get; set; }
        public List<object> alternates { get; set; }
        public int id { get; set; }
        public string uuid { get; set; }
        public string slug { get; set; }
        public string full_slug { get; set; }
        public object default_full_slug { get; set; }
        public object sort_by_date { get; set; }
        public int position { get; set; }
        public List<object> tag_list { get; set; }
        public bool is_startpage { get; set; }
        public int parent_id { get; set; }
        public object meta_data { get; set; }
        public string group_id { get; set; }
        public DateTime first_published_at { get; set; }
        public object release_id { get; set; }
        public string lang { get; set; }
        public object path { get; set; }
        public List<object> translated_slugs { get; set; }
    }

    public class ResponseCMSVersionLanguages
    {
        public Space space { get; set; }
    }

    public class LABEL_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        public string LabelValue { get; set; }
    }

    /// <summary>
    /// A story whose content is a LABEL_Content; Response_CMS_Labels lists these under stories, and
    /// the link and status variants below follow the same pattern.
    /// </summary>
    public class LABEL_Story : Story
    {
        public LABEL_Content content { get; set; }
    }

    public class Response_CMS_Labels
    {
        public List<LABEL_Story> stories { get; set; }
    }

    public class LINK_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        public string Url { get; set; }
        public string Text { get; set; }
    }

    public class LINK_Story : Story
    {
        public LINK_Content content { get; set; }
    }

    public class Response_CMS_Links
    {
        public List<LINK_Story> stories { get; set; }
    }

    public class CMS_STATUS_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        /// <summary>
        /// StatusType is a list, so one status entry can hold several type values beside a single
        /// StatusCode and StatusValue.
        /// </summary>
        public List<string> StatusType { get; set; }
        public string StatusCode { get; set; }
        public string StatusValue { get; set; }
    }

    public class CMS_STATUS_Story : Story
    {
        public CMS_STATUS_Content content { get; set; }
    }

    public class Response_CMS_Status
    {
        public List<CMS_STATUS_Story> stories { get; set; }
    }
    public class VAS_POINTS_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        public string VasPointText { get; set; }
        /// <summary>
        /// Holds the image as a full Image object with id, names, filename and fieldtype, not as a
        /// plain string.
        /// </summary>
        public Image VarPointImage { get; set; }
    }
}
