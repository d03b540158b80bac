#pragma warning disable 1591

namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    
    
    /// <summary>
    ///  Cached version of rptExceptionReport_Old.
    /// </summary>
    [global::System.Drawing.ToolboxBitmapAttribute(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedrptExceptionReport_Old : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedrptExceptionReport_Old() {
        }
        
        /// <summary>
        ///  Indicates if the report should be cached.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            // The setter discards the assigned value, so caching always stays enabled.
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
                return false;
            }
            // The assigned value is ignored, so logon information is never shared.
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
                return global::CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            // The assigned value is ignored, so the timeout is always the library default.
            set {
            }
        }
        
        /// <summary>
        /// Creates a new report.
        /// </summary>
        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            // Each call builds a new rptExceptionReport_Old instance. Callers never receive a
            // shared report document from this wrapper.
            global::TimecheckReportSchedular.bin.x86.Debug.Reports.rptExceptionReport_Old report = new global::TimecheckReportSchedular.bin.x86.Debug.Reports.rptExceptionReport_Old();
            // The report takes this component's site, which places it in the wrapper's container.
            // The site is null when the wrapper was never sited.
            report.Site = this.Site;
            return report;
        }
        
        /// <summary>
        /// Returns the customized cache key for this CachedReport
        /// </summary>
        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request) {
            // Null means no customized cache key is supplied, whatever the request holds.
            string key = null;
            return key;
        }
    }
}

#pragma warning restore 1591
