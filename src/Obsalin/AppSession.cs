/*
 * Holds the changeable state of one scraping session. This includes the identity and settings
 * passed to the constructor, the search inputs, the paging and scroll position, the collected
 * leads and logs, and the insert, update and ignore counters. SetData swaps in new result and log
 * lists and stamps the time. BackToFirstPage rewinds paging but leaves the collected data alone.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; } = null;
        public string Name { get; set; } = null;

        public string LastProcess { get; set; } = "";
        public string SearchKeyword { get; set; } = "";
        public string Category { get; set; } = "";
        /// <summary>
        /// Defaults to 10, and nothing in this class checks or limits the value.
        /// </summary>
        public int TargetLimit { get; set; } = 10;
        public bool IsDebug { get; set; } = false;
        public bool IsLoadImage { get; set; } = false;
        /// <summary>
        /// Page and ScrollKe both start at 1, the same values that BackToFirstPage restores.
        /// </summary>
        public int Page { get; set; } = 1;
        public int ScrollKe { get; set; } = 1;
        public bool IsProcessing { get; set; } = false;
        public bool IsStopScroll { get; set; } = false;
        public AppSettings Cfg { get; set; } = null;
        public List<LeadTarget> Targets { get; set; } = new List<LeadTarget>();
        public List<Lead> Results { get; set; } = new List<Lead>();
        public List<Log> Logs { get; set; } = new List<Log>();
        public List<string> ListIds { get; set; } = new List<string>();
        public List<string> ListIdsStr { get; set; } = new List<string>();
        public int JmlInsert { get; set; } = 0;
        public int JmlUpdate { get; set; } = 0;
        public int JmlIgnored { get; set; } = 0;
        /// <summary>
        /// Set to the UTC time of construction and refreshed by SetData.
        /// </summary>
        public DateTime LastUpdate { get; set; } = DateTime.UtcNow;
        public int ItemIndex { get; set; } = 0;
        public int CountSkipped { get; set; } = 0;
        public string CategoryId { get; set; } = "";
        public string Region { get; set; } = "";
        public string RegionId { get; set; } = "";
        public int HalamanId { get; set; } = 0;
        public string UrlSearch { get; set; } = "";
        public int AttemptDIndex { get; set; } = 0;
        public string LstCode { get; set; } = "";
        public string LstCatId { get; set; } = "";
        public string LstRegId { get; set; } = "";

        /// <summary>
        /// Code and Name start as null and get their values only here. Cfg is stored as given.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            this.Code = code;
            this.Name = name;
            this.Cfg = cfg;
        }

        /// <summary>
        /// Replaces both lists by reference instead of appending, so earlier entries are gone
        /// unless the caller's lists still hold them.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            this.Results = results;
            this.Logs = logs;
            this.LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Resets the page and scroll position and turns scrolling back on. Results, logs and
        /// counters are kept.
        /// </summary>
        public void BackToFirstPage()
        {
            this.Page = 1;
            this.ScrollKe = 1;
            this.IsStopScroll = false;
        }

    }
}
