/*
 * Exposes the Compensation_AR1 report to a report cache through ICachedReport. The cache reads the
 * constant settings below and asks CreateReport for a fresh document when needed. Setters accept
 * values but keep none, so every instance behaves the same.
 */
namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    using System.Drawing;
    
    
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedCompensation_AR1 : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedCompensation_AR1() {
        }
        
        /// <summary>
        /// Fixed at true. An assignment is silently dropped.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        /// Fixed at false whatever is assigned, so database logon details are not marked as shared.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            Compensation_AR1 report = new Compensation_AR1();
            // Copies the Site across so the newly built Compensation_AR1 sits in the same
            // container as this component. Each call returns a separate instance.
            report.Site = this.Site;
            return report;
        }
        
        /// <summary>
        /// The request is never read, and the result is null every time.
        /// </summary>
        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request) {
            string key = null;
            return key;
        }
    }
}
