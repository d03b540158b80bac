using System;
using System.Data;
using System.Web;
using System.Resources;

/// <summary>
/// Summary description for HeaderInformation
/// </summary>
public class HeaderInformation
{

    public HeaderInformation()
    {
    }

    #region for report header
    /// <summary>
    /// creates the instance of the datatable for header of the report
    /// </summary>
    /// <returns>Header Data Table </returns>
    public DataTable CreateHeader()
    {
        // The column names and order must match the header fields that the report binds to. The
        // table is returned with no rows, so callers add the header row themselves.
        DataTable dtHeader = new DataTable();
        DataColumn dtCol = new DataColumn("Link", System.Type.GetType("System.Int32"));
        DataColumn dtHdr1 = new DataColumn("Hdr1", System.Type.GetType("System.String"));
        DataColumn dtHdr2 = new DataColumn("Hdr2", System.Type.GetType("System.String"));
        DataColumn dtAdd1 = new DataColumn("Address1", System.Type.GetType("System.String"));
        DataColumn dtAdd2 = new DataColumn("Address2", System.Type.GetType("System.String"));
        //For Displaying Report Name
        DataColumn dtRepName = new DataColumn("ReportName", System.Type.GetType("System.String"));
        DataColumn dtRepFromDate = new DataColumn("FromDate", System.Type.GetType("System.String"));
        DataColumn dtRepToDate = new DataColumn("ToDate", System.Type.GetType("System.String"));

        dtHeader.Columns.Add(dtCol);
        dtHeader.Columns.Add(dtHdr1);
        dtHeader.Columns.Add(dtHdr2);
        dtHeader.Columns.Add(dtAdd1);
        dtHeader.Columns.Add(dtAdd2);
        //For Displaying Report Name
        dtHeader.Columns.Add(dtRepName);
        dtHeader.Columns.Add(dtRepFromDate);
        dtHeader.Columns.Add(dtRepToDate);

        ///Accpt Change
        dtHeader.AcceptChanges();


        return dtHeader;

    }

    #endregion
}
