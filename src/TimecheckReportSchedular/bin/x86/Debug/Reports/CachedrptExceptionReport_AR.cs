#pragma warning disable 1591

namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    
    
    /// <summary>
    ///  Cached version of rptExceptionReport_AR.
    /// </summary>
    [global::System.Drawing.ToolboxBitmapAttribute(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedrptExceptionReport_AR : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedrptExceptionReport_AR() {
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
            // The setter discards the assigned value, so the property always reports true.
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
            // The assigned value is ignored, so database logon information is never shared.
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
            // The assigned value is ignored, so the timeout stays at the library default.
            set {
            }
        }
        
        /// <summary>
        /// Creates a new report.
        /// </summary>
        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            // Each call builds a new rptExceptionReport_AR instance, so callers never share a
            // report document through this wrapper.
            global::TimecheckReportSchedular.bin.x86.Debug.Reports.rptExceptionReport_AR report = new global::TimecheckReportSchedular.bin.x86.Debug.Reports.rptExceptionReport_AR();
            // The report takes this component's site, so it sits in the same container as the
            // wrapper. The site is null when the wrapper was never sited.
            report.Site = this.Site;
            return report;
        }
        
        /// <summary>
        /// Returns the customized cache key for this CachedReport
        /// </summary>
        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request) {
            // Null means no customized cache key is supplied for any request.
            string key = null;
            return key;
        }
    }
}

#pragma warning restore 1591
