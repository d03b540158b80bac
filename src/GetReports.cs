/*
 * Turns a report name and a comma-separated filter string into stored-procedure calls against SQL
 * Server and returns the results as DataSets, with helpers for email schedules, report headers,
 * date lookups and licence checks. Each query goes through GetString, GetConnection,
 * GetDataCommand and then GetDataSet or ExecuteCommand, so every call opens its own connection and
 * closes it when the fill or command ends. SelectReportData parses the filters into a Hashtable of
 * procedure parameters, keeps the from/to dates and the all-swipes type in instance fields, and
 * then picks a procedure by report name. For the shift-allocation report it reshapes
 * one-column-per-day rows into shift short names with TempShiftAllocation, GetDateMonthYear and
 * the shift lookup procedure. Those helpers read the date fields, so they only work after
 * SelectReportData has parsed the filters on the same instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;

/// <summary>
/// Returns Report Source
/// </summary>
public class GetReports
{
    string FromDate;
    string ToDate;
    int AllSwipesReportType = 0;


    public GetReports()
    {

    }

    #region Database Connection

    /// <summary>
    /// Supplies the connection string for every command built below, so a failure here surfaces in
    /// every data call.
    /// </summary>
    public static string GetString()
    {

        try
        {
            // Decrypted connection string
            return Cryptographys.Cryptography.GetDecryptedConnectionString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }




    /// <summary>
    /// Creates a SqlConnection object
    /// </summary>
    /// <returns>SqlConnection object with the decrypted connection string</returns>

    public static SqlConnection GetConnection()
    {

        try
        {

            SqlConnection conn = new SqlConnection(GetString());
            // A newly built SqlConnection starts closed, so this opens it. The connection is
            // returned open, and the caller owns closing it; GetDataSet and ExecuteCommand do this
            // in their finally blocks.
            if (conn.State != ConnectionState.Closed)
            {
                conn.Close();
            }
            else if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            return conn;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// This static method is used to create instance for salcommand object based on the parameter
    /// </summary>
    /// <param name="sql">Store procedure name of type string</param>
    /// <returns>A SqlCommand object</returns> overload method
    /// 
    public static SqlCommand GetDataCommand(string sql)
    {

        try
        {
            // The returned command already holds an open connection, which stays open until
            // whoever runs the command closes it.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = sql;
            // With CommandType.StoredProcedure, SqlClient binds parameters by name. This is why
            // the unordered Hashtable in the other overload can supply them.
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = GetConnection();
            return cmd;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// This static method is used to create instance for sqlcommand object based on the parameter
    /// </summary>
    /// <param name="sql">Store procedure name of type string</param>
    /// <param name="param">Parameter is of type Hashtable</param>
    /// <returns>A SqlCommand object</returns> overload method

    public static SqlCommand GetDataCommand(string sql, Hashtable param)
    {

        try
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = sql;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = GetConnection();
            // A null or empty table gives a command with no parameters, the same as the
            // one-argument overload.
            if (param != null)
            {
                if (param.Count > 0)
                {
                    // Each key becomes the parameter name exactly as written, so keys must carry
                    // the "@" prefix and spelling that the procedure declares.
                    foreach (string key in param.Keys)
                        cmd.Parameters.Add(new SqlParameter(key, param[key]));
                }
            }
            return cmd;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// This static method is used to create instance for dataset object based on the parameter
    /// </summary>
    /// <param name="sql">Store procedure name of type string</param>
    /// <returns>A Dataset object in the name of ds</returns>

    public static DataSet GetDataSet(string sql)
    {

        // The adapter is created outside the try so the finally block can reach its SelectCommand.
        SqlDataAdapter da = new SqlDataAdapter();
        try
        {
            DataSet ds = new DataSet();
            da.SelectCommand = GetDataCommand(sql);
            // Fill leaves open a connection that it did not open itself. The command arrives with
            // an open connection, so the finally block has to close it.
            da.Fill(ds);
            return ds;
        }
        catch (Exception ex)
        {

            throw ex;
        }
        finally
        {
            // Closes the connection that GetDataCommand opened, whether the fill succeeded or
            // failed.
            if (da.SelectCommand != null)
            {
                // SelectCommand is null only when GetDataCommand threw, and in that case no
                // connection came back to close.
                da.SelectCommand.Connection.Close();
                da.SelectCommand.Dispose();
            }
            da.Dispose();
        }
    }

    /// <summary>
    /// This static method is used to create instance for dataset object based on the parameter
    /// </summary>
    /// <param name="sql">Store procedure name of type string</param>
    /// <param name="param">Parameter is of type Hashtable</param>
    /// <returns>A Dataset object in the name of ds</returns>
    /// 

    public static DataSet GetDataSet(string sql, Hashtable param)
    {

        SqlDataAdapter da = new SqlDataAdapter();
        try
        {

            DataSet ds = new DataSet();
            // Same flow as the one-argument overload, with the Hashtable entries added as named
            // parameters.
            da.SelectCommand = GetDataCommand(sql, param);
            da.Fill(ds);
            return ds;
        }
        catch (Exception ex)
        {

            throw ex;

        }
        finally
        {
            // Closes the connection that GetDataCommand opened, whether the fill succeeded or
            // failed.
            if (da.SelectCommand != null)
            {
                da.SelectCommand.Connection.Close();
                da.SelectCommand.Dispose();
            }
            da.Dispose();
        }
    }
    #endregion

    public int ReturnAllSwiper()
    {

        // Returns the value that the last SelectReportData call parsed, or 0 before any call.
        return AllSwipesReportType;
    }

    #region Report Data Select Methods

    /// <summary>    
    /// This method is used to  get 
    ///  report data from database   for  Appropriate report view.        
    /// </summary>  
    /// <param name="Filters">This parameter is Filter Values.</param>    
    /// <param name="ReportName">Report name.</param> 
    /// <returns> Data Set </returns>    

    public DataSet SelectReportData(string Filters, string ReportName, string ReportType)
    {
        // This empty DataSet is what comes back when no case matches the report name, or when a
        // case's guard fails, such as a daily leave report without "@IntimationType".
        DataSet ReportSet = new DataSet();

        try
        {

            char[] splitter1 = { ',' };

            // Filters is a list of name=value pairs, such as "@EmpId=5,@Names=a~b". Commas
            // separate the pairs, so a comma inside a value is written as '~' and restored below,
            // giving "@Names" the value "a,b". A null Filters throws here.
            string[] filter = Filters.Split(splitter1);


            Hashtable hashtable1 = new Hashtable();
            // Limits the today-date substitution below to one "@fromDat" per call.
            bool DefaultDateInUse = true;

            foreach (String param in filter)
            {
                char[] HashTableSplitter = { '=' };
                // A pair without '=' has no hashParam[1], and reading it throws
                // IndexOutOfRangeException.
                string[] hashParam = param.Split(HashTableSplitter);
                // FromDate and ToDate keep the value as passed, before any substitution below.
                if (hashParam[0] == "@fromDat")
                    FromDate = hashParam[1];

                if (hashParam[0] == "@ToDat")
                    ToDate = hashParam[1];

                // The && terms run left to right, so any "@fromDat" is parsed with
                // Convert.ToDateTime in the current culture before the report name is checked. An
                // unparsable date therefore throws for every report. For names containing
                // "DailyReport-Daily", a from-date earlier than today is replaced by today's short
                // date string.
                if (hashParam[0] == "@fromDat" && Convert.ToDateTime(hashParam[1]) < Convert.ToDateTime(System.DateTime.Now.ToShortDateString()) && DefaultDateInUse && ReportName.Contains("DailyReport-Daily"))
                {
                    hashParam[1] = System.DateTime.Now.ToShortDateString();
                    hashParam[1] = hashParam[1].Replace('~', ',');
                    // Hashtable.Add throws ArgumentException on a duplicate key, so a parameter
                    // name repeated in Filters fails the whole call.
                    hashtable1.Add(hashParam[0], hashParam[1]);
                    DefaultDateInUse = false;
                }
                else if (hashParam[0] != "@AllSwipesReportType")
                {
                    hashParam[1] = hashParam[1].Replace('~', ',');
                    hashtable1.Add(hashParam[0], hashParam[1]);
                }

                else
                {
                    // A non-numeric value throws FormatException from Convert.ToInt32.
                    AllSwipesReportType = Convert.ToInt32(hashParam[1]);

                    // For types 2 and 4, "@Type" is set to that same number. Removing it first
                    // keeps Add from throwing when "@Type" was parsed earlier. A "@Type" pair
                    // placed after this one in Filters would still throw as a duplicate.
                    if (AllSwipesReportType == 2 || AllSwipesReportType == 4)
                    {
                        hashtable1.Remove("@Type");
                        hashtable1.Add("@Type", hashParam[1]);
                    }
                }


            }






            // Matching is exact and case-sensitive. An unknown name returns the empty DataSet
            // created above.
            switch (ReportName)
            {



                #region Report Weekly Work Hours


                case ("Report_WeeklyWorkHours"):
                    // Hashtable.Remove on a missing key does nothing, so this is harmless when the
                    // filters held no "@ReportType".
                    hashtable1.Remove("@ReportType");
                    ReportSet = GetDataSet("Proc_TA_RptWeeklyWorkHours", hashtable1);
                    break;


                #endregion

                #region Report Raw Data


                case ("Report_RawData"):
                    hashtable1.Remove("@ReportType");
                    ReportSet = GetDataSet("Proc_TA_rptRawData", hashtable1);
                    break;


                #endregion

                #region Report General Monthly Attendance

                case ("Report_GeneralMonthly_Attendance"):
                    ReportSet = GetDataSet("Proc_TA_RptGeneralMonthlyAttendance", hashtable1);
                    break;
                case ("DailyReport-DailyLeave"):
                    // Only runs when the filters supplied "@IntimationType". Its value is then
                    // overwritten with "P", so the caller's value never reaches the procedure.
                    if (hashtable1.Contains("@IntimationType"))
                    {
                        hashtable1["@IntimationType"] = "P";
                        ReportSet = GetDataSet("Proc_TA_RptDailyLeaves_email", hashtable1);
                    }
                    break;
                case ("DailyReport-DailyLeaveUnplanned"):
                    if (hashtable1.Contains("@IntimationType"))
                    {
                        // Same procedure as the case above, with "@IntimationType" forced to "U".
                        hashtable1["@IntimationType"] = "U";
                        ReportSet = GetDataSet("Proc_TA_RptDailyLeaves_email", hashtable1);
                    }
                    break;
                case ("DailyReport-DailyPermission"):
                    if (hashtable1.Contains("@IntimationType"))
                    {
                        // Add throws if the filters already produced "@Type". "@IntimationType" is
                        // then swapped out because the permission procedure takes "@Type" instead.
                        hashtable1.Add("@Type", "P");
                        hashtable1.Remove("@IntimationType");
                        ReportSet = GetDataSet("Proc_TA_RptDailyPermission_email", hashtable1);
                    }
                    break;
                case ("DailyReport-DailyPermissionUnplanned"):
                    if (hashtable1.Contains("@IntimationType"))
                    {
                        // Same swap as the planned case, with "@Type" set to "U".
                        hashtable1.Add("@Type", "U");
                        hashtable1.Remove("@IntimationType");
                        ReportSet = GetDataSet("Proc_TA_RptDailyPermission_email", hashtable1);
                    }
                    break;

                #endregion

                #region Report On Duty Entry

                case ("Report_OnDutyEntry"):
                    ReportSet = GetDataSet("Proc_TA_RptOnDutyEntry", hashtable1);
                    break;
                #endregion

                #region Report Absent

                case ("Report_Absent"):
                    ReportSet = GetDataSet("Proc_Ta_rptAbsent", hashtable1);
                    break;

                #endregion

                #region Report Early In

                // Both spellings of the report name run the same procedure.
                case ("Report_EarltEntry"):
                case ("Report_EarlyEntry"):
                    ReportSet = GetDataSet("Proc_TA_RptEarlyEntry", hashtable1);
                    break;

                #endregion

                #region Report Last In

                case ("Report_Late_Entry"):
                    ReportSet = GetDataSet("Proc_TA_RptLateIn", hashtable1);
                    break;
                case ("Report_Exception"):
                    ReportSet = GetDataSet("Proc_TA_RptException", hashtable1);
                    break;

                #endregion

                #region Report Early Out

                case ("Report_Early_Exit"):
                    ReportSet = GetDataSet("proc_TA_EarlyExit", hashtable1);
                    break;

                #endregion

                #region Report Last Out

                case ("Report_Late_Exit"):
                    ReportSet = GetDataSet("proc_TA_RptLateExit", hashtable1);
                    break;


                #endregion

                #region Report Leave


                case ("Report_Leave"):
                    // Only the string "0" picks the first procedure. Any other value, including
                    // null, picks the summary-details one.
                    if (ReportType == "0")
                    {
                        ReportSet = GetDataSet("Proc_TA_RptLeave", hashtable1);
                    }
                    else
                    {

                        ReportSet = GetDataSet("Proc_TA_Rpt_LeaveSummaryDetails", hashtable1);
                    }
                    break;
                #endregion

                #region Report All Swipes



                case ("Report_All_Swipes"):
                    // Values 0, 1, 2, 3 and 4 each map to a procedure, with 2 and 4 sharing one.
                    // Any other number leaves ReportSet empty.
                    if (AllSwipesReportType == 0)
                    {
                        ReportSet = GetDataSet("Proc_TA_RptMovementsEntry", hashtable1);
                    }
                    else if (AllSwipesReportType == 1)
                    {
                        ReportSet = GetDataSet("Proc_TA_RptMovementsEntry_FirstAndLast", hashtable1);
                    }
                    else if (AllSwipesReportType == 2 || AllSwipesReportType == 4)
                    {
                        ReportSet = GetDataSet("Proc_TA_RptMovementsEntryWithMatchedPunches", hashtable1);
                    }
                    else if (AllSwipesReportType == 3)
                    {
                        ReportSet = GetDataSet("Proc_TA_RptMovementsEntry_NotMatched", hashtable1);
                    }
                    break;





                #endregion

                #region Report Detailed Attendance

                case ("Report_Detailed_Attendance"):
                    ReportSet = GetDataSet("Proc_TA_RptDetailAttendanceDynamicNew", hashtable1);
                    break;
                #endregion

                #region Report Monthly Attendance

                case ("Report_Monthly_Attendance"):
                    // As in Report_Leave, only "0" selects the first procedure.
                    if (ReportType == "0")
                        ReportSet = GetDataSet("Proc_TA_RptMonthlyAttendance", hashtable1);
                    else
                        ReportSet = GetDataSet("Proc_TA_RptMonthlyAttendance_Detail", hashtable1);
                    break;
                #endregion

                #region Report Punctuality

                case ("Report_Punctuality"):
                    ReportSet = GetDataSet("proc_ta_rptPunctuality", hashtable1);
                    break;

                #endregion

                #region Report Permission

                case ("Report_Permission"):
                    ReportSet = GetDataSet("Proc_TA_RptPermission", hashtable1);
                    break;
                #endregion

                #region Report Discripancy

                case ("Report_Discrepancy"):
                    ReportSet = GetDataSet("proc_ta_RptDiscrepancy", hashtable1);
                    break;
                #endregion

                #region Report Manual Time Entry

                case ("Report_ManualTimeEntry"):
                    ReportSet = GetDataSet("Proc_TA_RptManualTimeEntry", hashtable1);
                    break;

                #endregion

                #region Report Monthly Summary

                case ("MustoRollReport"):
                    // The details procedure is run without "@Type", so that parameter is removed
                    // first. Remove is a no-op if it was never present.
                    if (ReportType == "0")
                    {
                        ReportSet = GetDataSet("Proc_TA_RptEmployeeInOutSummary", hashtable1);
                    }
                    else
                    {
                        hashtable1.Remove("@Type");
                        ReportSet = GetDataSet("Proc_TA_RptEmployeeInOutDetails", hashtable1);
                    }
                    break;
                #endregion

                #region Report Summary Report

                case ("Report_SummaryReport"):
                    ReportSet = GetDataSet("Proc_TA_RptHeadCountSummary", hashtable1);
                    break;
                #endregion

                #region Report Overtime

                case ("Report_Overtime"):
                    // Only the exact string "OTCompOff" takes the comp-off path, which drops
                    // "@SanctionType"; every other ReportType runs the overtime calculation with
                    // all parameters.
                    if (ReportType == "OTCompOff")
                    {
                        hashtable1.Remove("@SanctionType");
                        ReportSet = GetDataSet("Proc_TA_RptEmployeeCompOffStatus", hashtable1);
                    }
                    else
                    {
                        ReportSet = GetDataSet("proc_OtCalculation", hashtable1);
                    }
                    break;

                #endregion

                #region Report Less Hours Worked

                case ("Report_LessHoursWorked"):
                    ReportSet = GetDataSet("Proc_TA_RptLessHoursWorked", hashtable1);
                    break;

                #endregion

                #region Report Shift Not Allocated

                case ("Report_ShiftNotAllocated"):
                    ReportSet = GetDataSet("Proc_TA_RptShiftNotAllocated", hashtable1);
                    break;

                #endregion

                #region Report Count Factor Working Days

                case ("Report_CountFactor_WorkingDays"):
                    ReportSet = GetDataSet("Proc_TA_RptTotalWorkingDays", hashtable1);
                    break;


                #endregion

                #region Report Employee Shift Allocation

                case ("Report_Employee_Shift_Allocation"):
                    // The "0" path builds a shaped grid from two procedures. TempShiftAllocation
                    // runs first with the same parameters, then the main shift allocation
                    // procedure runs.
                    if (ReportType == "0")
                    {
                        DataTable tempTable = new DataTable();
                        // tempTable is null when the temporary procedure returned no rows. The
                        // empty table created on the line above is discarded either way.
                        tempTable = TempShiftAllocation(hashtable1);
                        ReportSet = GetDataSet("Proc_TA_RptShiftAllocation", hashtable1);

                        DataTable ShiftAllocationTable = new DataTable();


                        // There are three outcomes. If the main result is empty and the temp grid
                        // has rows, the temp grid is used as is. If both are empty, an empty table
                        // with no columns is added. Otherwise the main rows are shaped here and
                        // the temp rows are merged into them.
                        if ((ReportSet.Tables["Table"] == null || ReportSet.Tables["Table"].Rows.Count == 0) && (tempTable != null && tempTable.Rows.Count != 0))
                        {
                            ShiftAllocationTable = tempTable;
                        }
                        else if ((ReportSet.Tables["Table"] == null || ReportSet.Tables["Table"].Rows.Count == 0) && (tempTable == null || tempTable.Rows.Count == 0))
                        {
                        }
                        else
                        {
                            #region Monthly Shift

                            // Creating Table for Shift Allocation Report




                            int fromDay = 0;
                            int fromMonth = 0;
                            int fromYear = 0;
                            int toMonth = 0;
                            int toDay = 0;
                            int toYear = 0;
                            DataTable dtRef = new DataTable();

                            // The result is expected to have two rows, row 0 for the from-date and
                            // row 1 for the to-date, each with year, month and day in columns 0 to
                            // 2. With zero rows all six stay 0 and no day skipping happens. A
                            // single row makes Rows[1] throw.
                            dtRef = GetDateMonthYear(FromDate, ToDate);

                            if (dtRef.Rows.Count > 0)
                            {
                                fromDay = Convert.ToInt32(dtRef.Rows[0][2]);
                                fromMonth = Convert.ToInt32(dtRef.Rows[0][1]);
                                fromYear = Convert.ToInt32(dtRef.Rows[0][0]);
                                toMonth = Convert.ToInt32(dtRef.Rows[1][1]);
                                toDay = Convert.ToInt32(dtRef.Rows[1][2]);
                                toYear = Convert.ToInt32(dtRef.Rows[1][0]);
                            }
                            int rows = 0;

                            DataTable dtShift = new DataTable();
                            DataSet dsShift = new DataSet();
                            Hashtable htable = new Hashtable();
                            // The lookup table supplies Shift_Id and Shift_ShortName. htable is
                            // empty, so the procedure is called with no parameters.
                            dsShift = GetDataSet("Proc_TA_GetShiftShortName", htable);
                            dtShift = dsShift.Tables[0];
                            #region Column Creation
                            // Source columns 0 to 3 are name, id, year and month, and column
                            // Count-5 is gender. The columns between them are days, and the last
                            // four source columns are not copied. With 40 source columns the loop
                            // runs 0 to 35: indexes 4 to 34 get the names "1" to "31", and 35
                            // becomes "Gender".
                            for (int columnCount = 0; columnCount <= ReportSet.Tables[0].Columns.Count - 5; columnCount++)
                            {

                                if (columnCount == 0)
                                    ShiftAllocationTable.Columns.Add("Employee Name");
                                else if (columnCount == 1)
                                    ShiftAllocationTable.Columns.Add("Employee Id");
                                else if (columnCount == 2)
                                    ShiftAllocationTable.Columns.Add("Year");
                                else if (columnCount == 3)
                                    ShiftAllocationTable.Columns.Add("Month");
                                else if (columnCount == ReportSet.Tables[0].Columns.Count - 5)
                                    ShiftAllocationTable.Columns.Add("Gender");
                                else
                                    ShiftAllocationTable.Columns.Add((columnCount - 3).ToString());
                            }
                            #endregion
                            foreach (DataRow rw in ReportSet.Tables[0].Rows)
                            {
                                rows++;
                                // The output table only grows here, so rows-1 is always the index
                                // of the row just added.
                                ShiftAllocationTable.Rows.Add();

                                for (int j = 0; j <= ReportSet.Tables[0].Columns.Count - 5; j++)
                                {
                                    // In the row for the start month and year, j jumps from 4 to
                                    // fromDay+3, so days before the start date stay empty. With
                                    // fromDay 10, j becomes 13, which is the column named "10".
                                    if (j == 4 && Convert.ToInt32(rw["Month"]) == fromMonth)
                                    {
                                        if (Convert.ToInt32(rw["Year"]) == fromYear)
                                            j = fromDay + 3;
                                    }


                                    // Each day cell is compared as a string with every Shift_Id. A
                                    // match writes the short name, and -1 writes "Off". Any other
                                    // value leaves the cell DBNull.
                                    if (j > 3 && j < ReportSet.Tables[0].Columns.Count - 5)
                                    {
                                        foreach (DataRow rw1 in dtShift.Rows)
                                        {
                                            if (rw[j].ToString() == rw1["Shift_Id"].ToString())
                                            {
                                                ShiftAllocationTable.Rows[rows - 1][j] = rw1["Shift_ShortName"];
                                            }
                                            else if (rw[j].ToString() == "-1")
                                            {
                                                ShiftAllocationTable.Rows[rows - 1][j] = "Off";
                                            }
                                        }
                                    }
                                    else if (j == 3)
                                    {
                                        // Uses the en-US culture so the month name does not depend
                                        // on the server's culture. For example, 3 becomes "March".
                                        System.Globalization.DateTimeFormatInfo format = new System.Globalization.CultureInfo("en-US", true).DateTimeFormat;
                                        string month = format.GetMonthName(Convert.ToInt32(rw[j].ToString()));
                                        ShiftAllocationTable.Rows[rows - 1][j] = month;
                                    }
                                    else if (j == ReportSet.Tables[0].Columns.Count - 5)
                                    {
                                        // Gender is read by column name rather than by position.
                                        ShiftAllocationTable.Rows[rows - 1][j] = rw["Gender"];
                                    }
                                    else
                                        ShiftAllocationTable.Rows[rows - 1][j] = rw[j];
                                    // In the row for the end month and year, once day toDay has
                                    // been written, j is set to Count-6, so the loop increment
                                    // lands on the gender column and later days stay empty. With
                                    // 40 columns and toDay 20, the jump happens after j=23 and the
                                    // next cell written is 35.
                                    if ((toDay + 3 == j) && Convert.ToInt32(rw["Month"]) == toMonth && Convert.ToInt32(rw["Year"]) == toYear)
                                        j = ReportSet.Tables[0].Columns.Count - 6;

                                }
                            }
                            // The merge matches rows on Employee Id, Year and Month as strings.
                            // Both tables hold the month name by now, so they compare
                            // consistently.
                            bool rowExists = false;
                            if (tempTable != null)
                            {
                                foreach (DataRow rwTemp in tempTable.Rows)
                                {
                                    rowExists = false;
                                    foreach (DataRow rwFinal in ShiftAllocationTable.Rows)
                                    {
                                        if (rwTemp["Employee Id"].ToString() == rwFinal["Employee Id"].ToString() && rwTemp["Year"].ToString() == rwFinal["Year"].ToString() && rwTemp["Month"].ToString() == rwFinal["Month"].ToString())
                                        {
                                            rowExists = true;
                                            // Indexing rwFinal by tempTable's column positions
                                            // relies on both grids having the same column layout,
                                            // which holds when both procedures return the same
                                            // number of columns.
                                            for (int j = 0; j <= tempTable.Columns.Count - 1; j++)
                                            {
                                                if (j > 3)
                                                {
                                                    // A temp cell that is empty or "0" keeps the main
                                                    // table's value. Any other value, including one in
                                                    // the gender column, overwrites it.
                                                    if (rwTemp[j].ToString() == "0" || rwTemp[j].ToString() == "")
                                                    { }
                                                    else
                                                    {
                                                        rwFinal[j] = rwTemp[j];
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (!rowExists)
                                    {
                                        // Temp rows with no matching employee, year and month are
                                        // appended to the final grid.
                                        ShiftAllocationTable.ImportRow(rwTemp);
                                    }
                                }
                            }

                            #endregion


                        }
                        // The shaped grid is added after the procedure's own tables, so callers
                        // find it at the last index of ReportSet.Tables.
                        ReportSet.Tables.Add(ShiftAllocationTable);

                    }
                    else
                    {

                        // Any ReportType other than "0" runs the not-allocated procedure without
                        // "@Religion". Otherwise it uses the same parameters as the
                        // Report_ShiftNotAllocated case.
                        hashtable1.Remove("@Religion");
                        ReportSet = GetDataSet("Proc_TA_RptShiftNotAllocated", hashtable1);

                    }
                    break;


                #endregion

                #region Multi Lingual
                // Both report names run the same procedure.
                case ("Report_FirstInPunchDifference"):
                case ("System_MultiLingual"):
                    ReportSet = GetDataSet("Proc_TA_RptFirstInPunchDifference_email", hashtable1);
                    break;


                #endregion


            }






        }
        catch (Exception ex)
        {
            // On any failure the exception goes to the caller, so a partly filled ReportSet is
            // never returned.
            throw ex;
        }
        return ReportSet;
    }
    /// <summary>
    /// Returns null when the temporary procedure gives no rows. An exception is passed on to
    /// the caller, so no partly built table is returned.
    /// </summary>
    private DataTable TempShiftAllocation(Hashtable htable)
    {
        // The result is shaped the same way as the main branch of SelectReportData. The only
        // difference is where the date parts come from.
        DataTable tempTable = new DataTable();
        try
        {
            DataSet tempDs = new DataSet();
            tempDs = GetDataSet("Proc_TA_RptTempShiftAllocation", htable);

            if (tempDs.Tables["Table"] == null || tempDs.Tables["Table"].Rows.Count == 0)
            {
                tempTable = null;
            }
            else
            {


                // The date parts come from parsing FromDate and ToDate with DateTime.Parse in the
                // current culture, not from GetDateMonthYear. A null FromDate or ToDate throws
                // here.
                int fromDay = DateTime.Parse(FromDate).Day;
                int fromMonth = DateTime.Parse(FromDate).Month;
                int fromYear = DateTime.Parse(FromDate).Year;
                int toMonth = DateTime.Parse(ToDate).Month;
                int toDay = DateTime.Parse(ToDate).Day;
                int toYear = DateTime.Parse(ToDate).Year;
                int rows = 0;

                DataTable dtShift = new DataTable();
                DataSet dsShift = new DataSet();
                // Reassigning the parameter creates a fresh, empty table for the lookup call. The
                // caller's Hashtable is not changed.
                htable = new Hashtable();
                dsShift = GetDataSet("Proc_TA_GetShiftShortName", htable);
                dtShift = dsShift.Tables[0];

                //Creating Table for ShiftAllocation Report
                #region Column Creation
                for (int columnCount = 0; columnCount <= tempDs.Tables[0].Columns.Count - 5; columnCount++)
                {
                    // Same column layout as the grid in SelectReportData: four fixed columns, then
                    // the day numbers, then Gender.
                    if (columnCount == 0) tempTable.Columns.Add("Employee Name");
                    else if (columnCount == 1) tempTable.Columns.Add("Employee Id");
                    else if (columnCount == 2) tempTable.Columns.Add("Year");
                    else if (columnCount == 3) tempTable.Columns.Add("Month");
                    else if (columnCount == tempDs.Tables[0].Columns.Count - 5) tempTable.Columns.Add("Gender");
                    else tempTable.Columns.Add((columnCount - 3).ToString());
                }
                #endregion

                foreach (DataRow rw in tempDs.Tables[0].Rows)
                {
                    rows++;
                    tempTable.Rows.Add();
                    for (int j = 0; j <= tempDs.Tables[0].Columns.Count - 5; j++)
                    {
                        // Days before the start date are skipped in the first month's row, using
                        // the same jump as the main grid.
                        if (j == 4 && Convert.ToInt32(rw["Month"]) == fromMonth)
                        {
                            if (Convert.ToInt32(rw["Year"]) == fromYear)
                                j = fromDay + 3;
                        }
                        if (j > 3 && j < tempDs.Tables[0].Columns.Count - 5)
                        {

                            foreach (DataRow rw1 in dtShift.Rows)
                            {
                                // Same string comparison against Shift_Id, with -1 written as
                                // "Off" and unmatched values left empty.
                                if (rw[j].ToString() == rw1["Shift_Id"].ToString())
                                {
                                    tempTable.Rows[rows - 1][j] = rw1["Shift_ShortName"];
                                }
                                else if (rw[j].ToString() == "-1")
                                {
                                    tempTable.Rows[rows - 1][j] = "Off";
                                }
                            }
                        }
                        else if (j == 3)
                        {
                            System.Globalization.DateTimeFormatInfo format = new System.Globalization.CultureInfo("en-US", true).DateTimeFormat;
                            string month = format.GetMonthName(Convert.ToInt32(rw[j].ToString()));
                            tempTable.Rows[rows - 1][j] = month;
                        }
                        else if (j == tempDs.Tables[0].Columns.Count - 5)
                        {
                            tempTable.Rows[rows - 1][j] = rw["Gender"];
                        }
                        else tempTable.Rows[rows - 1][j] = rw[j];
                        // Stops filling day cells after toDay in the last month's row and jumps to
                        // the gender column.
                        if ((toDay + 3 == j) && Convert.ToInt32(rw["Month"]) == toMonth && Convert.ToInt32(rw["Year"]) == toYear)
                            j = tempDs.Tables[0].Columns.Count - 6;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return tempTable;
    }

    public DataSet getHeader(int id)
    {

        DataSet headerSet = new DataSet();
        try
        {
            // An id of 0 skips the query and returns a DataSet with one empty table, so callers
            // that read Tables[0] still find a table.
            if (id != 0)
            {
                Hashtable htable1 = new Hashtable();
                htable1.Add("@LevelId", id);
                headerSet = GetDataSet("Proc_TA_Rpt_header_email", htable1);
            }
            else
            {
                headerSet.Tables.Add();//create blank table
            }

        }
        catch (Exception ex)
        {

            throw ex;
        }

        return headerSet;
    }

    /// <summary>
    /// Runs a procedure with no parameters and returns its first result as a table of the given
    /// name.
    /// </summary>
    public DataTable ExecuteQuery(string procedure, string tableName)
    {
        try
        {
            // If the procedure returns no result set, Tables[0] throws. The returned table still
            // belongs to the DataSet that GetDataSet filled.
            DataTable table = GetDataSet(procedure).Tables[0];
            table.TableName = tableName;
            return table;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Returns 1 when the licence holds the page, else 0.
    /// </summary>
    public int CheckPageExistsInLicense(int pageId)
    {
        try
        {
            Hashtable htPage = new Hashtable();
            htPage.Add("@PageId", pageId);
            DataSet dsPage = GetDataSet("Proc_OL_CheckPageExistsInLicense", htPage);
            // Only the row count of the first result set matters here. Its content is ignored.
            return dsPage.Tables.Count > 0 && dsPage.Tables[0].Rows.Count > 0 ? 1 : 0;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public DataSet getMinLevel()
    {
        DataSet headerSet1 = new DataSet();
        try
        {
            // The procedure takes no parameters, so the one-argument GetDataSet overload is used.
            headerSet1 = GetDataSet("Proc_TA_getMinimumLevel");
        }
        catch (Exception ex)
        {

            throw ex;
        }

        return headerSet1;
    }
    public DataSet SelectTotalWorkingDays(string SelectedMonth, string SelectedYear)
    {
        DataSet WorkingDaysDataSet = new DataSet();
        Hashtable htabTotalWorkDays = new Hashtable();
        // Month and year are passed as the strings given. Any conversion is left to the procedure.
        htabTotalWorkDays.Add("@SelectedMonth", SelectedMonth);
        htabTotalWorkDays.Add("@SelectedYear", SelectedYear);
        WorkingDaysDataSet = GetDataSet("Proc_TA_SelectWorkingDays", htabTotalWorkDays);
        return WorkingDaysDataSet;
    }


    #endregion


    #region Email Schedule

    public DataSet GetEmailSchedule(string Frequency)
    {
        try
        {
            DataSet dsEmail = new DataSet();
            Hashtable htEmail = new Hashtable();
            // The frequency string is passed straight to the procedure as "@Frequency".
            htEmail.Add("@Frequency", Frequency);
            dsEmail = GetDataSet("Proc_TA_GetEmailSchedule", htEmail);

            return dsEmail;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    public DataSet GetEmailIdsForSendingEmail(int ScheduleId)
    {
        try
        {
            DataSet dsEmailIds = new DataSet();
            Hashtable htEmailIds = new Hashtable();
            // Fetches the schedule row and its recipients by the schedule id.
            htEmailIds.Add("@ScheduleId", ScheduleId);
            dsEmailIds = GetDataSet("Proc_TA_SelectEmailScheduleBasedOnId", htEmailIds);

            return dsEmailIds;

        }
        catch (Exception ex)
        {

            throw ex;
        }
    }
    public DataSet GetDates(string ScheduleBasis, int DateFrom, int DateTo)
    {
        try
        {
            DataSet dsRefDates = new DataSet();
            Hashtable htGetDates = new Hashtable();
            // Each argument is passed to the "GetDatetime" procedure as a named parameter. The
            // returned dates are not checked here.
            htGetDates.Add("@ScheduleBasis", ScheduleBasis);
            htGetDates.Add("@DateFrom", DateFrom);
            htGetDates.Add("@DateTo", DateTo);
            dsRefDates = GetDataSet("GetDatetime", htGetDates);
            return dsRefDates;
        }
        catch (Exception ex)
        {

            throw ex;
        }
    }
    public DataSet GetMailConfiguration()
    {
        try
        {
            DataSet dsConfiguration = new DataSet();
            // The procedure takes no parameters and its DataSet is returned unchanged.
            dsConfiguration = GetDataSet("Proc_TA_GetMailConfiguration");
            return dsConfiguration;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    /// <summary>
    /// Runs a procedure that returns no rows. It closes and disposes the connection that
    /// GetDataCommand opened, whether the command succeeded or failed.
    /// </summary>
    public static void ExecuteCommand(string sql, Hashtable param)
    {

        // cmd starts as null, so the finally block skips cleanup when GetDataCommand throws before
        // any connection was returned.
        SqlCommand cmd = null;
        try
        {
            cmd = GetDataCommand(sql, param);

            // The affected-row count returned by ExecuteNonQuery is discarded.
            cmd.ExecuteNonQuery();

        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (cmd != null)
            {
                // The connection is closed and disposed before the command itself, because
                // GetDataCommand opened it for this command alone.
                cmd.Connection.Close();
                cmd.Connection.Dispose();
                cmd.Dispose();
            }
        }
    }
    public void InsertEmailScheduleStatus(int ScheduleId, string DurationFrom, string DurationTo, string SentDate, int Status)
    {
        try
        {
            Hashtable htEmailStatus = new Hashtable();
            // The duration and sent dates go as strings, so the procedure must accept whatever
            // format the caller uses.
            htEmailStatus.Add("@ScheduleId", ScheduleId);
            htEmailStatus.Add("@DurationFrom", DurationFrom);
            htEmailStatus.Add("@DurationTo", DurationTo);
            htEmailStatus.Add("@SentDate", SentDate);
            htEmailStatus.Add("@Status", Status);

            ExecuteCommand("Proc_TA_InsertEmailScheduleStatus", htEmailStatus);

        }
        catch (Exception ex)
        {
            throw ex;
        }

    }
    #endregion
    public DataSet Select_DateandTimeFormat()
    {
        DataSet headerSet = new DataSet();
        try
        {
            // Runs a procedure with no parameters and passes any exception to the caller.
            headerSet = GetDataSet("Proc_TA_DateandTimeFormat");
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return headerSet;
    }

    public DataSet SelectParentLevelId()
    {
        DataSet headerSet = new DataSet();
        try
        {
            // Same pattern as Select_DateandTimeFormat, with a different procedure.
            headerSet = GetDataSet("Proc_TA_GetParentLevelId");
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return headerSet;
    }

    //to find active language
    public DataSet GetActiveLanguage()
    {
        DataSet headerSet = new DataSet();
        try
        {
            // The procedure is called with no parameters and its whole DataSet is returned.
            headerSet = GetDataSet("GetActiveLanguage");
        }
        catch (Exception ex)
        {

            throw ex;
        }

        return headerSet;
    }

    public DataTable GetDatesWithFormat(string from, string to)
    {
        try
        {
            DataSet FromToDates = new DataSet();
            Hashtable htableFromTo = new Hashtable();
            htableFromTo.Add("@From", from);
            htableFromTo.Add("@To", to);

            FromToDates = GetDataSet("Proc_TA_GetDatesWithFormat", htableFromTo);
            // Only the first result set is returned. If the procedure returns none, this throws.
            return FromToDates.Tables[0];
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// SelectReportData reads this table's rows 0 and 1, columns 0 to 2, as year, month and day for
    /// the from-date and to-date.
    /// </summary>
    public DataTable GetDateMonthYear(string from, string to)
    {
        try
        {
            DataSet FromToDates = new DataSet();
            Hashtable htableFromTo = new Hashtable();
            htableFromTo.Add("@From", from);
            htableFromTo.Add("@To", to);

            FromToDates = GetDataSet("GetDateMonthYear", htableFromTo);
            return FromToDates.Tables[0];
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    public DataTable GetDateMonth(string from, string to)
    {
        try
        {
            DataSet FromToDates = new DataSet();
            Hashtable htableFromTo = new Hashtable();
            // This procedure's parameters are named "@FromDate" and "@ToDate", unlike "@From" and
            // "@To" in the two methods above. Binding is by name, so the names must match what the
            // procedure declares.
            htableFromTo.Add("@FromDate", from);
            htableFromTo.Add("@ToDate", to);

            FromToDates = GetDataSet("GetDateMonth", htableFromTo);
            return FromToDates.Tables[0];
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public DataSet GetSampleWeekDays(int Frequency, string DayFrom, string DayTo, int dateFrom, int dateTo)
    {
        try
        {
            DataSet SampleWeekDays = new DataSet();
            Hashtable htableFromTo = new Hashtable();
            // All five values go to the procedure as named parameters. The day names are strings
            // and the date bounds are integers.
            htableFromTo.Add("@Frequency", Frequency);
            htableFromTo.Add("@DayFrom", DayFrom);
            htableFromTo.Add("@DayTo", DayTo);

            htableFromTo.Add("@dateFrom", dateFrom);
            htableFromTo.Add("@dateTo", dateTo);

            SampleWeekDays = GetDataSet("Proc_Ta_GetWeekDaysForEmailBasedOnConfiguration", htableFromTo);
            return SampleWeekDays;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}
