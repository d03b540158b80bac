/*
 * Wraps the RptGeneralMonthlyAttendance report for Crystal Reports caching through ICachedReport.
 * CreateReport builds a fresh report document whenever one is needed. The three properties give
 * fixed answers that the cache can read. The class keeps no state of its own beyond the inherited
 * component Site, which it hands to each report it creates.
 */
#pragma warning disable 1591

namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    
    
    /// <summary>
    ///  Cached version of RptGeneralMonthlyAttendance.
    /// </summary>
    [global::System.Drawing.ToolboxBitmapAttribute(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedRptGeneralMonthlyAttendance : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedRptGeneralMonthlyAttendance() {
        }
        
        /// <summary>
        ///  Indicates if the report should be cached.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            // Returns true on every read; the empty setter below discards any assigned value.
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        ///  Indicates if the report should be shared.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                // Reads false no matter what was assigned.
                return false;
            }
            set {
            }
        }
        
        /// <summary>
        ///  The amount of time to cache the report.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual global::System.TimeSpan CacheTimeOut {
            get {
                // Returns the library's default timeout constant, not a per-report value.
                return global::CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        /// Creates a new report.
        /// </summary>
        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            // A new report object is built on each call, so callers never share one document.
            global::TimecheckReportSchedular.bin.x86.Debug.Reports.RptGeneralMonthlyAttendance report = new global::TimecheckReportSchedular.bin.x86.Debug.Reports.RptGeneralMonthlyAttendance();
            // Passing on Site links the report to this component's container; when this component
            // is unsited, the report gets null.
            report.Site = this.Site;
            return report;
        }
        
        /// <summary>
        /// Returns the customized cache key for this CachedReport
        /// </summary>
        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request) {
            string key = null;
            // The request argument is never read, so the key is null for every request.
            return key;
        }
    }
}

#pragma warning restore 1591
