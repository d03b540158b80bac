/*
 * Lets the Crystal Reports cache work with the rptRawDataLatestPunch_AR report through
 * ICachedReport. Fixed getters give the caching, logon-sharing and timeout settings. CreateReport
 * returns a new report that shares this component's Site.
 */
namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    
    [ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
    public class CachedrptRawDataLatestPunch_AR : Component, ICachedReport {
        
        public CachedrptRawDataLatestPunch_AR() {
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            // Empty setter: assigning false still leaves IsCacheable returning true.
            set {
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            // Empty like the others, so ShareDBLogonInfo stays false.
            set {
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                // Uses the shared default timeout rather than a per-report TimeSpan.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        public virtual ReportDocument CreateReport() {
            rptRawDataLatestPunch_AR report = new rptRawDataLatestPunch_AR();
            
            // Copies the Site onto the report; a null Site is copied as null.
            report.Site = this.Site;
            
            return report;
        }
        
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            string key = null;
            // The request argument is ignored and null is returned as the key.
            return key;
        }
    }
}
