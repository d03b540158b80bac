/*
 * Runs as a Windows service that wakes on a timer, checks a decrypted licence expiry date, and
 * then mails approval reminders and scheduled attendance reports. Each tick goes from
 * timer_Elapsed to ProcessData, then to GetLeaveReminder for the reminders, then to
 * GetEmailSchedule for the Daily, Weekly and Monthly schedules in that order. GetEmailSchedule
 * works out each schedule's date range and passes it to LoadReport. LoadReport fills a Crystal
 * Reports document and either exports it as a file attachment through EmailSendWithAttachment or
 * mails a link built by LinkCreation, usually recording a status row for the schedule. Every mail
 * leaves through TriggerMail and SendMail, which read the SMTP settings from the database and fill
 * the {Report Name}, {Schedule Name}, {Duration} and {Created By} placeholders from instance
 * fields, so GetEmailSchedule must set those fields before it calls LoadReport.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Net;
using System.Configuration;
using System.Net.Mail;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Collections;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using Cryptographys;
using TimecheckReportSchedularService;

namespace TimecheckReportSchedular
{
    public partial class EmailSchedular : ServiceBase
    {

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. Each run of timer_Elapsed,
        /// and everything it calls, therefore happens away from the thread that handles service
        /// start and stop requests. The culture that timer_Elapsed sets applies only to the pool
        /// thread that happens to run that tick.
        /// </summary>
        public System.Timers.Timer timer;
        //Global variable declaration.
        private long gintTimerInterval = 0;
        /// <summary>
        /// Shared by timer_Elapsed and ProcessData for the licence queries and the date and time
        /// format lookup. The reminder, schedule, mail and report methods each create their own
        /// GetReports instance or call its static members, so they never touch this field.
        /// </summary>
        GetReports objGetReports = new GetReports();
        /// <summary>
        /// Shared state between methods. GetEmailSchedule sets ReportName1, ScheduleName, CreatedBy
        /// and Duration for each schedule just before LoadReport runs, LoadReport may rename
        /// ReportName1 for the late and early entry family, and TriggerMail reads all four to fill
        /// placeholders. ExePath is rebuilt on every ProcessData run and prefixes every .rpt file
        /// name. strAppID is emptied for each row by the two PrepareBodyContent methods and
        /// collects the ids they record.
        /// </summary>
        string ReportName1 = string.Empty, ScheduleName = string.Empty, CreatedBy = string.Empty, Duration = string.Empty, ExePath = string.Empty, strAppID = string.Empty;
        /// <summary>
        /// Set only by the MustoRollReport branch, on each call.
        /// </summary>
        string strMonth, strYear, strDay, strFromDate;
        /// <summary>
        /// Rebuilt on every tick in timer_Elapsed and set as the running thread's culture. Date
        /// conversions that pass no provider, such as those in GetEmailSchedule, depend on it, so
        /// they read and write month-first dates and a 12-hour clock. The field is static, so every
        /// instance of the service class shares it.
        /// </summary>
        private static CultureInfo CI;
        /// <summary>
        /// Replaced for each schedule by the result of GetDatesWithFormat in GetEmailSchedule. Only
        /// row 0 is read, with column 0 as the formatted from date and column 1 as the formatted to
        /// date.
        /// </summary>
        DataTable dsDateFormat = new DataTable();

        /// <summary>
        /// Reads the timer interval, wires the Elapsed handler and makes sure the event log source
        /// exists before any entry is written. This runs when the service object is created, before
        /// OnStart, so a failure here keeps the service from being created at all.
        /// </summary>
        public EmailSchedular()
        {
            // InitializeComponent creates eventLog1, and the Source and Log settings at the end of
            // this constructor configure it, so this call must come first. Without it, those two
            // assignments would throw a NullReferenceException.
            InitializeComponent();

            // The TimerInterval key must be present. AppSettings returns null for a missing key,
            // and ToString on that null throws, failing the constructor. A key that is present but
            // empty falls back to the default below.
            if (ConfigurationSettings.AppSettings["TimerInterval"].ToString() != string.Empty)
            {
                // The value is in milliseconds, as System.Timers.Timer expects, so a setting of
                // 300000 gives a five-minute interval. A value that is not a whole number makes
                // Convert.ToInt64 throw, which fails the constructor.
                gintTimerInterval = Convert.ToInt64(ConfigurationSettings.AppSettings["TimerInterval"].ToString());
            }
            else
            {
                // The default used when the key is present but empty.
                gintTimerInterval = 120000;
            }

            // The long is passed to the Timer(double) constructor. AutoReset keeps its default of
            // true, so the timer would keep firing while a run is still going if timer_Elapsed did
            // not stop it first.
            timer = new System.Timers.Timer(gintTimerInterval);

            //Timer of 2 min. i.e 120000
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);

            //Log Error
            if (!EventLog.SourceExists("TC2.7.0ReportSchedularLogSource"))
            {
                // Creating an event source needs administrative rights, so the service account
                // must have them the first time the service starts. WriteErrorToEventLog repeats
                // the same existence check before each write, so a source removed while the
                // service runs is created again there.
                EventLog.CreateEventSource("TC2.7.0ReportSchedularLogSource", "TC2.7.0ReportSchedularLog");                    
            }
            
            // eventLog1 is tied to the same source and log that WriteErrorToEventLog writes to
            // through the static EventLog.WriteEntry, so entries from both paths land in the one
            // log.
            eventLog1.Source = "TC2.7.0ReportSchedularLogSource";
            eventLog1.Log = "TC2.7.0ReportSchedularLog";
        }

        /// <summary>
        /// Starting the timer is the only start-up work. System.Timers.Timer raises its first
        /// Elapsed event one full interval after Start, so the first reminders and reports go out
        /// one interval after the service starts, not at once.
        /// </summary>
        protected override void OnStart(string[] args)
        {

            try
            {
                timer.Start();
            }
            catch (Exception ex)
            {
                // The failure is written twice: once through eventLog1 with just the exception
                // message, and once through WriteErrorToEventLog with the caller's file and line
                // in front.
                eventLog1.WriteEntry(ex.Message);
                WriteErrorToEventLog("OnStart : ", "OnStart ---> " + ex.Message);
                // An exception leaving OnStart makes the service controller report that the
                // service failed to start.
                throw ex;
            }
        }

        /// <summary>
        /// Stops further ticks. A run already inside timer_Elapsed is not waited for and goes on to
        /// its end.
        /// </summary>
        protected override void OnStop()
        {
            timer.Stop();
        }

        private void eventLog1_EntryWritten(object sender, EntryWrittenEventArgs e)
        {

        }

        private void timer_Elapsed(object source, ElapsedEventArgs e)
        {
            // Stopping first keeps a second tick from starting while this run is still querying
            // the database and sending mail. The finally block at the end restarts the timer, so
            // the interval is counted from the end of one run to the start of the next.
            timer.Stop();

            try
            {
                // A fresh culture is built on every tick and given to the current thread. Elapsed
                // may run on a different pool thread each time, and a culture set on an earlier
                // tick would not follow the work to the new thread.
                CI = new CultureInfo("en-us");
                // Every date pattern is month-first, and the time patterns have no seconds.
                // DateTime.ToString with this culture uses the general pattern, which is the short
                // date followed by the long time. A time of 14:05:37 is therefore written as 02:05
                // PM after the date, and the seconds are lost.
                CI.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
                CI.DateTimeFormat.LongDatePattern = "MM/dd/yyyy";
                CI.DateTimeFormat.ShortTimePattern = "hh:mm tt";
                CI.DateTimeFormat.LongTimePattern = "hh:mm tt";
                // The full date-time pattern is set to a date only, so the F format string gives
                // no time with this culture.
                CI.DateTimeFormat.FullDateTimePattern = "MM/dd/yyyy";
                Thread.CurrentThread.CurrentCulture = CI;

                //To check license expiry
                DataTable dt = new DataTable();
                // The expiry date is read from the first column of the first row. Any further rows
                // or columns in the result are ignored.
                dt = objGetReports.ExecuteQuery("Proc_OL_SelectLicenseExpiryDate", "TA_Tbl_LIC_Details");
                if (dt.Rows.Count > 0)
                {
                    string licenseExpiryDate = string.Empty;
                    licenseExpiryDate = dt.Rows[0][0].ToString();
                    // The Cryptography helper turns the stored value back into text. That text
                    // must parse as MM/dd/yyyy under CI once the time is appended. A value in
                    // another layout makes Convert.ToDateTime below throw, which ends the tick in
                    // the catch without running ProcessData.
                    licenseExpiryDate = Cryptographys.Cryptography.Decrypt_BioStar(licenseExpiryDate, "");

                    //To enable reports even on expiry day
                    licenseExpiryDate = licenseExpiryDate + " 23:59:00";

                    // Both sides are parsed with CI. The current time is first formatted with CI,
                    // which drops the seconds, and is then parsed back. The test is a strict
                    // greater-than, so reports still run at 23:58 on the expiry day. From 23:59
                    // the two values are equal or later, and the licence counts as expired.
                    if (Convert.ToDateTime(licenseExpiryDate, CI) > Convert.ToDateTime(Convert.ToString(DateTime.Now, CI)))
                    {
                        ProcessData();
                    }
                    else
                    {
                        // Nothing is sent once the licence has expired. The message is logged on
                        // every tick, so an expired licence adds one event log entry per interval.
                        WriteErrorToEventLog("License expired", "License expired: Contact System Administrator.");
                    }
                }
                else
                {
                    //Execute the service if there is no license
                    ProcessData();
                }
            }
            catch (Exception ex)
            {
                // The message is logged and then rethrown. System.Timers.Timer swallows exceptions
                // thrown from an Elapsed handler, so the rethrow does not stop the service, and
                // the finally block still restarts the timer.
                WriteErrorToEventLog("timer_Elapsed : ", "timer_Elapsed -->" + ex.Message);
                throw ex;
            }
            finally
            {
                // Restarting here, rather than at the end of the try block, means a run that
                // failed or found an expired licence still schedules the next tick.
                timer.Start();
            }
        }

        /// <summary>
        /// Runs one cycle's work in a fixed order: reminders first, then the Daily, Weekly and
        /// Monthly schedules. An exception in any step leaves this method and skips the steps after
        /// it until the next tick.
        /// </summary>
        private void ProcessData()
        {
            try
            {
                int licenseCheck = 0;
                // CheckPageExistsInLicense(185) decides whether the reminder mails run at all.
                // Only a return value of 1 enables them, and any other value skips straight to the
                // schedules.
                licenseCheck = objGetReports.CheckPageExistsInLicense(185);
                if (licenseCheck == 1)
                {
                    GetLeaveReminder();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            DataSet ds = new DataSet();
            // Row 0 of the first table supplies the DateFormat and TimeFormat strings given to
            // every schedule, and from there to the DtFormat and TimeFormat report parameters. An
            // empty table makes the Daily call below throw at Rows[0], which ends the cycle.
            ds = objGetReports.Select_DateandTimeFormat();
            
            // Application.ExecutablePath gives the full path of the running executable, including
            // the file name.
            ExePath = System.Windows.Forms.Application.ExecutablePath;
            // The .rpt files are loaded from a Reports folder beside the executable, because the
            // exe name is replaced: …\TimecheckReportSchedular.exe becomes …\Reports\. Replace is
            // exact and case-sensitive. A renamed executable therefore leaves the path as it was,
            // and rptDoc.Load would look for a file such as …exeabsent.rpt.
            ExePath = ExePath.Replace("TimecheckReportSchedular.exe", "Reports\\");
            // The folder is written to the event log on every run. WriteErrorToEventLog always
            // writes entries of the Error type, so this note appears as an error.
            WriteErrorToEventLog("Exe Path: ", ExePath);
            

            #region Daily Schedule
            try
            {
                // The three bases run in order, and each catch logs and rethrows. A failure in the
                // Daily pass therefore skips the Weekly and Monthly passes for this tick.
                GetEmailSchedule("Daily", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());
            }
            catch (Exception DailyException)
            {
                WriteErrorToEventLog("Function :", "GetEmailSchedule - Daily --->" + DailyException.Message);
                throw DailyException;
            }
            #endregion

            #region Weekly Schedule
            try
            {
                // Reached only when the Daily pass finished without an exception.
                GetEmailSchedule("Weekly", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());
            }
            catch (Exception WeeklyException)
            {
                WriteErrorToEventLog("Function :", "GetEmailSchedule - Weekly --->" + WeeklyException.Message);
                throw WeeklyException;
            }
            #endregion

            #region Monthly Schedule
            try
            {
                // Reached only when both earlier passes finished. A Monthly failure is logged by
                // GetEmailSchedule, again here, and a third time in timer_Elapsed.
                GetEmailSchedule("Monthly", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());
            }
            catch (Exception MonthlyException)
            {
                WriteErrorToEventLog("Function :", "GetEmailSchedule - Monthly --->" + MonthlyException.Message);
                throw MonthlyException;
            }
            #endregion
        }

        public void GetLeaveReminder()
        {
            DataSet ds = new DataSet();
            DataSet dsLeave = new DataSet();
            GetReports objGetReports = new GetReports();


            try
            {
                // No parameters are sent. Only the rows of the first table are walked, and each
                // row must have an Employee_Id column.
                ds = GetReports.GetDataSet("Proc_TA_EmployeeDetailsForRemainder", null);
                // One Hashtable is reused for all five lookups. It is cleared before each refill
                // because Hashtable.Add throws on a key that is already present.
                Hashtable ht = new Hashtable();
                string body = string.Empty;

                foreach (DataRow dataRow in ds.Tables[0].Rows)
                {
                    ht.Clear();
                    // The raw column value is passed as the parameter, without conversion.
                    ht.Add("@EmployeeId", dataRow["Employee_Id"]);
                    ht.Add("@Type", "L");
                    dsLeave = GetReports.GetDataSet("Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering", ht);

                    // Tables.Count is checked before Tables[0], because a result with no tables
                    // would make Tables[0] throw.
                    if (dsLeave.Tables.Count > 0)
                    {
                        if (dsLeave.Tables[0].Rows.Count > 0)
                        {
                            // PrepareBodyContent sends one mail per employee group in dsLeave and
                            // records each one. Any exception there escapes to the catch at the
                            // end of this method.
                            PrepareBodyContent(dsLeave);

                        }
                    }

                    ht.Clear();
                    dsLeave.Tables.Clear();
                    ht.Add("@EmployeeId", dataRow["Employee_Id"]);
                    ht.Add("@Type", "P");
                    dsLeave = GetReports.GetDataSet("Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering", ht);
                    if (dsLeave.Tables.Count > 0)
                    {
                        if (dsLeave.Tables[0].Rows.Count > 0)
                        {
                            // Permission rows use their own five-column table, their own mail
                            // text, and a record with @Type P.
                            PrepareBodyContentPermission(dsLeave);

                        }
                    }
                    ht.Clear();
                    dsLeave.Tables.Clear();
                    ht.Add("@EmployeeId", dataRow["Employee_Id"]);
                    ht.Add("@Type", "D");
                    dsLeave = GetReports.GetDataSet("Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering", ht);
                    if (dsLeave.Tables.Count > 0)
                    {
                        if (dsLeave.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row of the D result is read, for the address, the
                            // name, the date and the body code. Convert.ToString turns DBNull into
                            // an empty string, so a missing address skips both the mail and the
                            // record insert.
                            if (Convert.ToString(dsLeave.Tables[0].Rows[0]["EmailId"]) != "" && (Convert.ToString(dsLeave.Tables[0].Rows[0]["EmailId"]) != null))
                            {

                                string strMessage = string.Empty;
                                // The body code picks one of three messages: 1 names the In punch,
                                // 2 the Out punch, and 3 both. Any other value leaves strMessage
                                // empty, and the mail and the record below still go out.
                                if (Convert.ToString(dsLeave.Tables[0].Rows[0]["body"]) == "1")
                                {
                                    strMessage = "<font face='arial' size='2'><b>Dear " + Convert.ToString(dsLeave.Tables[0].Rows[0]["employeeName"]) + ",</b><br><br>You have not kept your shift In punch properly <b><font color='red'> Yesterday (" + Convert.ToString(dsLeave.Tables[0].Rows[0]["date"]) + ")</font></b>.Please do take the next steps to correct it & avoid such manual errors going forward.</b></font><br>";
                                }
                                if (Convert.ToString(dsLeave.Tables[0].Rows[0]["body"]) == "2")
                                {
                                    strMessage = "<font face='arial' size='2'><b>Dear " + Convert.ToString(dsLeave.Tables[0].Rows[0]["employeeName"]) + ",</b><br><br>You have not kept your shift Out punch properly <b><font color='red'> Yesterday (" + Convert.ToString(dsLeave.Tables[0].Rows[0]["date"]) + ")</font></b>.Please do take the next steps to correct it & avoid such manual errors going forward.</b></font><br>";
                                }
                                if (Convert.ToString(dsLeave.Tables[0].Rows[0]["body"]) == "3")
                                {
                                    strMessage = "<font face='arial' size='2'><b>Dear " + Convert.ToString(dsLeave.Tables[0].Rows[0]["employeeName"]) + ",</b><br><br>You have not kept your shift In & Shift Out punch properly <b><font color='red'> Yesterday (" + Convert.ToString(dsLeave.Tables[0].Rows[0]["date"]) + ")</font></b>.Please do take the next steps to correct it & avoid such manual errors going forward.</b></font><br>";
                                }
                                // No CC and no attachment. Neither the subject nor the body holds
                                // a placeholder, so the shared placeholder fields do not change
                                // this mail.
                                TriggerMail(strMessage, "TimeCheck - Discrepancy Reminder", Convert.ToString(dsLeave.Tables[0].Rows[0]["EmailId"]), "", null);
                                Hashtable htInsert = new Hashtable();
                                htInsert.Clear();
                                // @Appid is 0 for this record. The leave and permission records
                                // send the comma-joined ids gathered in strAppID instead.
                                htInsert.Add("@Appid", 0);
                                htInsert.Add("@Type", "D");
                                // Convert.ToInt32 throws if Employee_Id is not a whole number.
                                // That ends the loop for all remaining employees through the catch
                                // below.
                                htInsert.Add("@Employeeid", Convert.ToInt32(dataRow["Employee_Id"]));
                                htInsert.Add("@ccMailID", "");
                                GetReports.ExecuteCommand("Proc_TA_InsertAndUpdateRemainder", htInsert);
                            }

                        }


                    }
                    ht.Clear();
                    dsLeave.Tables.Clear();
                    ht.Add("@EmployeeId", dataRow["Employee_Id"]);
                    // PP results reuse the permission mail, so they also go out with the
                    // Permission Approval Reminder subject and are recorded with @Type P, not PP.
                    ht.Add("@Type", "PP");
                    dsLeave = GetReports.GetDataSet("Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering", ht);

                    if (dsLeave.Tables.Count > 0)
                    {
                        if (dsLeave.Tables[0].Rows.Count > 0)
                        {
                            PrepareBodyContentPermission(dsLeave);

                        }
                    }

                    ht.Clear();
                    dsLeave.Tables.Clear();
                    ht.Add("@EmployeeId", dataRow["Employee_Id"]);
                    // LP results reuse the leave mail, so they go out with the Leave Approval
                    // Reminder subject and are recorded with @Type L.
                    ht.Add("@Type", "LP");
                    dsLeave = GetReports.GetDataSet("Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering", ht);

                    if (dsLeave.Tables.Count > 0)
                    {
                        if (dsLeave.Tables[0].Rows.Count > 0)
                        {
                            PrepareBodyContent(dsLeave);

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so ProcessData goes on to the Daily, Weekly and Monthly
                // schedules even when the reminders fail part-way.
                WriteErrorToEventLog("GetLeaveRemainder", ex.Message);
            }
        }

        /// <summary>
        /// Sends one permission reminder per employee found in ds.Tables[0]. For each employee it
        /// filters the table's default view, writes the matching rows into an HTML table under
        /// PermissionHeaderScript, mails the table to the employee with the reporting manager in
        /// CC, and records the mail with the comma-joined Permission_Id values. dtApplications is
        /// the same DataTable object, not a copy, so the caller's table keeps the last RowFilter
        /// set here.
        /// </summary>
        public void PrepareBodyContentPermission(DataSet ds)
        {
            string strMessage = "";
            try
            {
                // j is the serial number shown in the first cell and starts at 1 for each mail. It
                // is set back to 1 after a group, so the next employee's table is numbered from 1
                // again.
                int j = 1;

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    GetReports objGetReports = new GetReports();
                    strMessage = "";
                    // strAppID is a field. It is emptied for each row so that ids from the
                    // previous employee do not reach this employee's record.
                    strAppID = "";
                    try
                    {

                        DataTable dtApplications = new DataTable();
                        // Assigning the table does not copy it. The new DataTable created just
                        // above is discarded, and dtApplications now refers to ds.Tables[0].
                        dtApplications = ds.Tables[0];
                        string EmpId = Convert.ToString(ds.Tables[0].Rows[i]["Employee_Id"]);
                        // The filter is built from the raw Employee_Id text, so employee 42 gives
                        // Employee_Id=42, which suits numeric ids. DataTable.Rows ignores the
                        // filter; only DefaultView and its Count see it.
                        dtApplications.DefaultView.RowFilter = "Employee_Id=" + EmpId;

                        // Every mail starts with two line breaks and the open header table. The
                        // rows are appended after that, and the table is closed once the branch
                        // below is done.
                        strMessage = strMessage + "<br><br>" + PermissionHeaderScript("");


                        // More than one row for this employee produces a single multi-row table,
                        // and i is then moved past the whole group. Exactly one row takes the else
                        // branch and reads row i directly.
                        if (dtApplications.DefaultView.Count > 1)
                        {
                            int k = 0;
                            foreach (DataRowView dr in dtApplications.DefaultView)
                            {

                                // The first id starts the list, and each later id is appended
                                // after a comma, so three rows give a list such as 11,12,13.
                                if (strAppID == "")
                                    strAppID = Convert.ToString(dtApplications.Rows[k]["Permission_Id"]);
                                else
                                    strAppID = strAppID + "," + Convert.ToString(dtApplications.Rows[k]["Permission_Id"]);
                                strMessage += "<tr>";
                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += j;
                                strMessage += "</font></td>";


                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Permission_Date"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Permission_FromTime"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Permission_ToTime"]);
                                strMessage += "</font></td>";


                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Permission_Status"]);
                                strMessage += "</font></td>";

                                strMessage += "</tr>";
                                // j and k both advance once for each filtered row, so a group of
                                // three rows is numbered 1 to 3.
                                j = j + 1;
                                k = k + 1;
                            }
                            // Together with the loop's own increment, i moves past the whole
                            // group.
                            i = i + dtApplications.DefaultView.Count - 1;
                            // With rows for employees 7, 7 and 9 in that order, the first pass
                            // writes both rows for 7 and moves i to 1. The loop's increment then
                            // brings i to 2, where employee 9 takes the single-row branch. The
                            // skip relies on each employee's rows being next to each other in the
                            // table.
                            j = 1;

                        }
                        else
                        {
                            // Single-row case: the list holds only this row's Permission_Id, with
                            // no comma.
                            strAppID = Convert.ToString(dtApplications.Rows[i]["Permission_Id"]);
                            strMessage += "<tr>";
                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += j;
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Permission_Date"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Permission_FromTime"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Permission_ToTime"]);
                            strMessage += "</font></td>";


                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Permission_Status"]);
                            strMessage += "</font></td>";

                            strMessage += "</tr>";
                        }

                        // Closes the table opened by PermissionHeaderScript. Both branches end
                        // with this one closing tag.
                        strMessage += "</table>";

                        #region -----------> TriggerMail <------------
                        // After the multi-row branch, i already points at the last row of the
                        // group, so the address, name and CC come from that row of the same
                        // employee. An empty EmailId sends nothing and records nothing.
                        if ((Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]) != "" && (Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]) != null)))
                        {
                            string ccMailID = "";

                            // The reporting manager is copied only when reportingToEmail holds
                            // text. Otherwise the CC string stays empty, and TriggerMail adds no
                            // CC.
                            if (Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]) != null && Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]) != "")
                            {
                                ccMailID = Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]);
                            }
                            // The greeting and fixed text come before the table. The subject has
                            // no placeholders, so it goes out unchanged.
                            TriggerMail("<font face='arial' size='2'><b>Dear " + Convert.ToString(ds.Tables[0].Rows[i]["employeeName"]) + ",</b><br><br>The following permission are not got approved, kindly get it approved before availing the Permission.</b></font>" + strMessage
                                , "TimeCheck - Permission Approval Reminder", Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]), ccMailID, null);
                            Hashtable htInsert = new Hashtable();
                            htInsert.Clear();
                            // @Appid carries the comma-joined id list as a string. @ccMailID is
                            // always empty for this record, while the leave record sends the CC
                            // address.
                            htInsert.Add("@Appid", strAppID);
                            htInsert.Add("@Type", "P");
                            // EmpId was read from row i before i was advanced, so it is the id the
                            // filter used.
                            htInsert.Add("@Employeeid", Convert.ToInt32(EmpId));
                            htInsert.Add("@ccMailID", "");
                            GetReports.ExecuteCommand("Proc_TA_InsertAndUpdateRemainder", htInsert);
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the opening table tag and a header row of five columns. These match the five
        /// cells PrepareBodyContentPermission writes for each row: serial number, permission date,
        /// from time, to time and status. The table is left open, and the caller appends rows and
        /// the closing tag.
        /// </summary>
        public string PermissionHeaderScript(string frm)
        {
            string strTable = string.Empty;
            // A 700-pixel table with a collapsed one-pixel border. The header row below has a dark
            // background with white text.
            strTable = "<table border='1' cellpadding='0' cellspacing='0' style='border-collapse: collapse' bordercolor='#111111' width='700'>";

            strTable += "<tr bgcolor='#003466'>";

            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Sl.No</font></td>";



            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Permission Date</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>From Time</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>To Time</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Status</font></td>";
            strTable += "</tr>";
            return strTable;

        }

        public void PrepareBodyContent(DataSet ds)
        {
            string strMessage = "";
            string strHtml = "";
            string body = "";

            try
            {
                int j = 1;

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    GetReports objGetReports = new GetReports();
                    strMessage = "";
                    strHtml = "";
                    // The shared strAppID is emptied for each row, as in the permission version.
                    strAppID = "";
                    try
                    {


                        DataTable dtApplications = new DataTable();
                        // This is the caller's table, not a copy, so the filter below stays on the
                        // caller's DefaultView after this method returns.
                        dtApplications = ds.Tables[0];
                        string EmpId = Convert.ToString(ds.Tables[0].Rows[i]["Employee_Id"]);
                        // The value goes into the expression unquoted, so numeric ids work as they
                        // are: employee 42 gives Employee_Id=42.
                        dtApplications.DefaultView.RowFilter = "Employee_Id=" + EmpId;

                        strMessage = strMessage + "<br><br>" + HeaderScript("");


                        // The multi-row and single-row branches write the same seven cells: serial
                        // number, leave type, from date, to date, from session, to session and
                        // status.
                        if (dtApplications.DefaultView.Count > 1)
                        {
                            int k = 0;
                            foreach (DataRowView dr in dtApplications.DefaultView)
                            {

                                // Ids are joined with commas as in the permission version, so two
                                // leave rows give a list such as 31,32.
                                if (strAppID == "")
                                    strAppID = Convert.ToString(dtApplications.Rows[k]["LeaveApplication_Id"]);
                                else
                                    strAppID = strAppID + "," + Convert.ToString(dtApplications.Rows[k]["LeaveApplication_Id"]);
                                strMessage += "<tr>";
                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += j;
                                strMessage += "</font></td>";


                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["LeaveType"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Leave_FromDate"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Leave_ToDate"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Leave_SessionFrom"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Leave_SessionTo"]);
                                strMessage += "</font></td>";

                                strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center'><font face='Arial' size='2'>";
                                strMessage += Convert.ToString(dtApplications.Rows[k]["Status"]);
                                strMessage += "</font></td>";

                                strMessage += "</tr>";
                                j = j + 1;
                                k = k + 1;
                            }
                            // Together with the loop's own increment, this moves i past the whole
                            // group, just as in the permission version.
                            i = i + dtApplications.DefaultView.Count - 1;
                            j = 1;

                        }
                        else
                        {
                            // One leave row: its LeaveApplication_Id alone becomes the id list.
                            strAppID = Convert.ToString(dtApplications.Rows[i]["LeaveApplication_Id"]);
                            strMessage += "<tr>";
                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += j;
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["LeaveType"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Leave_FromDate"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Leave_ToDate"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Leave_SessionFrom"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Leave_SessionTo"]);
                            strMessage += "</font></td>";

                            strMessage += "<td height='19' bgcolor='AliceBlue' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                            strMessage += Convert.ToString(dtApplications.Rows[i]["Status"]);
                            strMessage += "</font></td>";

                            strMessage += "</tr>";
                        }
                        // Closes the table opened by HeaderScript.
                        strMessage += "</table>";

                        // body is strMessage followed by strHtml. strHtml is set to empty for each
                        // row and stays empty here, so body equals the finished table.
                        body = strMessage + strHtml;

                        #region ------------> TriggerMail <------------
                        // i points at the last row of the group here, as in the permission
                        // version, so the address comes from that row of the same employee.
                        if ((Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]) != "" && (Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]) != null)))
                        {
                            string ccMailID = "";
                            if (Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]) != null && Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]) != "")
                            {
                                ccMailID = Convert.ToString(ds.Tables[0].Rows[i]["reportingToEmail"]);
                            }
                            // The fixed text warns that unapproved leave is treated as LOP, and
                            // the table follows it. The subject has no placeholders.
                            TriggerMail("<font face='arial' size='2'><b>Dear " + Convert.ToString(ds.Tables[0].Rows[i]["employeeName"]) + ",</b><br><br>The following Leaves are not got approved, Kindly get your leave Approved. If it is not getting approved then your Leave will be treated as LOP.  If not clear get it discussed.</b></font>" + body
                                , "TimeCheck - Leave Approval Reminder", Convert.ToString(ds.Tables[0].Rows[i]["EmailId"]), ccMailID, null);
                            Hashtable htInsert = new Hashtable();
                            htInsert.Clear();
                            htInsert.Add("@Appid", strAppID);
                            htInsert.Add("@Type", "L");
                            htInsert.Add("@Employeeid", Convert.ToInt32(EmpId));
                            // The CC address is stored with this record, while the permission
                            // record sends an empty @ccMailID.
                            htInsert.Add("@ccMailID", ccMailID);
                            GetReports.ExecuteCommand("Proc_TA_InsertAndUpdateRemainder", htInsert);
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the opening table tag and a seven-column header row for leave rows.
        /// PrepareBodyContent appends the data rows and the closing tag.
        /// </summary>
        public string HeaderScript(string frm)
        {
            string strTable = string.Empty;
            strTable = "<table border='1' cellpadding='0' cellspacing='0' style='border-collapse: collapse' bordercolor='#111111' width='700'>";

            strTable += "<tr bgcolor='#003466'>";

            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Sl.No</font></td>";


            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Leave Type </font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>From</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>To</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>From Session</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>To Session</font></td>";

            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Status</font></td>";
            strTable += "</tr>";
            return strTable;

        }

        /// <summary>
        /// Prepare the Htmltable format as string
        /// </summary>
        /// <returns></returns>
        public string prepareTableHeader(string frm)
        {
            // Used only for the Late Entry mail body, where prepareTableRecords supplies the rows
            // and the closing tag. The table is 750 pixels wide and starts with four columns
            // shared by every form: serial number, employee name and ID, department, and date.
            string strTable = string.Empty;
            strTable = "<table border='1' cellpadding='0' cellspacing='0' style='border-collapse: collapse' bordercolor='#111111' width='750'>";

            strTable += "<tr bgcolor='#003466'>";

            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Sl.No</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Employee Name & ID </font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Department</font></td>";
            strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Date</font></td>";
            // LateEntry and the exact text Early Exit, with a space, each add the same three
            // columns. Any other frm leaves a four-column header.
            switch (frm)
            {
                case "LateEntry":
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Shift Start Time</font></td>";
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>In Time</font></td>";
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Late by Hours</font></td>";
                    break;
                case "Early Exit":
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Shift Start Time</font></td>";
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>In Time</font></td>";
                    strTable += "<td width='120px' height='25' align='center' style='border-right-color: #FFFFFF'><font face='Arial' size='2' color='#FFFFFF'>Late by Hours</font></td>";
                    break;

            }

            strTable += "</tr>";
            return strTable;
        }


        /// <summary>
        /// Prepare the Records for HTML format
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string prepareTableRecords(DataTable dt, string frm)
        {
            // Builds one table row per DataRow and then appends the closing table tag, so
            // prepareTableHeader's output followed by this string forms a complete table. Cells
            // are written only when frm is LateEntry; for any other value each row is an empty tr
            // pair.
            string strRecords = string.Empty;
            int i = 0;
            string bgColor = "";
            foreach (DataRow dr in dt.Rows)
            {
                // i is incremented before it is used, so the serial numbers start at 1: three rows
                // are numbered 1, 2 and 3.
                i++;
                strRecords += "<tr bgcolor='#003466'>";
                if (frm == "LateEntry")
                {
                    bgColor = i % 2 == 0 ? "AliceBlue" : "AliceBlue";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += i;
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='left' style='border-color:#666666'><font face='Arial' size='2'>";
                    // The name and card number share one cell, with the card number in brackets.
                    // Each row must have the columns Employee Name, CardNo, Level Name, Date,
                    // Shift_StartTime, InTime and LateBy, or the indexer throws.
                    strRecords = strRecords + Convert.ToString(dr["Employee Name"]) + " (" + Convert.ToString(dr["CardNo"]) + ")";
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='left' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += Convert.ToString(dr["Level Name"]);
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += Convert.ToString(dr["Date"]);
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += Convert.ToString(dr["Shift_StartTime"]);
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += Convert.ToString(dr["InTime"]);
                    strRecords += "</td>";

                    strRecords = strRecords + "<td height='19' bgcolor='" + bgColor + "' width='120px' align='center' style='border-color:#666666'><font face='Arial' size='2'>";
                    strRecords += Convert.ToString(dr["LateBy"]);
                    strRecords += "</td>";
                }
                else
                {



                }
                strRecords += "</tr>";


            }
            // Closes the table that prepareTableHeader opened.
            strRecords += "</table>";
            return strRecords;
        }


        /// <summary>
        /// Handles every schedule of one basis, Daily, Weekly or Monthly. For each schedule it
        /// reads the raw date range, moves it back a day for two report names, formats it for
        /// display, sets the shared placeholder fields and calls LoadReport. The raw dates drive
        /// the report queries, the filter text and the status rows. The formatted dates go into
        /// report headers, {Duration} and most links.
        /// </summary>
        public void GetEmailSchedule(string ScheduleBasis, string DateFormat, string TimeFormat)
        {
            try
            {
                GetReports objGetReports = new GetReports();

                DataSet dsEmailSchedule = new DataSet();
                // A first table with no rows skips the whole pass. Tables[0] is read without
                // checking the table count, so a result with no tables throws and ends the pass.
                dsEmailSchedule = objGetReports.GetEmailSchedule(ScheduleBasis);
                DataSet dsDatesForReport = new DataSet();

                // The folder an attachment is written to, sent on as LoadReport's path argument.
                string PDFGenerateLocation = string.Empty;

                if (dsEmailSchedule.Tables[0].Rows.Count > 0)
                {
                    //Multilingual
                    DataSet dsLanguage = new DataSet();
                    // Read once per pass and shared by every schedule. Only Language_Name from row
                    // 0 is used.
                    dsLanguage = objGetReports.GetActiveLanguage();

                    foreach (DataRow row in dsEmailSchedule.Tables[0].Rows)
                    {
                        // These locals are declared for each schedule. A schedule whose date
                        // lookup returns no rows gets empty strings, not the range of the
                        // schedule before it.
                        string strFromDate = string.Empty;
                        string strToDate = string.Empty;
                        string strFromDateInReport = string.Empty;
                        string strToDateInReport = string.Empty;
                        DataSet dsSchedule = new DataSet();
                        // Each schedule's details come from a second lookup by ScheduleId, and
                        // only row 0 of it is used. Dates, recipients, filters, subject, content
                        // and report settings all come from that row.
                        dsSchedule = objGetReports.GetEmailIdsForSendingEmail(Convert.ToInt32(row["ScheduleId"]));

                        // A null result, a result with no tables, or a result with no rows skips
                        // this schedule without writing a status row.
                        if (dsSchedule != null)
                        {
                            if (dsSchedule.Tables.Count > 0)
                            {
                                if (dsSchedule.Tables[0].Rows.Count > 0)
                                {
                                    #region Get Daily Dates

                                    if (ScheduleBasis == "Daily")
                                    {
                                        // Daily takes its range from GetDates, using columns 0 and
                                        // 1 of row 0. The two zeros are passed as given.
                                        dsDatesForReport = objGetReports.GetDates(ScheduleBasis, 0, 0);
                                        if (dsDatesForReport.Tables[0].Rows.Count > 0)
                                        {
                                            strFromDate = dsDatesForReport.Tables[0].Rows[0][0].ToString();
                                            strToDate = dsDatesForReport.Tables[0].Rows[0][1].ToString();
                                        }
                                        else
                                        {
                                            // Fallback when GetDates returns no rows: both ends
                                            // are the current time. It is formatted with CI,
                                            // parsed with the thread culture set in timer_Elapsed,
                                            // and formatted again, so each end carries a time such
                                            // as 02:05 PM as well as a date.
                                            strFromDate = Convert.ToDateTime(Convert.ToString(DateTime.Now, CI)).ToString();
                                            strToDate = Convert.ToDateTime(Convert.ToString(DateTime.Now, CI)).ToString();
                                        }
                                    }
                                    #endregion

                                    #region Weekly Dates
                                    else if (ScheduleBasis == "Weekly")
                                    {
                                        // Weekly reads the day names from the schedule row, and
                                        // SelectDropDownItem turns them into the numbers
                                        // GetSampleWeekDays takes, so Monday to Friday becomes 2
                                        // and 6. The leading 2 and the trailing zeros are passed
                                        // as given.
                                        string WeekDayFrom = dsSchedule.Tables[0].Rows[0]["DayFrom"].ToString();
                                        string WeekDayTo = dsSchedule.Tables[0].Rows[0]["DayTo"].ToString();

                                        DataSet dsDates = new DataSet();
                                        dsDates = objGetReports.GetSampleWeekDays(2, SelectDropDownItem(WeekDayFrom)
                                            , SelectDropDownItem(WeekDayTo), 0, 0);

                                        if (dsDates.Tables.Count > 0)
                                        {
                                            if (dsDates.Tables[0].Rows.Count > 0)
                                            {
                                                // Weekly takes its dates from columns 1 and 2 of the
                                                // result, not columns 0 and 1 as the Daily case
                                                // does. A result with no row leaves both strings
                                                // empty, and the later steps go on with empty dates.
                                                strFromDate = dsDates.Tables[0].Rows[0][1].ToString();
                                                strToDate = dsDates.Tables[0].Rows[0][2].ToString();
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Monthly Dates
                                    else if (ScheduleBasis == "Monthly")
                                    {
                                        // Monthly reads DateFrom and DateTo as whole numbers. A
                                        // null or non-numeric value makes Convert.ToInt32 throw,
                                        // which ends the whole pass through the catch at the end
                                        // of this method.
                                        int dateFrom = Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["DateFrom"]);
                                        int dateTo = Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["DateTo"]);
                                        dsDatesForReport = objGetReports.GetSampleWeekDays(3, "", "", dateFrom, dateTo);

                                        // Tables[0] is read without checking the table count. A
                                        // result with no row leaves both ends empty, and the later
                                        // steps go on with empty dates.
                                        if (dsDatesForReport.Tables[0].Rows.Count > 0)
                                        {
                                            strFromDate = dsDatesForReport.Tables[0].Rows[0][1].ToString();
                                            strToDate = dsDatesForReport.Tables[0].Rows[0][2].ToString();
                                        }


                                    }
                                    #endregion
                                    //Punch Deviation and Multilingual report should be one day earlier than selected date
                                    if (dsSchedule.Tables[0].Rows[0]["displayName"].ToString() == "Report_FirstInPunchDifference" || dsSchedule.Tables[0].Rows[0]["displayName"].ToString() == "System_MultiLingual")
                                    {
                                        try
                                        {
                                            // Convert.ToDateTime without a provider uses the
                                            // thread culture, CI, so both strings must be
                                            // month-first. ToShortDateString writes MM/dd/yyyy
                                            // back and drops any time the Daily fallback added. A
                                            // range from the 10th to the 16th becomes the 9th to
                                            // the 15th.
                                            DateTime fromDate = Convert.ToDateTime(strFromDate);
                                            fromDate = fromDate.AddDays(-1);
                                            strFromDate = fromDate.ToShortDateString();
                                            fromDate = Convert.ToDateTime(strToDate);
                                            fromDate = fromDate.AddDays(-1);
                                            strToDate = fromDate.ToShortDateString();
                                        }
                                        catch (Exception ex)
                                        {
                                            // An empty or unparsable range fails this schedule
                                            // alone, with status 0 and no range; the loop goes on.
                                            objGetReports.InsertEmailScheduleStatus(Convert.ToInt32(row["ScheduleId"]), "", "", DateTime.Now.ToString("yyyy-MM-dd"), 0);
                                            WriteErrorToEventLog("Function :", "GetEmailSchedule --->" + ex.Message);
                                            continue;
                                        }
                                    }

                                    #region For Formatting the Dates with Date and Time Format
                                    // GetDatesWithFormat turns the raw range into display text.
                                    // Its result replaces the shared dsDateFormat field.
                                    dsDateFormat = objGetReports.GetDatesWithFormat(strFromDate, strToDate);

                                    //Format the dates
                                    string FromDate = string.Empty;
                                    string ToDate = string.Empty;
                                    if (dsDateFormat.Rows.Count > 0)
                                    {
                                        FromDate = Convert.ToString(dsDateFormat.Rows[0][0]);
                                        ToDate = Convert.ToString(dsDateFormat.Rows[0][1]);
                                        // Every slash becomes a hyphen, and other separators are
                                        // left as they are. The display dates therefore show
                                        // hyphens in report headers, in {Duration} and in the
                                        // links that use them.
                                        FromDate = FromDate.Replace('/', '-');
                                        ToDate = ToDate.Replace('/', '-');
                                    }

                                    else
                                    {
                                        // With no formatted row, the raw strings are used as they
                                        // are, slashes included.
                                        FromDate = strFromDate;
                                        ToDate = strToDate;
                                    }

                                    #endregion

                                    if (ScheduleBasis == "Daily")
                                    {
                                        // Daily shows a single date in {Duration}. Weekly and
                                        // Monthly show both ends joined by a spaced hyphen, so
                                        // from A and to B gives A - B.
                                        Duration = FromDate;
                                        ScheduleName = dsSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                                        ReportName1 = dsSchedule.Tables[0].Rows[0]["displayName"].ToString();
                                        // The first and last names are joined by one space, so two
                                        // empty names leave a single space in {Created By}.
                                        CreatedBy = dsSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                                    }
                                    else if (ScheduleBasis == "Weekly")
                                    {
                                        Duration = FromDate + " - " + ToDate;
                                        ScheduleName = dsSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                                        ReportName1 = dsSchedule.Tables[0].Rows[0]["displayName"].ToString();
                                        CreatedBy = dsSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                                    }
                                    else if (ScheduleBasis == "Monthly")
                                    {
                                        Duration = FromDate + " - " + ToDate;
                                        ScheduleName = dsSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                                        ReportName1 = dsSchedule.Tables[0].Rows[0]["displayName"].ToString();
                                        CreatedBy = dsSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                                    }

                                    //path where the PDF file to be saved while os Email send through attachment.
                                    if (Convert.ToString(ConfigurationSettings.AppSettings["PDFGenerateLocation"]) != string.Empty)
                                    {
                                        // The setting is joined directly to the report name, so it
                                        // must end with a path separator. When it is empty,
                                        // PDFGenerateLocation stays empty and the exported file
                                        // name is relative to the process's current directory.
                                        PDFGenerateLocation = Convert.ToString(ConfigurationSettings.AppSettings["PDFGenerateLocation"]);
                                    }

                                    // A language table with rows passes Language_Name from row 0.
                                    // No tables at all sends the else branch, which passes an
                                    // empty name. A table with no rows matches neither branch, so
                                    // LoadReport is not called for this schedule.
                                    if (dsLanguage.Tables.Count > 0)
                                    {
                                        if (dsLanguage.Tables[0].Rows.Count > 0)
                                        {
                                            // Argument order matters here. LoadReport receives the
                                            // raw strFromDate and strToDate as its FromDate and
                                            // ToDate, and the formatted FromDate and ToDate as its
                                            // FromDateInReport and ToDateInReport. EmailSendType
                                            // and Authentication are read with Convert.ToInt16 and
                                            // widened to int.
                                            LoadReport(dsSchedule.Tables[0].Rows[0]["displayName"].ToString(), dsSchedule.Tables[0].Rows[0]["Filters"].ToString(),
                                                strFromDate, strToDate, dsSchedule.Tables[0].Rows[0]["ToEmailList"].ToString(), dsSchedule.Tables[0].Rows[0]["CCEmailList"].ToString(),
                                                Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["ScheduleId"]), DateFormat, TimeFormat, dsSchedule.Tables[0].Rows[0]["Subject"].ToString(),
                                                dsSchedule.Tables[0].Rows[0]["EmailContent"].ToString(), FromDate, ToDate, dsLanguage.Tables[0].Rows[0]["Language_Name"].ToString(), Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["CompanyId"])
                                                , dsSchedule.Tables[0].Rows[0]["ReportType"].ToString(), Convert.ToInt16(dsSchedule.Tables[0].Rows[0]["EmailSendType"]), Convert.ToInt16(dsSchedule.Tables[0].Rows[0]["Authentication"])
                                                , dsSchedule.Tables[0].Rows[0]["FileType"].ToString(), PDFGenerateLocation);
                                        }
                                    }
                                    else
                                    {
                                        // Same call with an empty language. Every Arabic test in
                                        // LoadReport then fails, so each case loads its non-Arabic
                                        // .rpt file.
                                        LoadReport(dsSchedule.Tables[0].Rows[0]["displayName"].ToString(), dsSchedule.Tables[0].Rows[0]["Filters"].ToString(),
                                            strFromDate, strToDate, dsSchedule.Tables[0].Rows[0]["ToEmailList"].ToString(), dsSchedule.Tables[0].Rows[0]["CCEmailList"].ToString(),
                                            Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["ScheduleId"]), DateFormat, TimeFormat, dsSchedule.Tables[0].Rows[0]["Subject"].ToString(),
                                            dsSchedule.Tables[0].Rows[0]["EmailContent"].ToString(), FromDate, ToDate, "", Convert.ToInt32(dsSchedule.Tables[0].Rows[0]["CompanyId"])
                                            , dsSchedule.Tables[0].Rows[0]["ReportType"].ToString(), Convert.ToInt16(dsSchedule.Tables[0].Rows[0]["EmailSendType"]), Convert.ToInt16(dsSchedule.Tables[0].Rows[0]["Authentication"])
                                            , dsSchedule.Tables[0].Rows[0]["FileType"].ToString(), PDFGenerateLocation);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged here and rethrown to ProcessData, which logs it again. The remaining
                // schedules of this basis are skipped.
                WriteErrorToEventLog("Function :", "GetEmailSchedule --->" + ex.Message);
                throw ex;
            }
        }

        #region SendMail New Method for SSL
        /// <summary>
        /// Sends one prepared message with the SMTP settings TriggerMail read from the database.
        /// The flags arrive as the strings 1 and 0. Any value other than 1 turns off both SSL and
        /// the password-and-credential branch. UseDefaultCredentials is true only for exactly 0.
        /// </summary>
        public void SendMail(MailMessage mailMessage, string strSMTPPort, string strHost, string strSSLEnable, string strMailAuthentication,
                       string strMailAuthenticateUser, string strMailAuthenticatePassword)
        {
            try
            {
                // The port text must be a whole number. Convert.ToInt32 throws on an empty or
                // non-numeric SMTPPort, and the send fails.
                SmtpClient smtpClient = new SmtpClient(strSMTPPort, Convert.ToInt32(strSMTPPort));
                smtpClient.Host = strHost;


                if (strMailAuthentication == "1")
                {
                    // The stored password is decrypted only when authentication is on, which is
                    // the only branch that uses it.
                    strMailAuthenticatePassword = Cryptography.Decrypt(strMailAuthenticatePassword, "ENCRYPTION_KEY_PLACEHOLDER");
                }


                smtpClient.Port = Convert.ToInt32(strSMTPPort);
                // TriggerMail sets this flag to 1 when the SSLEnable column reads True.
                if (strSSLEnable == "1")
                {
                    smtpClient.EnableSsl = true;
                }
                else
                {
                    smtpClient.EnableSsl = false;
                }
                // With authentication off, the client sends the service account's default
                // credentials. With it on, the explicit user and password are set further down.
                if (strMailAuthentication == "0")
                {
                    smtpClient.UseDefaultCredentials = true;
                }
                else
                {
                    smtpClient.UseDefaultCredentials = false;
                }

                // Set here as well as in TriggerMail, so the body is sent as HTML whichever way
                // the message was built.
                mailMessage.IsBodyHtml = true;

                #region ------------> SSL <------------

                if (strMailAuthentication == "1")
                {
                    // ServicePointManager.ServerCertificateValidationCallback is process-wide.
                    // Once an authenticated send has run, this handler applies to every later TLS
                    // connection the service opens. It accepts a server certificate only when no
                    // SSL policy errors are reported.
                    ServicePointManager.ServerCertificateValidationCallback =
                delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                { return sslPolicyErrors == SslPolicyErrors.None; };

                    smtpClient.Credentials = new NetworkCredential(strMailAuthenticateUser, strMailAuthenticatePassword);
                    smtpClient.Send(mailMessage);
                }
                else
                {
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpClient.Send(mailMessage);
                }
                #endregion
                // Disposing closes the client's connection once the message has gone.
                smtpClient.Dispose();
            }
            catch (Exception ex)
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }
        #endregion

        //Body from DB
        public void TriggerMail(string bodyContent, string subject, string ToEmail, string CCEmail, System.Net.Mail.Attachment attachment)
        {
            // The mail configuration is read again for every message, and only row 0 is used. With
            // no table or no rows, the method returns without sending anything and without raising
            // an error.
            GetReports objGetReports = new GetReports();
            DataSet dsMail = new DataSet();
            dsMail = objGetReports.GetMailConfiguration();

            string strFromMail = string.Empty;
            string strHost = string.Empty;
            string strPort = string.Empty;
            string strSSLEnable = string.Empty;
            string strMailAuthentication = string.Empty;
            string strMailAuthenticateUser = string.Empty;
            string strMailAuthenticatePassword = string.Empty;

            if (dsMail.Tables.Count > 0)
            {
                if (dsMail.Tables[0].Rows.Count > 0)
                {
                    strFromMail = dsMail.Tables[0].Rows[0]["FromEmailId"].ToString();
                    strHost = dsMail.Tables[0].Rows[0]["SMTPClientHost"].ToString();
                    strPort = dsMail.Tables[0].Rows[0]["SMTPPort"].ToString();

                    // Both flag columns are compared with the text True, which is how a boolean
                    // value converts to a string. Anything else, DBNull included, becomes 0.
                    if (Convert.ToString(dsMail.Tables[0].Rows[0]["SSLEnable"]) == "True")
                        strSSLEnable = "1";
                    else
                        strSSLEnable = "0";

                    if (Convert.ToString(dsMail.Tables[0].Rows[0]["MailAuthentication"]) == "True")
                        strMailAuthentication = "1";
                    else
                        strMailAuthentication = "0";

                    strMailAuthenticateUser = dsMail.Tables[0].Rows[0]["MailAuthenticateUser"].ToString();
                    strMailAuthenticatePassword = dsMail.Tables[0].Rows[0]["MailAuthenticatePassword"].ToString();


                    try
                    {
                        // Each placeholder is replaced with the shared field set for the current
                        // schedule. With ScheduleName set to Weekly HR, a body reading {Schedule
                        // Name} attached becomes Weekly HR attached. Replace changes every
                        // occurrence, and a field that is still empty replaces the placeholder
                        // with nothing.
                        if (bodyContent.Contains("{Report Name}"))
                        {
                            bodyContent = bodyContent.Replace("{Report Name}", ReportName1);
                        }
                        if (bodyContent.Contains("{Schedule Name}"))
                        {
                            bodyContent = bodyContent.Replace("{Schedule Name}", ScheduleName);
                        }
                        if (bodyContent.Contains("{Duration}"))
                        {
                            bodyContent = bodyContent.Replace("{Duration}", Duration);
                        }
                        if (bodyContent.Contains("{Created By}"))
                        {
                            bodyContent = bodyContent.Replace("{Created By}", CreatedBy);
                        }
                        //Replacing symbols in Subject
                        if (subject.Contains("{Report Name}"))
                        {
                            // The subject gets the same four replacements as the body, from the
                            // same fields.
                            subject = subject.Replace("{Report Name}", ReportName1);
                        }
                        if (subject.Contains("{Schedule Name}"))
                        {
                            subject = subject.Replace("{Schedule Name}", ScheduleName);
                        }
                        if (subject.Contains("{Duration}"))
                        {
                            subject = subject.Replace("{Duration}", Duration);
                        }
                        if (subject.Contains("{Created By}"))
                        {
                            subject = subject.Replace("{Created By}", CreatedBy);
                        }


                        // A new message is built for each call. Its From address comes from the
                        // FromEmailId column, and an empty or malformed value makes MailAddress
                        // throw.
                        MailMessage mailMessage = new MailMessage();
                        mailMessage.Body = bodyContent;
                        mailMessage.IsBodyHtml = true;
                        mailMessage.Subject = subject;
                        mailMessage.From = new MailAddress(strFromMail);
                        char[] splitter = { ';' };
                        // Recipients are split on semicolons and empty pieces are skipped, so
                        // x;;y; gives two recipients, x and y.
                        string[] strMailTo = ToEmail.Split(splitter);
                        foreach (string strMail in strMailTo)
                        {
                            if (strMail != string.Empty)
                            {
                                mailMessage.To.Add(strMail);
                            }
                        }

                        // Split is called on CCEmail, so it must not be null. Every caller passes
                        // an empty string when there is no CC.
                        string[] strCCMail = CCEmail.Split(splitter);
                        foreach (string strCC in strCCMail)
                        {
                            if (strCC != string.Empty)
                            {
                                mailMessage.CC.Add(strCC);
                            }
                        }
                        // Only EmailSendWithAttachment passes an attachment; every other caller
                        // passes null.
                        if (attachment != null)
                        {
                            mailMessage.Attachments.Add(attachment);
                        }

                        // Disposing the message also disposes the attachment, which
                        // EmailSendWithAttachment disposes again after this returns.
                        SendMail(mailMessage, strPort, strHost, strSSLEnable, strMailAuthentication, strMailAuthenticateUser, strMailAuthenticatePassword);
                        mailMessage.Dispose();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the mail body with a report link appended after it. Each query value is
        /// encrypted on its own with Encryption.Encrypt. Authentication 1 points at Index.aspx with
        /// the schedule and the dates. Any other value points at the report viewer page and also
        /// passes the language and the date and time formats.
        /// </summary>
        public string LinkCreation(string Mailbody, int Authentication, int ScheduleId, string FromDate, string Todate, string Language, string DateFormat, string TimeFormat)
        {
            string MailBodywithLink = string.Empty;
            string strLink = string.Empty;
            try
            {
                MailBodywithLink = Mailbody;
                // The {Link} token is appended and then replaced, so the link always ends up after
                // the body. Replace changes every occurrence, so a body that already holds {Link}
                // gets the link at that spot as well.
                MailBodywithLink = MailBodywithLink + "{Link}";
                strLink = ConfigurationSettings.AppSettings["VirualDirectory"].ToString();

                if (Authentication == 1)
                {
                    if (MailBodywithLink.Contains("{Link}"))
                    {
                        string Link = string.Empty;
                        string href = string.Empty;
                        Link = "<br/><br/><b><a runat=\"server\" href=\"{LinkHref}\"><span>Click Here To Open the File</span></a></b> ";
                        if (Link.Contains("{LinkHref}"))
                        {
                            href = "http://" + strLink.Trim() + "/Index.aspx?ScheduleId=" + Encryption.Encrypt(ScheduleId.ToString(), "")
                              + "&FromDate=" + Encryption.Encrypt(FromDate, "") + "&ToDate=" + Encryption.Encrypt(Todate, "");
                            Link = Link.Replace("{LinkHref}", href);
                        }
                        MailBodywithLink = MailBodywithLink.Replace("{Link}", Link);
                    }
                }
                else
                {
                    if (MailBodywithLink.Contains("{Link}"))
                    {
                        string Link = string.Empty;
                        string href = string.Empty;
                        Link = "<br/><br/><b><a runat=\"server\" href=\"{LinkHref}\"><span>Click Here To Open the File</span></a></b> ";
                        if (Link.Contains("{LinkHref}"))
                        {
                            //Multilingual
                            href = "http://" + strLink.Trim() + "/Reports/TA_UI_Report_ReportViewer.aspx?ScheduleId=" + Encryption.Encrypt(ScheduleId.ToString(), "")
                               + "&Language=" + Encryption.Encrypt(Language, "") + "&FromDate=" + Encryption.Encrypt(FromDate, "")
                               + "&ToDate=" + Encryption.Encrypt(Todate, "") + "&DateFormat=" + Encryption.Encrypt(DateFormat, "") + "&TimeFormat=" + Encryption.Encrypt(TimeFormat, "");
                            // The viewer link carries six encrypted values: schedule id, language,
                            // from date, to date, date format and time format.
                            Link = Link.Replace("{LinkHref}", href);
                        }
                        MailBodywithLink = MailBodywithLink.Replace("{Link}", Link);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown. The caller gets whatever body had been built so far,
                // and the mail still goes out.
                WriteErrorToEventLog("Function :", "LinkCreation --->" + ex.Message);
            }
            return MailBodywithLink;
        }


        #region Report Methods
        #region LoadReport Method
        /// <summary>
        /// Builds and sends one schedule's report. It first maps the late and early report family
        /// to a specific report name and puts the raw dates into the filter text, then picks a case
        /// by ReportName. Most cases build a one-row header table, query the data with
        /// SelectReportData, and when rows come back either export an attachment (EmailSendType 1)
        /// or mail a link. A ReportName with no matching case sends nothing and records no status.
        /// </summary>
        public void LoadReport(string ReportName, string Filters, string FromDate, string ToDate, string ToEmail, string CCEmail, int ScheduleId,
            string DateFormat, string TimeFormat, string Subject, string EmailContent, string FromDateInReport, string ToDateInReport, string LanguageName, int CompanyId, string ReportType,
            int EmailSendType, int Authentication, string FileFormat, string path)
        {
            try
            {
                GetReports objGetReports = new GetReports();
                System.Data.DataSet dsReport = new System.Data.DataSet();

                // One report document per call. Each case loads at most one .rpt file into it, and
                // the document is closed and disposed after the switch.
                CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                HeaderInformation HeaderInfo = new HeaderInformation();

                DataSet dsReportHeader = new DataSet();
                // Company header rows that most report files bind as Table_1. Only the first table
                // is used.
                dsReportHeader = objGetReports.getHeader(CompanyId);

                #region Report Type Changed to Displayname for Late and Early Entry
                //Report_Late_Entry Given changes to get preview because displayname and FormName are same item like Late and Early Entry Report
                if (ReportName == "Report_Late_Entry")
                {
                    // Report_Late_Entry schedules are split by ReportType into five report names.
                    // ReportName1 is renamed as well, so {Report Name} in the mail shows the new
                    // name. An unmatched ReportType keeps Report_Late_Entry.
                    if (ReportType == "LateEntry")
                    {
                        ReportName = "Report_Late_Entry";
                        ReportName1 = "Report_Late_Entry";
                    }
                    else if (ReportType == "EarlyExit")
                    {
                        ReportName = "Report_Early_Exit";
                        ReportName1 = "Report_Early_Exit";
                    }
                    else if (ReportType == "EarlyEntry")
                    {
                        ReportName = "Report_EarlyEntry";
                        ReportName1 = "Report_EarlyEntry";
                    }
                    else if (ReportType == "LateExit")
                    {
                        ReportName = "Report_Late_Exit";
                        ReportName1 = "Report_Late_Exit";
                    }
                    else if (ReportType == "All")
                    {
                        ReportName = "Report_Exception";
                        ReportName1 = "Report_Exception";
                    }
                }
                #endregion

                // Each token includes its trailing space, so the space goes with it: x
                // Duration_From y becomes x followed directly by the from date and then y. The raw
                // dates are used here, not the display dates.
                Filters = Filters.Replace("Duration_From ", FromDate);
                Filters = Filters.Replace("Duration_To ", ToDate);

                // Case labels must match the names exactly. After the mapping above,
                // Report_Late_Entry can arrive as Report_Early_Exit, Report_EarlyEntry,
                // Report_Late_Exit or Report_Exception.
                switch (ReportName)
                {
                    #region ReportName = "Report_WeeklyWorkHours"
                    case "Report_WeeklyWorkHours":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Cumulative Minimum Work Week Hours";
                            // CreateHeader supplies the columns of the header table. One row is
                            // filled with Link 1, empty Hdr and Address fields, the report title,
                            // and the display dates that the report prints.
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Cumulative Minimum Work Week Hours";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // SelectReportData gets the filter text with the raw dates already in
                            // place, together with the report name and ReportType.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    // The first table's row count decides between a report mail
                                    // and a No Records Found mail. The binding below also reads
                                    // the second result table.
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // ReportType 0 loads the detail layout and any other
                                            // value loads the summary layout. The language test
                                            // loads the same file either way.
                                            if (ReportType == "0")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "WeeklyWorkHours.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "WeeklyWorkHours.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "WeeklyWorkHoursSummary.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "WeeklyWorkHoursSummary.rpt");
                                                }

                                            }

                                            // Four sources are bound: the header table, the second
                                            // result table as Weekly_Work_Hours, the company
                                            // header as Table_1, and the first result table as
                                            // WeekDayDetails. Each name must match a table defined
                                            // in the .rpt file, or the lookup fails and the case
                                            // ends with status 0.
                                            rptDoc.Database.Tables["dt_Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Weekly_Work_Hours"].SetDataSource(dsReport.Tables[1]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.Database.Tables["WeekDayDetails"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            if (ReportType == "0")
                                            {
                                                // For the detail layout, the two format parameters
                                                // are also set on the WeekDayDetails subreport,
                                                // which has its own copies of them.
                                                rptDoc.SetParameterValue("DtFormat", DateFormat, "WeekDayDetails");
                                                rptDoc.SetParameterValue("TimeFormat", TimeFormat, "WeekDayDetails");
                                            }
                                            // Export, mailing and removal of the file happen in
                                            // EmailSendWithAttachment. An exception there lands in
                                            // this case's catch and records status 0.
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // This case builds the link from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        // Status 1 records the raw range and today's date, written
                                        // as yyyy-MM-dd whatever the culture.
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        // The content goes out without a link or attachment, and
                                        // the subject gets the suffix. Subject is a parameter, so
                                        // the change stays inside this call.
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Status 0 records the failure with the same raw range. If this insert
                            // itself throws, the outer catch of LoadReport logs it.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_WeeklyWorkHours--->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region ReportName = "Report_RawData"
                    case "Report_RawData":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // RawData is used both as the header table's name and as the title.
                            dtHeader.TableName = "RawData";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "RawData";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // The raw-data query. Its first table is the only data the report
                            // binds.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {

                                        if (EmailSendType == 1)
                                        {
                                            // ReportType 0 loads the raw punch layout, and any
                                            // other value loads the latest-punch layout. The
                                            // language test loads the same file either way.
                                            if (ReportType == "0")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptRawData.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptRawData.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "rptRawDataLatestPunch.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "rptRawDataLatestPunch.rpt");
                                                }
                                            }

                                            rptDoc.Database.Tables["dt_Header"].SetDataSource(dtHeader);
                                            // The first result table is bound as RawData, beside
                                            // the header and company sources.
                                            rptDoc.Database.Tables["RawData"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        // Status 1 is written after either the attachment mail or
                                        // the link mail.
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        // No rows: the content goes out without a report, with the
                                        // suffix on the subject, and is still recorded as status
                                        // 1.
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the
                            // Report_RawData name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_RawData--->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_GeneralMonthly_Attendance
                    case "Report_GeneralMonthly_Attendance":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // General Monthly Attendance is used both as the header table's name
                            // and as the title.
                            dtHeader.TableName = "General Monthly Attendance";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "General Monthly Attendance";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // Both language branches load the same file.
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "RptGeneralMonthlyAttendance.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "RptGeneralMonthlyAttendance.rpt");
                                            }
                                            // This layout binds the sources Header, Table and
                                            // Table_1.
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        // No rows: a plain mail with the suffix on the subject,
                                        // recorded as status 1.
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_GeneralMonthly_Attendance--->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Employee_Shift_Allocation
                    case "Report_Employee_Shift_Allocation":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            // This case uses the title Shift Not Allocated Report, the same title
                            // as the Report_ShiftNotAllocated case.
                            dr["ReportName"] = "Shift Not Allocated Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // ReportType 0 uses EmployeeShiftAllocationReport.rpt for non-Arabic
                            // mails and binds the second result table. Any other value uses the
                            // not-allocated layout and the first table. Arabic loads the same _AR
                            // file in both branches.
                            if (ReportType == "0")
                            {
                                dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                                if (dsReport != null)
                                {
                                    if (dsReport.Tables.Count > 0)
                                    {
                                        if (dsReport.Tables[0].Rows.Count > 0)
                                        {
                                            if (EmailSendType == 1)
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptShiftNotAllocatedReport_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "EmployeeShiftAllocationReport.rpt");
                                                }
                                                rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                                // Binds the second result table, so ReportType 0
                                                // needs at least two tables back. The row check
                                                // above looks at the first table.
                                                rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[1]);
                                                rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                                rptDoc.SetParameterValue("DtFormat", DateFormat);
                                                rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                                EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                            }
                                            else
                                            {
                                                string body = string.Empty;
                                                // This case builds the link from the raw FromDate
                                                // and ToDate, not from the display dates.
                                                body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                                TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                            }
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                        else
                                        {
                                            Subject = Subject + " -  No Records Found ";
                                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same query for the other ReportType values. Only the file and
                                // the bound table differ.
                                dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                                if (dsReport != null)
                                {
                                    if (dsReport.Tables.Count > 0)
                                    {
                                        if (dsReport.Tables[0].Rows.Count > 0)
                                        {
                                            if (EmailSendType == 1)
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptShiftNotAllocatedReport_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptShiftNotAllocatedReport.rpt");
                                                }
                                                rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                                // The first result table is bound as Table.
                                                rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                                rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                                rptDoc.SetParameterValue("DtFormat", DateFormat);
                                                rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                                EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                            }
                                            else
                                            {
                                                string body = string.Empty;
                                                // The raw dates again go into the link.
                                                body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                                TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                            }

                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                        else
                                        {
                                            Subject = Subject + " -  No Records Found ";
                                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the
                            // Report_Employee_Shift_Allocation name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function : ", " Load Report ---> Report_Employee_Shift_Allocation ---> " + ex.Message);
                        }

                        break;
                    #endregion

                    #region ReportName = "Report_ShiftNotAllocated":
                    case "Report_ShiftNotAllocated":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Header, which is the source name this
                            // layout binds.
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Shift Not Allocated Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // One query, whose first table is both checked for rows and bound.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "RptShiftNotAllocatedReport_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "RptShiftNotAllocatedReport.rpt");
                                            }
                                            // Binds the same three sources as the other
                                            // single-table cases.
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the raw dates, as in the
                                            // shift allocation case.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the
                            // Report_ShiftNotAllocated name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function : ", "Load Report ---> Report_ShiftNotAllocated ---> " + ex.Message);
                        }

                        break;
                    #endregion

                    #region ReportName = "LeaveDetails":
                    case "LeaveDetails":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Absent here, while the title reads Leave &
                            // Permission Report.
                            dtHeader.TableName = "Absent";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Leave & Permission Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            DataSet dsReportLeave = new DataSet();
                            DataSet dsReportUnplanned = new DataSet();
                            DataSet dsReportPermission = new DataSet();
                            DataSet dsReportPermissionUnplanned = new DataSet();

                            // Four queries run with the same filters and ReportType, one for each
                            // section of DailyReport.rpt: leave, unplanned leave, permission and
                            // unplanned permission.
                            dsReportLeave = objGetReports.SelectReportData(Filters, "DailyReport-DailyLeave", ReportType);
                            dsReportUnplanned = objGetReports.SelectReportData(Filters, "DailyReport-DailyLeaveUnplanned", ReportType);
                            dsReportPermission = objGetReports.SelectReportData(Filters, "DailyReport-DailyPermission", ReportType);
                            dsReportPermissionUnplanned = objGetReports.SelectReportData(Filters, "DailyReport-DailyPermissionUnplanned", ReportType);

                            // Only null results are tested, so empty tables still produce an
                            // attachment or a link mail. The No Records Found mail goes out only
                            // when one of the four results is null.
                            if (dsReportLeave != null && dsReportUnplanned != null && dsReportPermission != null && dsReportPermissionUnplanned != null)
                            {

                                if (EmailSendType == 1)
                                {
                                    if (LanguageName == "Arabic")
                                    {
                                        rptDoc.Load(ExePath + "DailyReport.rpt");
                                    }
                                    else
                                    {
                                        rptDoc.Load(ExePath + "DailyReport.rpt");
                                    }
                                    rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                    // Each query's first table feeds its own named source. A
                                    // result with no tables makes Tables[0] throw, which ends the
                                    // case with status 0.
                                    rptDoc.Database.Tables["leave"].SetDataSource(dsReportLeave.Tables[0]);
                                    rptDoc.Database.Tables["unplanned"].SetDataSource(dsReportUnplanned.Tables[0]);
                                    rptDoc.Database.Tables["permission"].SetDataSource(dsReportPermission.Tables[0]);
                                    rptDoc.Database.Tables["permissionunplanned"].SetDataSource(dsReportPermissionUnplanned.Tables[0]);
                                    // No DtFormat or TimeFormat parameters are set for this
                                    // layout.
                                    rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);

                                    EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                }
                                else
                                {
                                    string body = string.Empty;
                                    // The link is built from the display dates.
                                    body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                    TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                }
                            }
                            else
                            {
                                // Reached only when at least one of the four queries returned
                                // null.
                                Subject = Subject + " -  No Records Found ";
                                TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                            }
                            // This runs after either branch, once.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the LeaveDetails
                            // name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report ---> LeaveDetails ---> " + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Absent
                    case "Report_Absent":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Absent, with the title Absent Report.
                            dtHeader.TableName = "Absent";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Absent Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // The absent query. Its first table is checked for rows and bound.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // Arabic loads absent_AR.rpt; any other language loads
                                            // absent.rpt.
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "absent_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "absent.rpt");
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // This case builds the link from the raw dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the Report_Absent
                            // name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Absent --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region ReportName = "Report_OnDutyEntry":
                    case "Report_OnDutyEntry":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Header, with the title OnDuty Entry
                            // Report.
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "OnDuty Entry Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // The on-duty query. Its first table is checked for rows and bound.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {

                                if (dsReport.Tables.Count > 0)
                                {

                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "OnDutyEntry_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "OnDutyEntry.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // This case builds the link from the raw dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here is recorded as status 0 and nothing is written to the
                            // event log.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                        }
                        break;
                    #endregion

                    #region Report_Early_Entry
                    case "Report_EarltEntry":
                    case "Report_EarlyEntry":
                        // Both labels reach this case, and SelectReportData is given whichever
                        // name matched.
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Early Entry";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Early Entry Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads EarlyEntry_AR.rpt; any other language
                                                // loads EarlyEntry.rpt.
                                                rptDoc.Load(ExePath + "EarlyEntry_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "EarlyEntry.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged with the
                            // Report_EarltEntry label, whichever name matched.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_EarltEntry -->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Late_Entry
                    case "Report_Late_Entry":
                        try
                        {
                            // The export folder is written to the event log as an Error entry
                            // every time this case runs.
                            WriteErrorToEventLog("Late Entr: ", path);
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Late Entry";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Late Entry Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            // The late entry query. Its first table feeds both the report and the
                            // optional HTML table.
                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            #region Pkg 2.0.0 change
                                            int licenseCheck = 0;
                                            string strList = string.Empty;

                                            // When the licence check returns 1, the late rows are
                                            // also written as an HTML table and appended to
                                            // EmailContent after a line break, so the attachment
                                            // mail shows them in its body. The link branch below
                                            // does not get the table.
                                            licenseCheck = objGetReports.CheckPageExistsInLicense(185);
                                            if (licenseCheck == 1)
                                            {
                                                strList = prepareTableHeader("LateEntry");
                                                // prepareTableRecords closes the table that
                                                // prepareTableHeader opened. Both are passed
                                                // LateEntry, which selects the seven-column layout.
                                                strList = strList + prepareTableRecords(dsReport.Tables[0], "LateEntry");
                                                EmailContent = EmailContent + "<br>" + strList;
                                            }
                                            #endregion

                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads LateInstanceReport_AR.rpt; any other
                                                // language loads LateInstanceReport.rpt.
                                                rptDoc.Load(ExePath + "LateInstanceReport_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "LateInstanceReport.rpt");
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates, and
                                            // without the HTML table.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0 and logged under the
                            // Report_Late_Entry name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Late_Entry --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Early_Exit
                    case "Report_Early_Exit":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Absent here, with the title Early Exit
                            // Report.
                            dtHeader.TableName = "Absent";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Early Exit Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads earlyExit_AR.rpt; any other language
                                                // loads earlyExit.rpt.
                                                rptDoc.Load(ExePath + "earlyExit_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "earlyExit.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Early_Exit --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Late_Exit
                    case "Report_Late_Exit":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Late Exit, with the title Late Exit
                            // Report.
                            dtHeader.TableName = "Late Exit";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Late Exit Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads lateExit_AR.rpt; any other language
                                                // loads lateExit.rpt.
                                                rptDoc.Load(ExePath + "lateExit_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "lateExit.rpt");
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Late_Exit --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Leave
                    case "Report_Leave":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Leave, with the title Leave Report.
                            dtHeader.TableName = "Leave";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Leave Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // ReportType 0 picks the detail layout and any other
                                            // value the summary layout, each with an Arabic
                                            // variant.
                                            if (ReportType == "0")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "leave_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "leave.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptLeaveSummary_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptLeaveSummary.rpt");
                                                }
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            // Both layouts bind the first result table as Table.
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Leave --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_All_Swipes
                    case "Report_All_Swipes":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "All Swipes";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "All Swipes Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            int intReportFormat = 0;
                                            // ReturnAllSwiper returns the layout choice for
                                            // non-Arabic mails. Arabic always loads
                                            // MovementsEntry_AR.rpt, whatever the return value.
                                            intReportFormat = objGetReports.ReturnAllSwiper();

                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "MovementsEntry_AR.rpt");
                                            }
                                            else
                                            {
                                                // Any value outside 1 to 4, including 0, loads the
                                                // full movements layout.
                                                switch (intReportFormat)
                                                {
                                                    case 1: //First and last entry only
                                                        rptDoc.Load(ExePath + "RptMovementEntry_FirstAndLast.rpt");
                                                        break;
                                                    case 2: //Matched movements only
                                                        rptDoc.Load(ExePath + "MatchedMovementsEntry.rpt");
                                                        break;
                                                    case 3: //Matched/UnMatched movements only
                                                        rptDoc.Load(ExePath + "MovementsEntryWithOutMatched.rpt");
                                                        break;
                                                    case 4: //UnMatched movements only
                                                        rptDoc.Load(ExePath + "OtherMovementsEntry.rpt");
                                                        break;
                                                    default: //All movements
                                                        rptDoc.Load(ExePath + "MovementsEntry.rpt");
                                                        break;
                                                }
                                            }
                                            // Whichever movements file was loaded, the same three
                                            // sources are bound.
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_All_Swipes --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Detailed Attendance
                    case "Report_Detailed_Attendance":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Detailed Attendance";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Detailed Attendance Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                            // The three category columns are removed before the null check below,
                            // so a null result throws here and ends with status 0. A missing
                            // column makes Remove throw as well.
                            dsReport.Tables[0].Columns.Remove("EmployeeCategory");
                            dsReport.Tables[0].Columns.Remove("EmpCategory");
                            dsReport.Tables[0].Columns.Remove("EmployeeType");
                            // i numbers the renamed Field columns and j numbers the added iField
                            // columns. Both count within this call only.
                            int i = 1;
                            int j = 0;


                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            DataTable dtHeaderLabels = new DataTable();
                                            dtHeaderLabels.TableName = "HeaderLabels";
                                            DataSet ds = new DataSet();
                                            // The company header is fetched again here and is
                                            // bound as Table_1 in place of dsReportHeader.
                                            ds = objGetReports.getHeader(CompanyId);

                                            // The column work runs only when more than 11 columns
                                            // remain. With 11 or fewer, dtHeaderLabels has no
                                            // columns and no rows when it is bound.
                                            if (dsReport.Tables[0].Columns.Count > 11)
                                            {
                                                int cnt = 0;
                                                if (dsReport.Tables[0].Columns.Count < 21)
                                                {
                                                    // Pads the table to 20 columns with empty text
                                                    // columns named iField0, iField1 and so on, so a
                                                    // table of 14 columns gets 6 more. At 20 or more
                                                    // columns nothing is added.
                                                    int intCount = 20 - dsReport.Tables[0].Columns.Count;
                                                    for (cnt = 0; cnt < intCount; cnt++)
                                                    {
                                                        dsReport.Tables[0].Columns.Add(new DataColumn("iField" + j, System.Type.GetType("System.String")));
                                                        j++;
                                                    }
                                                }
                                                DataRow drNew = null;
                                                drNew = dtHeaderLabels.NewRow();
                                                int k = 1;

                                                // HeaderLabels gets one text column per data column,
                                                // Header1 to HeaderN. Its single row holds the data
                                                // column names in order, so the report can print
                                                // them as captions.
                                                for (cnt = 0; cnt < dsReport.Tables[0].Columns.Count; cnt++)
                                                {
                                                    dtHeaderLabels.Columns.Add(new DataColumn("Header" + k, System.Type.GetType("System.String")));
                                                    if (dsReport.Tables[0].Columns[cnt].ColumnName != "Others")
                                                    {
                                                        drNew[cnt] = dsReport.Tables[0].Columns[cnt].ColumnName;
                                                    }
                                                    else if (dsReport.Tables[0].Columns[cnt].ColumnName == "Others")
                                                    {
                                                        drNew[cnt] = dsReport.Tables[0].Columns[cnt].ColumnName;
                                                    }
                                                    k = k + 1;
                                                }
                                                // The single label row is inserted at position 0, so
                                                // it is the table's only row.
                                                dtHeaderLabels.Rows.InsertAt(drNew, 0);
                                                // From index 16 on, every column except Others is
                                                // renamed Field1, Field2 and so on, in order. This
                                                // runs after the labels were taken, so the labels
                                                // keep the original names. With 20 columns and none
                                                // named Others, indexes 16 to 19 become Field1 to
                                                // Field4.
                                                for (cnt = 16; cnt < dsReport.Tables[0].Columns.Count; cnt++)
                                                {
                                                    if (dsReport.Tables[0].Columns[cnt].ColumnName != "Others")
                                                    {
                                                        dsReport.Tables[0].Columns[cnt].ColumnName = "Field" + i;
                                                        i = i + 1;
                                                    }
                                                }
                                            }
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "detailedAttendance_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "detailedAttendance.rpt");
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            // The fresh company header from above is bound here.
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(ds.Tables[0]);
                                            // The label table is bound as HeaderLabels beside the
                                            // three usual sources.
                                            rptDoc.Database.Tables["HeaderLabels"].SetDataSource(dtHeaderLabels);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Detailed_Attendance --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Monthly Attendance
                    case "Report_Monthly_Attendance":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Monthly Attendance, with the title Monthly
                            // Attendance Report.
                            dtHeader.TableName = "Monthly Attendance";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Monthly Attendance Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // ReportType 0 loads the summary file. Any other value
                                            // loads the detail file and binds the second result
                                            // table as Table1. Arabic loads the same _AR file in
                                            // both branches.
                                            if (ReportType == "0")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptMonthlyAttendance_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptMonthlyAttendance.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptMonthlyAttendance_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptMonthlyAttendanceDetail.rpt");
                                                }
                                                // Bound before the shared sources below, and only
                                                // for the detail branch, which therefore needs a
                                                // second result table.
                                                rptDoc.Database.Tables["Table1"].SetDataSource(dsReport.Tables[1]);
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Monthly_Attendance --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Punctuality
                    case "Report_Punctuality":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Punctuality, with the title Punctuality
                            // Report.
                            dtHeader.TableName = "Punctuality";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Punctuality Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads punctuality_AR.rpt; any other
                                                // language loads punctuality.rpt.
                                                rptDoc.Load(ExePath + "punctuality_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "punctuality.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Punctuality -->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Discrepancy
                    case "Report_Discrepancy":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Discrepancy, with the title Discrepancy
                            // Report.
                            dtHeader.TableName = "Discrepancy";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Discrepancy Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads discrepancy_AR.rpt; any other
                                                // language loads discrepancy.rpt.
                                                rptDoc.Load(ExePath + "discrepancy_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "discrepancy.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Discrepancy --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Permission
                    case "Report_Permission":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Permission, with the title Permission
                            // Report.
                            dtHeader.TableName = "Permission";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Permission Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads rptPermission_AR.rpt; any other
                                                // language loads rptPermission.rpt.
                                                rptDoc.Load(ExePath + "rptPermission_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "rptPermission.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Permission --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Manuall_Time
                    case "Report_ManualTimeEntry":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Manual Time Entry, with the title Manual
                            // Time Entry Report.
                            dtHeader.TableName = "Manual Time Entry";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Manual Time Entry Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                // Arabic loads ManualTimeEntry_AR.rpt; any other
                                                // language loads ManualTimeEntry.rpt.
                                                rptDoc.Load(ExePath + "ManualTimeEntry_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "ManualTimeEntry.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_ManualTimeEntry --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_MustoRollReport
                    case "MustoRollReport":
                        try
                        {
                            //Monthly TotalWorkingDays               
                            int iTotalDaysWorked = 0;
                            DataSet ds = new DataSet();
                            DataTable dtD = new DataTable();
                            // The query returns Month, Year, TS and Fromdate, taken from row 0.
                            // With no rows, the values are null, not those of an earlier call.
                            dtD = objGetReports.GetDateMonth(FromDate, ToDate);
                            if (dtD.Rows.Count > 0)
                            {
                                strMonth = Convert.ToString(dtD.Rows[0]["Month"]);
                                strYear = Convert.ToString(dtD.Rows[0]["Year"]);
                                strDay = Convert.ToString(dtD.Rows[0]["TS"]);
                                strFromDate = Convert.ToString(dtD.Rows[0]["Fromdate"]);
                            }
                            else
                            {
                                strMonth = null;
                                strYear = null;
                                strDay = null;
                                strFromDate = null;
                            }

                            // When GetDateMonth found no row, the null month and year are passed
                            // on as they are.
                            ds = objGetReports.SelectTotalWorkingDays(strMonth, strYear);
                            // The count is taken only when a row exists and TotalWokingDays is not
                            // DBNull. Otherwise it stays 0.
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["TotalWokingDays"] != DBNull.Value)
                            {
                                iTotalDaysWorked = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalWokingDays"]);
                            }
                            //end of get total daysWorked

                            DataTable dtHeader = new DataTable();
                            DataTable dtHeader1 = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            // The total working days reach the report through the Address2 field
                            // of the header row.
                            dr["Address2"] = iTotalDaysWorked;
                            // The title is Form 25 Report, while the header table is named Header.
                            dr["ReportName"] = "Form 25 Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            DataSet dsMusterRoll = new DataSet();
                            dtHeader1 = new DataTable();

                            // Each column is created without a type, so it holds text.
                            DataColumn dcol1 = new DataColumn();
                            dcol1.ColumnName = "Name";
                            dtHeader1.Columns.Add(dcol1);

                            DataColumn dcol2 = new DataColumn();
                            dcol2.ColumnName = "FatherName";
                            dtHeader1.Columns.Add(dcol2);

                            DataColumn dcol3 = new DataColumn();
                            dcol3.ColumnName = "Designation";
                            dtHeader1.Columns.Add(dcol3);

                            DataColumn dcol4 = new DataColumn();
                            dcol4.ColumnName = "Employee_Code_Id";
                            dtHeader1.Columns.Add(dcol4);

                            DataColumn dcol5 = new DataColumn();
                            dcol5.ColumnName = "Present";
                            dtHeader1.Columns.Add(dcol5);

                            DataColumn dcol6 = new DataColumn();
                            dcol6.ColumnName = "Absent";
                            dtHeader1.Columns.Add(dcol6);

                            DataColumn dcol7 = new DataColumn();
                            dcol7.ColumnName = "Leave";
                            dtHeader1.Columns.Add(dcol7);

                            DataColumn dcol8 = new DataColumn();
                            dcol8.ColumnName = "Holiday";
                            dtHeader1.Columns.Add(dcol8);

                            DataColumn dcol9 = new DataColumn();
                            dcol9.ColumnName = "TotalOT";
                            dtHeader1.Columns.Add(dcol9);

                            // Adds Day1 to Day31 after the nine named columns, for 40 columns in
                            // all.
                            for (int c1 = 1; c1 <= 31; c1++)
                            {
                                DataColumn dcol = new DataColumn();
                                dcol.ColumnName = "Day" + c1;
                                dtHeader1.Columns.Add(dcol);
                            }
                            DataSet dsInOutReport = new DataSet();
                            DataSet dsReport1 = new DataSet();

                            // strDay is the TS value from GetDateMonth. Above 31, FromDate is
                            // replaced by the query's Fromdate. Filters already carry the old
                            // FromDate, so the new value reaches only the status rows below.
                            // Convert.ToInt32 of a null string is 0, so no row means no change.
                            if (Convert.ToInt32(strDay) > 31)
                            {
                                FromDate = strFromDate;
                            }

                            // ReportType 0 loads the in/out summary layout. Any other value loads
                            // the in/out detail layout with extra parameters.
                            if (ReportType == "0")
                            {
                                dsInOutReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                                if (dsInOutReport != null)
                                {

                                    if (dsInOutReport.Tables.Count > 0)
                                    {
                                        if (dsInOutReport.Tables[0].Rows.Count > 0)
                                        {

                                            if (EmailSendType == 1)
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "EmployeInOutSummary_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "EmployeeInOutSummary.rpt");
                                                }
                                                // The paper size is set after Load, which replaces
                                                // it with the size stored in the .rpt.
                                                rptDoc.PrintOptions.PaperSize = PaperSize.PaperCsheet;

                                                // The summary layout binds the header, both result
                                                // tables and the company header.
                                                rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                                rptDoc.Database.Tables["Table"].SetDataSource(dsInOutReport.Tables[0]);
                                                rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                                // The second result table is bound as Table1, so the
                                                // result must have two tables.
                                                rptDoc.Database.Tables["Table1"].SetDataSource(dsInOutReport.Tables[1]);
                                                rptDoc.SetParameterValue("DtFormat", DateFormat);
                                                rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                                EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                            }
                                            else
                                            {
                                                string body = string.Empty;
                                                body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                                TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                            }
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);

                                        }
                                        else
                                        {
                                            Subject = Subject + " -  No Records Found ";
                                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same query for the other ReportType values.
                                dsReport1 = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                                if (dsReport1 != null)
                                {

                                    if (dsReport1.Tables.Count > 0)
                                    {
                                        if (dsReport1.Tables[0].Rows.Count > 0)
                                        {
                                            if (EmailSendType == 1)
                                            {
                                                rptDoc.PrintOptions.PaperSize = PaperSize.DefaultPaperSize;
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "EmployeeInOut_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "EmployeeInOut.rpt");
                                                }

                                                rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                                rptDoc.Database.Tables["Table"].SetDataSource(dsReport1.Tables[0]);
                                                rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                                // The detail layout also binds the second result
                                                // table as Table1.
                                                rptDoc.Database.Tables["Table1"].SetDataSource(dsReport1.Tables[1]);
                                                rptDoc.SetParameterValue("DtFormat", DateFormat);
                                                rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                                // The detail layout also takes the display dates,
                                                // and a Display value of Both, as parameters.
                                                rptDoc.SetParameterValue("FromDate", FromDateInReport);
                                                rptDoc.SetParameterValue("ToDate", ToDateInReport);
                                                rptDoc.SetParameterValue("Display", "Both");

                                                EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                            }
                                            else
                                            {
                                                string body = string.Empty;
                                                body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                                TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                            }

                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                        else
                                        {
                                            Subject = Subject + " -  No Records Found ";
                                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are recorded as status 0, using FromDate as it stood when
                            // the exception occurred, and logged under the MustoRollReport name.
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : MustoRollReport -->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Summary Report
                    case "Report_SummaryReport":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Summary Entry, with the title Summary
                            // Report.
                            dtHeader.TableName = "Summary Entry";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Summary Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            DataSet dsSummaryReport = new DataSet();

                            // The summary query. Its first table decides whether the report or the
                            // No Records Found mail goes out.
                            dsSummaryReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsSummaryReport != null)
                            {
                                if (dsSummaryReport.Tables.Count > 0)
                                {
                                    if (dsSummaryReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "SummaryReport_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "SummaryReport.rpt");
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsSummaryReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            // The second result table is bound as Table1, so the
                                            // result needs two tables.
                                            rptDoc.Database.Tables["Table1"].SetDataSource(dsSummaryReport.Tables[1]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_SummaryReport --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region Report_Overtime
                    case "Report_Overtime":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Over Time, with the title Over Time
                            // Report.
                            dtHeader.TableName = "Over Time";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Over Time Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            DataSet dsOverTimeReport = new DataSet();

                            dsOverTimeReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsOverTimeReport != null)
                            {
                                if (dsOverTimeReport.Tables.Count > 0)
                                {
                                    if (dsOverTimeReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // ReportType picks the layout: CompOff loads the
                                            // compensation file, OverTime the overtime file, and
                                            // anything else the OT compensation file, each with an
                                            // Arabic variant.
                                            if (ReportType == "CompOff")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "Compensation_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "Compensation.rpt");
                                                }
                                            }
                                            else if (ReportType == "OverTime")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "overTime_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "overTime.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "OTCompensation_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "OTCompensation.rpt");
                                                }
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsOverTimeReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // This case builds the link from the raw dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDate, ToDate, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", " Load Report : Report_Overtime --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region ReportName = "Report_LessHoursWorked"
                    case "Report_LessHoursWorked":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Header, with the title LessHoursWorked.
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "LessHoursWorked";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // ReportType 0 loads the detail layout and any other
                                            // value the summary layout, each with an Arabic
                                            // variant.
                                            if (ReportType == "0")
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptLessHoursWorked_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptLessHoursWorked.rpt");
                                                }
                                            }
                                            else
                                            {
                                                if (LanguageName == "Arabic")
                                                {
                                                    rptDoc.Load(ExePath + "RptLessHoursWorkedSummary_AR.rpt");
                                                }
                                                else
                                                {
                                                    rptDoc.Load(ExePath + "RptLessHoursWorkedSummary.rpt");
                                                }
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);

                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", "Load Report ---> Report_LessHoursWorked --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region ReportName = "Report_FirstInPunchDifference"
                    case "Report_FirstInPunchDifference":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The dates for this report arrive one day earlier, because
                            // GetEmailSchedule moved them back.
                            dtHeader.TableName = "Header";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "In Punch Deviation Hours Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            DataSet dsPunchReport = new DataSet();

                            // The deviation query. Its first table is checked for rows and bound.
                            dsPunchReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsPunchReport != null)
                            {
                                if (dsPunchReport.Tables.Count > 0)
                                {
                                    if (dsPunchReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            // One file is loaded regardless of language.
                                            // LanguageName is used only in the link branch.
                                            rptDoc.Load(ExePath + "RptInPunchDeviationHours.rpt");
                                            rptDoc.Database.Tables["Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsPunchReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            // The link is built from the display dates.
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function : ", "Load Report ---> Report_FirstInPunchDifference --->" + ex.Message);
                        }
                        break;
                    #endregion

                    #region ReportName = "Report_Exception"
                    case "Report_Exception":
                        try
                        {
                            DataTable dtHeader = new DataTable();
                            dtHeader = HeaderInfo.CreateHeader();
                            // The header table is named Late Entry, with the title Late Entry
                            // Report. This case is reached through the ReportType All mapping at
                            // the top.
                            dtHeader.TableName = "Late Entry";
                            DataRow dr = dtHeader.NewRow();
                            dr["Link"] = 1;
                            dr["Hdr1"] = "";
                            dr["Hdr2"] = "";

                            dr["Address1"] = "";
                            dr["Address2"] = "";
                            dr["ReportName"] = "Late Entry Report";
                            dr["FromDate"] = FromDateInReport;
                            dr["ToDate"] = ToDateInReport;

                            dtHeader.Rows.Add(dr);

                            dsReport = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsReport != null)
                            {
                                if (dsReport.Tables.Count > 0)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(ExePath + "rptExceptionReport_AR.rpt");
                                            }
                                            else
                                            {
                                                rptDoc.Load(ExePath + "rptExceptionReport.rpt");
                                            }
                                            // This layout binds dt_Header and Exception in place
                                            // of Header and Table.
                                            rptDoc.Database.Tables["dt_Header"].SetDataSource(dtHeader);
                                            rptDoc.Database.Tables["Exception"].SetDataSource(dsReport.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsReportHeader.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc, path);
                                        }
                                        else
                                        {
                                            string body = string.Empty;
                                            body = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(body, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                            WriteErrorToEventLog("Function :", "Load Report ---> Report_Exception --->" + ex.Message);
                        }
                        break;
                        #endregion
                }
                // Releases the document's engine job once the schedule is done.
                rptDoc.Close();
                // Runs after any case, including a ReportName that matched no case.
                rptDoc.Dispose();
            }
            catch (Exception ex)
            {
                // Errors outside the cases, such as a failing getHeader, are logged and not
                // rethrown. GetEmailSchedule goes on to the next schedule, and no status row is
                // written for this one.
                WriteErrorToEventLog("Function : ", "LoadReport --->" + ex.Message);
            }
        }

        /// <summary>
        /// Exports the report to path + ReportName + extension, mails it and deletes the file. Two
        /// schedules with the same report name in one folder reuse the same file name. A format
        /// other than PDF, Excel, RichText or Word sends nothing and throws.
        /// </summary>
        public void EmailSendWithAttachment(string FileFormat, string EmailContent, string Subject, string ToEmail, string CCEmail, string ReportName
                                        , ReportDocument rptDoc, string path)
        {
            try
            {
                #region Pkg 2.0.0 changes
                // The attachment takes the place of the link, so any {Link} token is removed from
                // the body.
                if (EmailContent.Contains("{Link}"))
                {
                    EmailContent = EmailContent.Replace("{Link}", "");
                }
                #endregion

                // FileFormat must match one of the four labels exactly, including case.
                switch (FileFormat)
                {
                    case "PDF":
                        // The file name is the path followed by the report name. With a path
                        // ending in a backslash and ReportName set to Report_Absent, the file is
                        // Report_Absent.pdf in that folder.
                        rptDoc.ExportToDisk(ExportFormatType.PortableDocFormat, path + ReportName + ".pdf");
                        // The Attachment opens the exported file, and the message reads it when it
                        // is sent.
                        Attachment att = new Attachment(path + ReportName + ".pdf");
                        try
                        {
                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, att);
                        }
                        finally
                        {
                            // The attachment holds the file open, so it is disposed before the
                            // delete, also when TriggerMail throws.
                            att.Dispose();
                            if (File.Exists(path + ReportName + ".pdf"))
                            {
                                File.Delete(path + ReportName + ".pdf");
                            }
                        }
                        break;
                    case "Excel":
                        // Excel exports use the .xls extension. The rest of the flow is the same
                        // as for PDF.
                        rptDoc.ExportToDisk(ExportFormatType.Excel, path + ReportName + ".xls");
                        att = new Attachment(path + ReportName + ".xls");
                        try
                        {
                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, att);
                        }
                        finally
                        {
                            att.Dispose();
                            if (File.Exists(path + ReportName + ".xls"))
                            {
                                File.Delete(path + ReportName + ".xls");
                            }
                        }
                        break;
                    case "RichText":
                        // RichText exports use the .rtf extension.
                        rptDoc.ExportToDisk(ExportFormatType.RichText, path + ReportName + ".rtf");
                        att = new Attachment(path + ReportName + ".rtf");
                        try
                        {
                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, att);
                        }
                        finally
                        {
                            att.Dispose();
                            if (File.Exists(path + ReportName + ".rtf"))
                            {
                                File.Delete(path + ReportName + ".rtf");
                            }
                        }
                        break;
                    case "Word":
                        // Word exports use the .doc extension.
                        rptDoc.ExportToDisk(ExportFormatType.WordForWindows, path + ReportName + ".doc");
                        att = new Attachment(path + ReportName + ".doc");
                        try
                        {
                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, att);
                        }
                        finally
                        {
                            att.Dispose();
                            if (File.Exists(path + ReportName + ".doc"))
                            {
                                File.Delete(path + ReportName + ".doc");
                            }
                        }
                        break;
                    default:
                        // An unknown format is rejected before anything is exported. LoadReport's
                        // case catch then records status 0.
                        throw new Exception("File type " + FileFormat + " is not PDF, Excel, RichText or Word");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion


        #region WriteError
        public void WriteErrorToEventLog(string applicationName, string msg)
        {
            // Frame 1 is the method that called this one. Its file name and line are available
            // only when debugging symbols are deployed. Otherwise the name part is blank and the
            // line is 0.
            StackFrame stackFrame = new StackFrame(1, true);
            int lineNo = stackFrame.GetFileLineNumber();
            string fileName = stackFrame.GetFileName() + "\r\n";
            fileName = fileName + "Line: " + lineNo.ToString() + "\r\n";
            // The message is prefixed with the file name, a line break, the text Line: with the
            // number, and another line break.
            msg = fileName + msg;

            // The source is checked on every write, not only at start-up.
            if (!EventLog.SourceExists("TC2.7.0ReportSchedularLogSource"))
            {
                EventLog.CreateEventSource("TC2.7.0ReportSchedularLogSource", "TC2.7.0ReportSchedularLog");
            }
            // The caller's line number becomes the event ID, and every entry is written as an
            // Error, including the path notes. WriteEntry rejects event IDs above 65535.
            EventLog.WriteEntry("TC2.7.0ReportSchedularLogSource", msg, EventLogEntryType.Error, lineNo);
        }
        #endregion

        /// <summary>
        /// To get dropdown week item
        /// </summary>
        /// <param name="WeekName">its the week name</param>
        /// <returns>Returns week item</returns>
        private string SelectDropDownItem(string WeekName)
        {
            // Maps an English day name to a number from 1 for Sunday to 7 for Saturday. Any other
            // text, including a name in different case, returns 1, the same as Sunday.
            string temp = "1";
            switch (WeekName)
            {
                case "Sunday":
                    temp = "1";
                    break;
                case "Monday":
                    temp = "2";

                    break;
                case "Tuesday":
                    temp = "3";

                    break;
                case "Wednesday":
                    temp = "4";

                    break;
                case "Thursday":
                    temp = "5";

                    break;
                case "Friday":
                    temp = "6";

                    break;
                case "Saturday":
                    temp = "7";

                    break;
            }
            return temp;
        }
    }
}
