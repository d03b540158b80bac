/*
 * Wraps the TotalLateHoursListSummary report as a component that exposes fixed cache settings and
 * a factory, CreateReport, that builds a new report document tied to this component's site.
 */
namespace TimecheckReportSchedular.Reports {
    using System;
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using CrystalDecisions.ReportSource;
    using System.Drawing;

    
    
    /// <summary>
    /// Class representing cached report for TotalLateHoursListSummary.rpt
    /// </summary>
    [ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
    public class CachedTotalLateHoursListSummary : Component, ICachedReport {
        
        public CachedTotalLateHoursListSummary() {
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            // Assigned values are discarded, so IsCacheable always reads true.
            set {
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                // The timeout comes from the shared CachedReportConstants default, and the setter
                // below ignores assignments.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        public virtual ReportDocument CreateReport() {
            TotalLateHoursListSummary rpt = new TotalLateHoursListSummary();
            // Copies this component's Site onto each new report so the report shares the same
            // container context.
            rpt.Site = this.Site;
            return rpt;
        }
        
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Returns null for every request, so no request-specific part is added to the cache
            // key.
            string key = null;
            return key;
        }
    }
}
