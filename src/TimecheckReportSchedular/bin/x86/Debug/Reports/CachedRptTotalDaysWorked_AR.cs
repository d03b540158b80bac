/*
 * Serves RptTotalDaysWorked_AR through the Crystal Reports cached report interface. Cache settings
 * come from getters that return constants, and CreateReport supplies the document to cache. Each
 * report it creates gets a fresh instance and inherits this component's Site.
 */
namespace TimecheckReportSchedular.bin.x86.Debug.Reports {
    
    
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedRptTotalDaysWorked_AR : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedRptTotalDaysWorked_AR() {
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            // The empty setter means IsCacheable stays true after any assignment.
            set {
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual bool ShareDBLogonInfo {
            get {
                // This returns false whatever value was last assigned.
                return false;
            }
            set {
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                // The timeout is the library's DEFAULT_TIMEOUT constant, and the empty setter
                // means it cannot be changed here.
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            RptTotalDaysWorked_AR rpt = new RptTotalDaysWorked_AR();
            // The Site assignment links the new report to the same site as this component. A
            // separate report object is returned on every call.
            rpt.Site = this.Site;
            return rpt;
        }
        
        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request) {
            // The request argument is unused, and no custom key is ever produced.
            string key = null;
            return key;
        }
    }
}
