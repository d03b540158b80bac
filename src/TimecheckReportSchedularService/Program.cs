using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Configuration;
using System.IO;

namespace TimecheckReportSchedularService
{
    /// <summary>
    /// One instance lives for the whole run, so its fields carry over from one schedule to the next
    /// and from the daily pass into the weekly and monthly ones. The placeholder fields are
    /// rewritten before every LoadReport call, and LoadReport can overwrite ReportName1 again for
    /// the Report_Late_Entry variants, so whatever the fields hold when TriggerMail runs belongs to
    /// the schedule being handled.
    /// </summary>
    class Program
    {
        /// <summary>
        /// strMonth, strYear, strDay and strFromDate are written and read only in the
        /// MustoRollReport branch of LoadReport. GetEmailSchedule declares its own local
        /// strFromDate, which hides the field inside that method, so the date range worked out
        /// there never reaches this field and the two never share a value.
        /// </summary>
        string strMonth;
        string strYear;
        string strDay;
        string strFromDate;
        /// <summary>
        /// ReportName1, ScheduleName, CreatedBy and Duration hold the text TriggerMail puts in
        /// place of {Report Name}, {Schedule Name}, {Created By} and {Duration}. GetEmailSchedule
        /// sets all four from the schedule's first settings row just before LoadReport, so every
        /// mail sent for a schedule, attachment, link or notice, shows that schedule's values.
        /// </summary>
        string ReportName1 = string.Empty;
        string ScheduleName = string.Empty;
        string CreatedBy = string.Empty;
        string Duration = string.Empty;
        /// <summary>
        /// Holds the row returned by GetDatesWithFormat. It is replaced for every schedule and read
        /// straight after the call, so a value left by an earlier schedule is never used for the
        /// display range.
        /// </summary>
        DataTable dsDateFormat = new DataTable();

        /// <summary>
        /// Runs the three schedule passes in order. The first row of the first table from
        /// Select_DateandTimeFormat must exist: with no table or no row the indexer throws before
        /// any schedule runs, and nothing in Main catches it. The same DateFormat and TimeFormat
        /// strings reach every report of the run, both as layout parameters and as values inside
        /// link mails.
        /// </summary>
        static void Main(string[] args)
        {
            // A single Program object serves all three passes, so its placeholder and month fields
            // persist across them; they are reset per schedule inside GetEmailSchedule and
            // LoadReport rather than per pass.
            Program obj = new Program();
            GetReports objGetReports = new GetReports();
            DataSet ds = new DataSet();
            // The empty DataSet built on the line above is replaced by this call's result. Only
            // the DateFormat and TimeFormat columns of the first row of the first table are read,
            // and each of the three calls below reads them again from that same row.
            ds = objGetReports.Select_DateandTimeFormat();

            // Each pass writes its name to the console before it starts, and LoadReport prints
            // each report name, so the console log shows which pass a printed report belongs to.
            Console.WriteLine("Daily");
            obj.GetEmailSchedule("Daily", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());//Daily Schedule
            Console.WriteLine("Weekly");
            obj.GetEmailSchedule("Weekly", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());//Weekly Schedule
            Console.WriteLine("Monthly");
            obj.GetEmailSchedule("Monthly", ds.Tables[0].Rows[0]["DateFormat"].ToString(), ds.Tables[0].Rows[0]["TimeFormat"].ToString());//Monthly Schedule
        }

        /// <summary>
        /// Handles every schedule of one basis, matched by the exact strings "Daily", "Weekly" and
        /// "Monthly". For each schedule row it loads the mail settings, derives a raw query range
        /// and a formatted display range, sets the placeholder fields and hands everything to
        /// LoadReport. Exceptions from the data calls made directly in this method are not caught,
        /// so one that escapes ends the whole run, while failures inside a report are caught per
        /// report in LoadReport.
        /// </summary>
        public void GetEmailSchedule(string ScheduleBasis, string DateFormat, string TimeFormat)
        {
            GetReports objGetReports = new GetReports();
            DataSet dsScheduleBasis = new DataSet();
            // Only the first table of the result is read. Its Rows.Count is checked but
            // Tables.Count is not, so GetEmailSchedule in the data layer must return at least one
            // table even when there are no schedules of this basis.
            dsScheduleBasis = objGetReports.GetEmailSchedule(ScheduleBasis);
            DataSet dsdates = new DataSet();

            if (dsScheduleBasis.Tables[0].Rows.Count > 0)  //Checking if any record is exist
            {
                // The active-language set is fetched once per pass and shared by every schedule in
                // it. Only the first row's Language_Name is ever used, so with several active
                // languages each report is built for the first one alone.
                DataSet dsActLang = new DataSet();
                dsActLang = objGetReports.GetActiveLanguage();

                // Schedules are handled one after another in the order the query returns them. A
                // report that fails inside LoadReport records status 0 and the loop goes on to the
                // next schedule.
                foreach (DataRow drSchedule in dsScheduleBasis.Tables[0].Rows)       //loop for each schedule
                {
                    //To check the schedule is done for previous day or previous week or previous month
                    string strFromDate = string.Empty;
                    string strToDate = string.Empty;
                    string strFromDateFormated = string.Empty;
                    string strToDateFormated = string.Empty;

                    DataSet dsEmailSchedule = new DataSet();
                    // The mail settings come from a separate call per ScheduleId. Every field read
                    // below, from dates to recipients, comes from the first row of its first
                    // table, so any further rows returned for the same schedule are ignored.
                    dsEmailSchedule = objGetReports.GetEmailIdsForSendingEmail(Convert.ToInt32(drSchedule["ScheduleId"]));

                    // A null result, no table or no rows skips the schedule without a mail and
                    // without a status row, so such a schedule leaves no trace in the status table
                    // for this run.
                    if (dsEmailSchedule != null && dsEmailSchedule.Tables.Count > 0 && dsEmailSchedule.Tables[0].Rows.Count > 0)
                    {
                        //Setting From Date and To Date According to Schedule Basis
                        if (ScheduleBasis == "Daily")
                        {
                            // For a daily schedule GetDates supplies the range. If it returns
                            // no rows, the range falls back to today's date for both ends,
                            // formatted yyyy-MM-dd.
                            dsdates = objGetReports.GetDates(ScheduleBasis, 0, 0);

                            if (dsdates.Tables[0].Rows.Count > 0)
                            {
                                // The daily result holds the start in column 0 and the end in
                                // column 1. The weekly and monthly results below put them in
                                // columns 1 and 2 instead, so the column positions must not be
                                // shared between the branches.
                                strFromDate = dsdates.Tables[0].Rows[0][0].ToString();
                                strToDate = dsdates.Tables[0].Rows[0][1].ToString();
                            }
                            else
                            {
                                strFromDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                                strToDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                            }

                        }
                        else if (ScheduleBasis == "Weekly")
                        {
                            //Check for weekly schedules
                            string strFromDay = dsEmailSchedule.Tables[0].Rows[0]["DayFrom"].ToString();
                            // DayFrom and DayTo hold day names that SelectDropDownItem turns into
                            // the numbers GetSampleWeekDays expects. For example DayFrom "Monday"
                            // and DayTo "Friday" are sent as "2" and "6", together with mode 2 and
                            // both day-of-month numbers 0; a name it does not know is sent as "1".
                            string strToDay = dsEmailSchedule.Tables[0].Rows[0]["DayTo"].ToString();
                            DataSet dsSampleWeekdays = new DataSet();
                            dsSampleWeekdays = objGetReports.GetSampleWeekDays(2, SelectDropDownItem(strFromDay), SelectDropDownItem(strToDay), 0, 0);
                            // With no table or no rows, strFromDate and strToDate stay empty, and
                            // the schedule fails with status 0.
                            if (dsSampleWeekdays.Tables.Count > 0)
                            {

                                if (dsSampleWeekdays.Tables[0].Rows.Count > 0)
                                {
                                    // Column 0 of the weekly result is not read; the start date is
                                    // column 1 and the end date column 2 of the first row.
                                    strFromDate = dsSampleWeekdays.Tables[0].Rows[0][1].ToString();
                                    strToDate = dsSampleWeekdays.Tables[0].Rows[0][2].ToString();
                                }
                            }
                        }
                        else if (ScheduleBasis == "Monthly")
                        {
                            //Check for monthly schedules
                            int DateFrom = Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["DateFrom"]);
                            // DateFrom and DateTo are read as integers. A DBNull value makes
                            // Convert.ToInt32 throw InvalidCastException, and text that is not a
                            // number throws FormatException; neither is caught in this method, so
                            // the run ends there.
                            int DateTo = Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["DateTo"]);
                            // Mode 3 selects a monthly range from the DateFrom and DateTo day
                            // numbers, and the day names are passed empty.
                            dsdates = objGetReports.GetSampleWeekDays(3, "", "", DateFrom, DateTo);
                            // Tables[0] is indexed without a Tables.Count check, so mode 3 must
                            // return at least one table. With a table but no rows, both dates stay
                            // empty and flow on to GetDatesWithFormat and LoadReport as empty
                            // strings.
                            if (dsdates.Tables[0].Rows.Count > 0)
                            {

                                strFromDate = dsdates.Tables[0].Rows[0][1].ToString();
                                strToDate = dsdates.Tables[0].Rows[0][2].ToString();
                            }


                        }

                        // Both report names are compared exactly, including case, so any other
                        // spelling skips the shift. Only these two names move the range; every
                        // other report uses the range as the schedule basis produced it.
                        if (dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString() == "Report_FirstInPunchDifference" || dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString() == "System_MultiLingual")
                        {
                            // Report_FirstInPunchDifference and System_MultiLingual are moved back
                            // one day here. The query, the status rows and the formatted range built
                            // below all use the shifted dates.
                            try
                            {
                                // Convert.ToDateTime parses each end, AddDays(-1) steps back one
                                // day and ToShortDateString writes the result in the current
                                // culture's short date form. So a range that arrived as yyyy-MM-dd
                                // text leaves in the culture's form instead, and a range starting
                                // on day 1 of a month starts on the last day of the month before.
                                strFromDate = Convert.ToDateTime(strFromDate).AddDays(-1).ToShortDateString();
                                strToDate = Convert.ToDateTime(strToDate).AddDays(-1).ToShortDateString();
                            }
                            catch (Exception)
                            {
                                // An empty or unparsable range fails this schedule alone, with
                                // status 0 and no range; the loop goes on to the next schedule.
                                objGetReports.InsertEmailScheduleStatus(Convert.ToInt32(drSchedule["ScheduleId"]), "", "", System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                                continue;
                            }
                        }


                        // GetDatesWithFormat reformats the range for display. Slashes are turned into
                        // hyphens, so "05/03/24" becomes "05-03-24". Without a row, the raw dates
                        // are shown as they are.
                        dsDateFormat = objGetReports.GetDatesWithFormat(strFromDate, strToDate);
                        if (dsDateFormat.Rows.Count > 0)
                        {
                            // Only the first row's first two columns are read: column 0 is the
                            // display start and column 1 the display end.
                            strFromDateFormated = Convert.ToString(dsDateFormat.Rows[0][0]);
                            strToDateFormated = Convert.ToString(dsDateFormat.Rows[0][1]);
                            strFromDateFormated = strFromDateFormated.Replace('/', '-');
                            strToDateFormated = strToDateFormated.Replace('/', '-');
                        }
                        else
                        {
                            strFromDateFormated = strFromDate;
                            strToDateFormated = strToDate;
                        }

                        // Duration is the only field that differs by basis. A daily schedule shows
                        // the formatted start alone, while weekly and monthly show start and end
                        // joined by " - ", so with display dates F and T a weekly Duration reads
                        // "F - T" and a daily one just "F".
                        if (ScheduleBasis == "Daily")
                        {
                            Duration = strFromDateFormated;
                            // ScheduleName and ReportName1 are copied as stored; ReportName1 is
                            // the displayName that also chooses the report case in LoadReport,
                            // unless LoadReport remaps it.
                            ScheduleName = dsEmailSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                            ReportName1 = dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString();
                            // CreatedBy joins the first and last name with one space, so a first
                            // name alone gives that name followed by a trailing space, and two
                            // empty names give a single space.
                            CreatedBy = dsEmailSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsEmailSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                        }
                        else if (ScheduleBasis == "Weekly")
                        {
                            Duration = strFromDateFormated + " - " + strToDateFormated;
                            ScheduleName = dsEmailSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                            ReportName1 = dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString();
                            CreatedBy = dsEmailSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsEmailSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                        }

                        else if (ScheduleBasis == "Monthly")
                        {
                            Duration = strFromDateFormated + " - " + strToDateFormated;
                            ScheduleName = dsEmailSchedule.Tables[0].Rows[0]["ScheduleName"].ToString();
                            ReportName1 = dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString();
                            CreatedBy = dsEmailSchedule.Tables[0].Rows[0]["Employee_FirstName"].ToString() + " " + dsEmailSchedule.Tables[0].Rows[0]["Employee_LastName"].ToString();
                        }
                        //Checking For Multilingual

                        if (dsActLang.Tables.Count > 0)
                        {
                            // The multilingual call passes the first active language's
                            // Language_Name; the else branch passes an empty string, and nothing
                            // else differs between the two calls. When the language table exists
                            // but has no rows, neither call runs, so that schedule gets no mail
                            // and no status row.
                            if (dsActLang.Tables[0].Rows.Count > 0)
                            {
                                // MULTILINGUAL

                                LoadReport(dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["Filters"].ToString(), strFromDate, strToDate,
                                dsEmailSchedule.Tables[0].Rows[0]["ToEmailList"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["CCEmailList"].ToString(), Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["ScheduleId"]),
                                DateFormat, TimeFormat, dsEmailSchedule.Tables[0].Rows[0]["Subject"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["EmailContent"].ToString(), strFromDateFormated, strToDateFormated, dsActLang.Tables[0].Rows[0]["Language_Name"].ToString(), Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["CompanyId"]), dsEmailSchedule.Tables[0].Rows[0]["ReportType"].ToString(),
                                Convert.ToInt16(dsEmailSchedule.Tables[0].Rows[0]["EmailSendType"]), Convert.ToInt16(dsEmailSchedule.Tables[0].Rows[0]["Authentication"]), dsEmailSchedule.Tables[0].Rows[0]["FileType"].ToString());

                            }
                        }
                        else
                        {
                            // LoadReport receives the raw range, used in the query filters and
                            // status rows, and the formatted range, used in the report header and
                            // link, plus EmailSendType, Authentication and FileFormat, which pass
                            // through unchanged and choose the delivery route. With an empty
                            // language name every LanguageName == "Arabic" test in LoadReport is
                            // false, so the non-Arabic layouts load.
                            LoadReport(dsEmailSchedule.Tables[0].Rows[0]["displayName"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["Filters"].ToString(), strFromDate, strToDate,
                            dsEmailSchedule.Tables[0].Rows[0]["ToEmailList"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["CCEmailList"].ToString(), Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["ScheduleId"]),
                            DateFormat, TimeFormat, dsEmailSchedule.Tables[0].Rows[0]["Subject"].ToString(), dsEmailSchedule.Tables[0].Rows[0]["EmailContent"].ToString(), strFromDateFormated, strToDateFormated, "", Convert.ToInt32(dsEmailSchedule.Tables[0].Rows[0]["CompanyId"]), dsEmailSchedule.Tables[0].Rows[0]["ReportType"].ToString(), Convert.ToInt16(dsEmailSchedule.Tables[0].Rows[0]["EmailSendType"]),
                             Convert.ToInt16(dsEmailSchedule.Tables[0].Rows[0]["Authentication"]), dsEmailSchedule.Tables[0].Rows[0]["FileType"].ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends one HTML mail through SMTP after filling the four placeholders from the shared
        /// fields. The sender, host and port come from the first row of GetMailConfiguration. Any
        /// exception from building or sending is rethrown to the caller, and the SmtpClient is
        /// disposed once the try block is entered, whether sending worked or not.
        /// </summary>
        public void TriggerMail(string bodyContent, string subject, string ToEmail, string CCEmail, Attachment attachment)
        {
            GetReports objGetReports = new GetReports();
            DataSet ds = new DataSet();
            ds = objGetReports.GetMailConfiguration();
            string strFromEmail = string.Empty;
            string strSMTPClientHost = string.Empty;
            string strSMTPClientPort = string.Empty;
            // With no configuration row the three strings stay empty, and Convert.ToInt32 on the
            // empty port then throws FormatException before the try block is reached, so no
            // message is built. A first table must exist for the Rows.Count check itself to run.
            if (ds.Tables[0].Rows.Count > 0)
            {
                strFromEmail = ds.Tables[0].Rows[0]["FromEmailId"].ToString();
                strSMTPClientHost = ds.Tables[0].Rows[0]["SMTPClientHost"].ToString();
                strSMTPClientPort = ds.Tables[0].Rows[0]["SMTPPort"].ToString();
            }
            else
            {

            }
            // The client takes only host and port from the configuration; no credentials or
            // encryption settings are set here.
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();

            client.Host = strSMTPClientHost;
            // SMTPPort is stored as text and parsed here; a value such as "25" parses, while text
            // with letters or spaces inside throws FormatException to the caller.
            client.Port = Convert.ToInt32(strSMTPClientPort);
            try
            {
                // Each placeholder is replaced everywhere it occurs, with exact, case-sensitive
                // matching, and the Contains checks do not change the outcome because Replace
                // returns the text unchanged when nothing matches. For example "{Report Name} by
                // {Created By}" with ReportName1 "Report_Absent" and CreatedBy "A B" becomes
                // "Report_Absent by A B". {Link} is not handled here.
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

                // The subject gets the same four replacements. A " -  No Records Found " suffix
                // added by LoadReport is already part of the subject when it arrives, and it holds
                // no placeholder, so it passes through untouched.
                if (subject.Contains("{Report Name}"))
                {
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


                System.Net.Mail.MailMessage mMailMessage = new System.Net.Mail.MailMessage();
                mMailMessage.Body = bodyContent;
                // The body is sent as HTML, which the anchor built by LinkCreation depends on;
                // plain line breaks in a template do not show as breaks in an HTML body.
                mMailMessage.IsBodyHtml = true;
                mMailMessage.Subject = subject;

                // MailAddress throws for an empty or malformed sender, which is what the
                // configuration row yields without a FromEmailId; the exception goes to the catch
                // below and on to the caller.
                mMailMessage.From = new System.Net.Mail.MailAddress(strFromEmail); // from email address

                // Recipient lists are split on ';' and empty pieces are dropped, so a list with a
                // doubled or trailing semicolon adds no empty recipient. Each piece is passed to
                // Add as it stands, without trimming.
                char[] splitter = { ';' };
                string[] arrToEmail = ToEmail.Split(splitter);
                foreach (string strToEmail in arrToEmail)
                {
                    if (strToEmail != string.Empty)
                    {
                        mMailMessage.To.Add(strToEmail); // email address to whom u want to send emails   
                    }
                }
                // CC follows the same rule; an empty CC list splits into one empty piece, so no CC
                // address is added.
                string[] arrCCEmail = CCEmail.Split(splitter);
                foreach (string strCCEmail in arrCCEmail)
                {
                    if (strCCEmail != string.Empty)
                    {
                        mMailMessage.CC.Add(strCCEmail); // to(cc) address to send mail
                    }
                }
                // A null attachment means a link mail or a "No Records Found" notice. Otherwise
                // the attachment is added to the message and is disposed along with it.
                if (attachment != null)
                {
                    mMailMessage.Attachments.Add(attachment);
                }
                // Send returns only after the server has taken the message; a refusal or
                // connection failure throws and skips the Dispose call below.
                client.Send(mMailMessage);
                // Disposing the message also disposes its attachments, which releases the exported
                // file; EmailSendWithAttachment disposes the attachment again before it deletes
                // the file.
                mMailMessage.Dispose();
            }
            catch (Exception Ex)
            {
                // The exception goes up to the report branch in LoadReport, whose catch records
                // status 0 for the schedule's range.
                throw Ex;
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Returns the template with a link anchor appended. It adds "{Link}" to the end of the
        /// body and then replaces every "{Link}" with the anchor, so the Contains checks below
        /// always succeed, and a template that already holds "{Link}" gets the anchor at that spot
        /// as well as at the end. Authentication 1 links to Index.aspx with the schedule and range;
        /// any other value links to the report viewer page, which also gets language and formats.
        /// </summary>
        public string LinkCreation(string Mailbody, int Authentication, int ScheduleId, string FromDate, string Todate, string Language, string DateFormat, string TimeFormat)
        {
            string strbody = string.Empty;
            string strLink = string.Empty;
            strbody = Mailbody;
            // Appending the token here is what places the link after the template text; without it
            // a template lacking "{Link}" would get no link at all.
            strbody = strbody + "{Link}";
            // Links point at the VirualDirectory setting; a missing setting throws here.
            strLink = ConfigurationSettings.AppSettings["VirualDirectory"].ToString();
            // Only the value 1 selects this branch; 0, 2 or any other number falls through to the
            // viewer link below.
            if (Authentication == 1) // Application
            {
                if (strbody.Contains("{Link}"))
                {
                    string strLinkMain = string.Empty;
                    string strLinkHref = string.Empty;
                    // The anchor markup is fixed text; its two line-break tags put the link below
                    // the template text, and its {LinkHref} token is always present, so the inner
                    // check always passes.
                    strLinkMain = "<br/><br/><b><a runat=\"server\" href=\"{LinkHref}\"><span>Click Here To Open the File</span></a></b> ";
                    if (strLinkMain.Contains("{LinkHref}"))
                    {
                        // The link is plain http, built from the host above with no trailing-slash
                        // handling. A setting that ends in "/" gives "//Index.aspx".
                        strLinkHref = "http://" + strLink.Trim() + "/Index.aspx?ScheduleId=" + Encryption.Encrypt(Convert.ToString(ScheduleId), "") + "&FromDate=" + Encryption.Encrypt(FromDate, "") + "&ToDate=" + Encryption.Encrypt(Todate, "");
                        // Each query value goes through Encryption.Encrypt on its own before it is
                        // placed in the URL. The dates are the formatted display range,
                        // FromDateInReport and ToDateInReport, not the raw query range.
                        strLinkMain = strLinkMain.Replace("{LinkHref}", strLinkHref);
                    }
                    strbody = strbody.Replace("{Link}", strLinkMain);
                }
            }
            else
            {
                if (strbody.Contains("{Link}"))
                {
                    string strLinkMain = string.Empty;
                    string strLinkHref = string.Empty;
                    strLinkMain = "<br/><br/><b><a runat=\"server\" href=\"{LinkHref}\"><span>Click Here To Open the File</span></a></b> ";
                    if (strLinkMain.Contains("{LinkHref}"))
                    {
                        // The viewer link sits under /Reports/ on the same host and carries six
                        // values, ScheduleId, Language, FromDate, ToDate, DateFormat and
                        // TimeFormat, each passed through Encryption.Encrypt. An empty language,
                        // as in a run with no active-language table, is still sent.
                        strLinkHref = "http://" + strLink.Trim() + "/Reports/TA_UI_Report_ReportViewer.aspx?ScheduleId=" + Encryption.Encrypt(Convert.ToString(ScheduleId), "") + "&Language=" + Encryption.Encrypt(Language, "") + "&FromDate=" + Encryption.Encrypt(FromDate, "") + "&ToDate=" + Encryption.Encrypt(Todate, "") + "&DateFormat=" + Encryption.Encrypt(DateFormat, "") + "&TimeFormat=" + Encryption.Encrypt(TimeFormat, "");
                        strLinkMain = strLinkMain.Replace("{LinkHref}", strLinkHref);
                    }
                    strbody = strbody.Replace("{Link}", strLinkMain);
                }
            }


            // The returned body still contains any {Report Name}, {Schedule Name}, {Duration} or
            // {Created By} placeholders; TriggerMail fills those when the body is sent.
            return strbody;
        }
        /// <summary>
        /// Returns the text between the first and second '=' of Filter: "EmpId=5" gives "5" and
        /// "a=b=c" gives "b". Text with no '=' splits into one piece, and Param[1] then throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string splitvalue(string Filter)
        {
            char[] splitter = { '=' };
            string[] Param = Filter.Split(splitter);

            return Convert.ToString(Param[1]);
        }
        /// <summary>
        /// Builds and delivers one report for one schedule. After a name remap and filter
        /// substitution, the switch on ReportName picks a case; each case builds a one-row header
        /// table, fetches data with SelectReportData, then either exports the layout as an
        /// attachment when EmailSendType is 1 or mails a link for any other value, and records the
        /// outcome with InsertEmailScheduleStatus. A name with no case, System_MultiLingual among
        /// them, sends nothing and records nothing. Exceptions inside a case are caught there; the
        /// code above the switch has no catch of its own.
        /// </summary>
        public void LoadReport(string ReportName, string Filters, string FromDate, string ToDate, string ToEmail, string CCEmail, int ScheduleId, string DateFormat, string TimeFormat, string Subject, string EmailContent, string FromDateInReport, string ToDateInReport, string LanguageName, int CompanyId, string ReportType, int EmailSendType, int Authentication, string FileFormat)
        {
            GetReports objGetReports = new GetReports();
            // A new ReportDocument is created per call and closed and disposed after the switch,
            // so no loaded layout or bound data carries over to the next schedule.
            CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            HeaderInformation ObjHeader = new HeaderInformation();

            DataSet dsHeaderInfo = new DataSet();
            // Company details are fetched once, before the switch and outside any try, so an
            // exception here ends the run rather than writing status 0. Most cases bind this set's
            // first table to the layout table Table_1.
            dsHeaderInfo = objGetReports.getHeader(CompanyId);

            DataSet ds = new DataSet();
            // Report_Late_Entry stands for four report kinds chosen by ReportType. The remap
            // changes both the switch key and ReportName1, so the case taken, {Report Name} in the
            // mail and the exported file name all follow the chosen kind; for example ReportType
            // "EarlyExit" yields "Report_Early_Exit". Any ReportType outside the four keeps
            // Report_Late_Entry.
            if (ReportName == "Report_Late_Entry")
            {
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
            }


            // Only the tokens with one space on each side match, and the spaces are replaced with
            // them. A filter "Date >= ' Duration_From ' AND Date <= ' Duration_To '" with raw
            // range F and T becomes "Date >= 'F' AND Date <= 'T'", so the one-day shift made in
            // GetEmailSchedule reaches the data query.
            Filters = Filters.Replace(" Duration_From ", FromDate);
            Filters = Filters.Replace(" Duration_To ", ToDate);

            // The name printed is the one after the remap, so the console shows which case the
            // schedule takes.
            Console.WriteLine(ReportName);

            // Every case follows one pattern: header row, data fetch, delivery, status row. They
            // differ in the layout files loaded, the layout table names the data is bound to, and
            // which result tables they use.
            switch (ReportName)
            {

                case "Report_WeeklyWorkHours":
                    try
                    {


                        // CreateHeader supplies the column set. The row puts 1 in Link, empty text
                        // in the Hdr1, Hdr2, Address1 and Address2 columns, the report title, and
                        // the formatted display range, and every later case builds the same kind
                        // of row with its own title and table name.
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Cumulative Minimum Work Week Hours";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Cumulative Minimum Work Week Hours";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        // ReportType goes to SelectReportData as well as choosing the layout, so
                        // one schedule's report type shapes both the data and its presentation.
                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        // A null result or a result with no tables falls past every branch: no
                        // mail is sent and no status row is written for the schedule.
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    // EmailSendType 1 attaches the exported report; any other
                                    // value mails a link built by LinkCreation and never loads a
                                    // layout.
                                    if (EmailSendType == 1)
                                    {
                                        // ReportType "0" picks WeeklyWorkHours.rpt and any other
                                        // value WeeklyWorkHoursSummary.rpt. Both language branches
                                        // load the same file, so the language does not change the
                                        // layout for this report.
                                        if (ReportType == "0")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\WeeklyWorkHours.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\WeeklyWorkHours.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\WeeklyWorkHoursSummary.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\WeeklyWorkHoursSummary.rpt"));
                                            }
                                        }
                                        rptDoc.Database.Tables["dt_Header"].SetDataSource(dsHeader);
                                        // The detail rows come from table 1 and the week-day rows
                                        // from table 0, so the procedure must return at least two
                                        // tables. The empty check above looks only at table 0.
                                        rptDoc.Database.Tables["Weekly_Work_Hours"].SetDataSource(ds.Tables[1]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.Database.Tables["WeekDayDetails"].SetDataSource(ds.Tables[0]);
                                        // The format parameters are set once for the main report;
                                        // for ReportType "0" they are set again by name for the
                                        // WeekDayDetails subreport as well.
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        if (ReportType == "0")
                                        {
                                            rptDoc.SetParameterValue("DtFormat", DateFormat, "WeekDayDetails");
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat, "WeekDayDetails");
                                        }
                                        // Export and mailing happen inside this call. A FileFormat
                                        // other than the four accepted values throws, which skips
                                        // the status 1 line and lands in the catch, so status 0 is
                                        // written instead.
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);
                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    // Status 1 is written only after the mail has gone, with the
                                    // raw query range and today's date as yyyy-MM-dd.
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    // With no data rows the schedule still mails: " -  No Records
                                    // Found " is appended to the subject and the template body
                                    // goes out with neither link nor attachment. A {Link}
                                    // placeholder in that template stays as literal text, since
                                    // only LinkCreation and EmailSendWithAttachment handle it, and
                                    // status 1 is written as for a sent report.
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        // Any failure in building, exporting or mailing lands here and is recorded
                        // as status 0 for the schedule's range. The run moves on to the next
                        // schedule.
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

                case "Report_RawData":
                    try
                    {

                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "RawData";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "RawData";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {
                                        // ReportType "0" loads RptRawData.rpt and any other value
                                        // rptRawDataLatestPunch.rpt; both language branches load
                                        // the same file.
                                        if (ReportType == "0")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptRawData.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptRawData.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\rptRawDataLatestPunch.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\rptRawDataLatestPunch.rpt"));
                                            }

                                        }
                                        rptDoc.Database.Tables["dt_Header"].SetDataSource(dsHeader);
                                        // Data is bound to the layout table named RawData rather
                                        // than Table; each name passed to Database.Tables must be
                                        // a table defined in the loaded layout.
                                        rptDoc.Database.Tables["RawData"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_GeneralMonthly_Attendance":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "General Monthly Attendance";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "General Monthly Attendance";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // RptGeneralMonthlyAttendance.rpt loads for every language
                                        // and every ReportType; ReportType reaches only
                                        // SelectReportData.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\RptGeneralMonthlyAttendance.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\RptGeneralMonthlyAttendance.rpt"));
                                        }
                                        // This layout, like most that follow, takes the header as
                                        // "Header", the data as "Table" and the company details as
                                        // "Table_1".
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_All_Swipes":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "All Swipes";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "All Swipes Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        int intReportFormat;
                                        // The format code is read only for attachment mails.
                                        // Outside Arabic it chooses the layout: 1 loads the
                                        // first-and-last movements layout, 2 the matched one, 3
                                        // the one without matching, 4 the other-movements one, and
                                        // any other value, such as 0 or 5, loads
                                        // MovementsEntry.rpt.
                                        intReportFormat = objGetReports.ReturnAllSwiper();
                                        if (LanguageName == "Arabic")
                                        {
                                            // An Arabic run always uses MovementsEntry_AR.rpt,
                                            // whatever the format code returned above.
                                            rptDoc.Load(Path.GetFullPath("Reports\\MovementsEntry_AR.rpt"));
                                        }
                                        else
                                        {
                                            if (intReportFormat == 1)
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptMovementEntry_FirstAndLast.rpt"));
                                            }
                                            else if (intReportFormat == 2)
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\MatchedMovementsEntry.rpt"));
                                            }
                                            else if (intReportFormat == 3)
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\MovementsEntryWithOutMatched.rpt"));
                                            }
                                            else if (intReportFormat == 4)
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\OtherMovementsEntry.rpt"));
                                            }
                                            else if (intReportFormat != 1)
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\MovementsEntry.rpt"));
                                            }
                                        }

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Detailed_Attendance":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Detailed Attendance";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Detailed Attendance Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        // The three columns are removed before the null check, so a null result
                        // throws NullReferenceException and a result lacking any of the columns
                        // throws ArgumentException. Either lands in the catch and status 0 is
                        // written.
                        ds.Tables[0].Columns.Remove("EmployeeCategory");
                        ds.Tables[0].Columns.Remove("EmpCategory");
                        ds.Tables[0].Columns.Remove("EmployeeType");
                        // FieldCount numbers the renamed columns from 1, and OtherCount numbers
                        // the padding columns from 0.
                        int FieldCount = 1;
                        int OtherCount = 0;

                        if (ds != null)
                        {
                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {
                                        DataTable dtHeaderLabel = new DataTable();
                                        dtHeaderLabel.TableName = "HeaderLabels";
                                        DataSet dscompany = new DataSet();
                                        // The company details are fetched again with the same
                                        // CompanyId, and this copy rather than dsHeaderInfo is
                                        // bound as Table_1 for this report.
                                        dscompany = objGetReports.getHeader(CompanyId);

                                        // A table with 11 columns or fewer skips both the padding
                                        // and the labels, so HeaderLabels is bound with no columns
                                        // and no rows and every data column keeps its name.
                                        if (ds.Tables[0].Columns.Count > 11)
                                        {
                                            if (ds.Tables[0].Columns.Count < 21)
                                            {
                                                // The padding tops up to 20 columns even though the
                                                // check above admits up to 20. With 20 columns
                                                // intCount is 0 and the loop does not run.
                                                int intCount = 20 - ds.Tables[0].Columns.Count;
                                                for (int k = 0; k < intCount; k++)
                                                {
                                                    // Padding columns are named iField0, iField1 and so
                                                    // on. For example 14 columns give intCount 6, adding
                                                    // iField0 to iField5 to reach 20; with 21 or more
                                                    // columns nothing is added.
                                                    ds.Tables[0].Columns.Add(new DataColumn("iField" + OtherCount, System.Type.GetType("System.String")));
                                                    OtherCount++;
                                                }
                                            }
                                            // The label row gets one HeaderN column per data
                                            // column, N counting from 1. Both branches of the
                                            // inner test copy the column's name, Others included,
                                            // so each label is the name the column had before the
                                            // renaming below.
                                            DataRow drHeaders = dtHeaderLabel.NewRow();
                                            int FieldHeader = 1;
                                            for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                                            {
                                                dtHeaderLabel.Columns.Add(new DataColumn("Header" + FieldHeader, System.Type.GetType("System.String")));
                                                if (ds.Tables[0].Columns[i].ColumnName != "Others")
                                                {
                                                    drHeaders[i] = ds.Tables[0].Columns[i].ColumnName;
                                                }
                                                else if (ds.Tables[0].Columns[i].ColumnName == "Others")
                                                {
                                                    drHeaders[i] = ds.Tables[0].Columns[i].ColumnName;
                                                }
                                                FieldHeader++;
                                            }
                                            // The labels are taken before the renaming that
                                            // follows, so HeaderLabels keeps the original names
                                            // while the data columns past index 15 get the generic
                                            // Field names.
                                            dtHeaderLabel.Rows.InsertAt(drHeaders, 0);
                                            // From index 16 on, every column except Others is
                                            // renamed Field1, Field2 and so on. In the 14-column
                                            // example, indices 16 to 19 hold iField2 to iField5
                                            // and become Field1 to Field4; with 25 columns,
                                            // indices 16 to 24 become Field1 to Field9, skipping
                                            // Others if it sits there.
                                            for (int i = 16; i < ds.Tables[0].Columns.Count; i++)
                                            {
                                                if (ds.Tables[0].Columns[i].ColumnName != "Others")
                                                {
                                                    ds.Tables[0].Columns[i].ColumnName = "Field" + FieldCount;
                                                    FieldCount++;
                                                }

                                            }
                                        }

                                        // This report has its own Arabic layout,
                                        // detailedAttendance_AR.rpt, while ReportType does not
                                        // select a layout here.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\detailedAttendance_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\detailedAttendance.rpt"));
                                        }

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dscompany.Tables[0]);
                                        rptDoc.Database.Tables["HeaderLabels"].SetDataSource(dtHeaderLabel);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

                case "Report_Monthly_Attendance":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Monthly Attendance";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Monthly Attendance Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // For ReportType "0" the layout is
                                        // RptMonthlyAttendance.rpt or its Arabic form. Any other
                                        // value loads RptMonthlyAttendanceDetail.rpt in English
                                        // but the same Arabic layout as "0".
                                        if (ReportType == "0")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptMonthlyAttendance_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptMonthlyAttendance.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptMonthlyAttendance_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptMonthlyAttendanceDetail.rpt"));
                                            }
                                            // For every ReportType other than "0", in both
                                            // languages, result table 1 is bound to Table1, so the
                                            // query must return a second table for those types;
                                            // the empty check looks only at table 0.
                                            rptDoc.Database.Tables["Table1"].SetDataSource(ds.Tables[1]);
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Employee_Shift_Allocation":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        // The header title is "Shift Not Allocated Report" for every ReportType of
                        // this report.
                        drrow["ReportName"] = "Shift Not Allocated Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);
                        // ReportType "0" and the other values run the same fetch but differ in
                        // layout and bound table. For "0" the English layout is
                        // EmployeeShiftAllocationReport.rpt; other values use
                        // RptShiftNotAllocatedReport.rpt, and Arabic uses
                        // RptShiftNotAllocatedReport_AR.rpt in both.
                        if (ReportType == "0")
                        {
                            ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (ds != null)
                            {

                                if (ds.Tables.Count > 0)
                                {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {


                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptShiftNotAllocatedReport_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\EmployeeShiftAllocationReport.rpt"));
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                            // For ReportType "0" the data bound to Table is result
                                            // table 1, even though the empty check looks at table
                                            // 0, so the query must return two tables for this
                                            // type.
                                            rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[1]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                        }
                                        else
                                        {
                                            string strbody = string.Empty;
                                            strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }

                                }
                            }
                        }
                        else
                        {
                            ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (ds != null)
                            {

                                if (ds.Tables.Count > 0)
                                {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {


                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptShiftNotAllocatedReport_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptShiftNotAllocatedReport.rpt"));
                                            }

                                            rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                        }
                                        else
                                        {
                                            string strbody = string.Empty;
                                            strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                        }

                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }

                                }
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_ShiftNotAllocated":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Shift Not Allocated Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        // This report matches the non-"0" path of
                        // Report_Employee_Shift_Allocation: the same layouts, the same table 0
                        // binding and the same header title.
                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {


                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\RptShiftNotAllocatedReport_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\RptShiftNotAllocatedReport.rpt"));
                                        }

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }

                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "LeaveDetails":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Absent";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Leave & Permission Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);
                        DataSet leaveSuppr = new DataSet();
                        DataSet leaveunpl = new DataSet();
                        DataSet permissionSuppr = new DataSet();
                        DataSet permissionunpl = new DataSet();

                        // Four separate fetches share the schedule's filters and ReportType but
                        // use fixed data names instead of ReportName. Each set's first table feeds
                        // one layout table: leave, unplanned, permission and permissionunplanned.
                        leaveSuppr = objGetReports.SelectReportData(Filters, "DailyReport-DailyLeave", ReportType);
                        leaveunpl = objGetReports.SelectReportData(Filters, "DailyReport-DailyLeaveUnplanned", ReportType);
                        permissionSuppr = objGetReports.SelectReportData(Filters, "DailyReport-DailyPermission", ReportType);
                        permissionunpl = objGetReports.SelectReportData(Filters, "DailyReport-DailyPermissionUnplanned", ReportType);



                        if (leaveSuppr != null && leaveunpl != null && permissionSuppr != null && permissionunpl != null)
                        {
                            if (EmailSendType == 1)
                            {
                                if (LanguageName == "Arabic")
                                {
                                    rptDoc.Load(Path.GetFullPath("Reports\\absent_AR.rpt"));

                                }
                                else
                                {
                                    rptDoc.Load(Path.GetFullPath("Reports\\DailyReport.rpt"));

                                }
                                // No DtFormat or TimeFormat parameters are set for this layout,
                                // and no Table data binding is made; only the header, the four
                                // sets and the company details are bound.
                                rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                rptDoc.Database.Tables["leave"].SetDataSource(leaveSuppr.Tables[0]);
                                rptDoc.Database.Tables["unplanned"].SetDataSource(leaveunpl.Tables[0]);
                                rptDoc.Database.Tables["permission"].SetDataSource(permissionSuppr.Tables[0]);
                                rptDoc.Database.Tables["permissionunplanned"].SetDataSource(permissionunpl.Tables[0]);
                                rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                // The attachment file is named after the schedule's ReportName,
                                // LeaveDetails, not after the four data names.
                                EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);
                            }
                            else
                            {
                                string strbody = string.Empty;
                                strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                            }
                            // No empty-data check is made on the four leave and permission sets,
                            // so an empty result still builds and sends the report.
                        }
                        else
                        {
                            // This branch runs only when one of the four sets is null. Like the
                            // other reports, a "No Records Found" mail records status 1 below.
                            Subject = Subject + " -  No Records Found ";
                            TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                        }
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                    }

                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

                case "Report_Absent":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Absent";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Absent Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // The layouts are absent.rpt and absent_AR.rpt; ReportType
                                        // reaches only SelectReportData here.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\absent_AR.rpt"));

                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\absent.rpt"));

                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_OnDutyEntry":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "OnDuty Entry Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // OnDutyEntry.rpt loads, or OnDutyEntry_AR.rpt for Arabic;
                                        // ReportType reaches only SelectReportData.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\OnDutyEntry_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\OnDutyEntry.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;


                // Two spellings share one case, so a schedule stored under either name builds the
                // early entry report, and Report_Late_Entry with ReportType "EarlyEntry" is
                // remapped into it too. The exported file takes whichever spelling ReportName
                // holds.
                case "Report_EarltEntry":
                case "Report_EarlyEntry":
                    try
                    {

                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Early Entry";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Early Entry Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\EarlyEntry_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\EarlyEntry.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Late_Entry":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Late Entry";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Late Entry Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        // Reached when Report_Late_Entry has ReportType "LateEntry" or any value
                        // outside the four remap values; ReportType is still passed to
                        // SelectReportData unchanged.
                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // LateInstanceReport.rpt loads, or
                                        // LateInstanceReport_AR.rpt for Arabic.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\LateInstanceReport_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\LateInstanceReport.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Early_Exit":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Absent";


                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Early Exit Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        // Reached directly or through Report_Late_Entry with ReportType
                        // "EarlyExit"; in the second route SelectReportData receives ReportName
                        // Report_Early_Exit with ReportType "EarlyExit".
                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\earlyExit_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\earlyExit.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Late_Exit":
                    try
                    {

                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Late Exit";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Late Exit Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        // Reached directly or through Report_Late_Entry with ReportType
                        // "LateExit", which SelectReportData then receives along with ReportName
                        // Report_Late_Exit.
                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\lateExit_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\lateExit.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Leave":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Leave";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Leave Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {
                                        // ReportType "0" loads leave.rpt and any other value
                                        // RptLeaveSummary.rpt, each with an Arabic form.
                                        if (ReportType == "0")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\leave_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\leave.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLeaveSummary_AR.rpt"));

                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLeaveSummary.rpt"));
                                            }
                                        }

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);


                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Punctuality":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Punctuality";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Punctuality Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // punctuality.rpt loads, or punctuality_AR.rpt for Arabic;
                                        // apart from the layout names this case follows the common
                                        // pattern exactly.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\punctuality_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\punctuality.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

                case "Report_Discrepancy":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Discrepancy";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Discrepancy Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // discrepancy.rpt loads, or discrepancy_AR.rpt for Arabic;
                                        // ReportType affects only the fetch.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\discrepancy_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\discrepancy.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Permission":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Permission";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Permission Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {
                                        // rptPermission.rpt loads, or rptPermission_AR.rpt for
                                        // Arabic; ReportType affects only the fetch.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\rptPermission_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\rptPermission.rpt"));
                                        }

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_ManualTimeEntry":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Manual Time Entry";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Manual Time Entry Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // ManualTimeEntry.rpt loads, or ManualTimeEntry_AR.rpt for
                                        // Arabic; ReportType affects only the fetch.
                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\ManualTimeEntry_AR.rpt"));
                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\ManualTimeEntry.rpt"));
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "MustoRollReport":
                    try
                    {
                        // Workdays starts at 0 and stays 0 unless the working-days lookup below
                        // returns a non-null TotalWokingDays in its first row.
                        int Workdays = 0;
                        DataSet Dsworkingdays = new DataSet();
                        DataTable dtMonthYear = new DataTable();
                        // GetDateMonth receives the raw range. Its first row supplies Month, Year,
                        // TS and Fromdate into the shared fields, which no other case reads.
                        dtMonthYear = objGetReports.GetDateMonth(FromDate, ToDate);
                        // When GetDateMonth returns no row, strMonth, strYear, strDay and
                        // strFromDate are null, not what an earlier schedule in this run left in
                        // the fields.
                        if (dtMonthYear.Rows.Count > 0)
                        {
                            strMonth = Convert.ToString(dtMonthYear.Rows[0]["Month"]);
                            strYear = Convert.ToString(dtMonthYear.Rows[0]["Year"]);
                            strDay = Convert.ToString(dtMonthYear.Rows[0]["TS"]);
                            strFromDate = Convert.ToString(dtMonthYear.Rows[0]["Fromdate"]);
                        }
                        else
                        {
                            strMonth = null;
                            strYear = null;
                            strDay = null;
                            strFromDate = null;
                        }
                        // Working days are looked up by the month and year strings; when
                        // GetDateMonth returned no row, both are passed as null.
                        Dsworkingdays = objGetReports.SelectTotalWorkingDays(strMonth, strYear);
                        // When the value is present it must convert to an int; text that is not a
                        // number throws FormatException and lands in the catch with status 0.
                        if (Dsworkingdays != null)
                        {
                            if (Dsworkingdays.Tables.Count > 0)
                            {
                                if (Dsworkingdays.Tables[0].Rows.Count > 0)
                                {
                                    if (Dsworkingdays.Tables[0].Rows[0]["TotalWokingDays"] != DBNull.Value)
                                    {
                                        Workdays = Convert.ToInt32(Dsworkingdays.Tables[0].Rows[0]["TotalWokingDays"]);
                                    }
                                }
                            }
                        }

                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";


                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        // The working-day count is stored in Address2, the one header column this
                        // case does not leave empty, under the title "Form 25 Report".
                        drrow["Address2"] = Workdays;
                        drrow["ReportName"] = "Form 25 Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        DataTable dtt1 = new DataTable();
                        DataColumn DCname = new DataColumn();
                        DCname.ColumnName = "Name";
                        dtt1.Columns.Add(DCname);
                        DataColumn DCfature = new DataColumn();
                        DCfature.ColumnName = "FatherName";
                        dtt1.Columns.Add(DCfature);
                        DataColumn DCdesignation = new DataColumn();
                        DCdesignation.ColumnName = "Designation";
                        dtt1.Columns.Add(DCdesignation);
                        DataColumn DCempcodeid = new DataColumn();
                        DCempcodeid.ColumnName = "Employee_Code_Id";
                        dtt1.Columns.Add(DCempcodeid);
                        DataColumn DCpresent = new DataColumn();
                        DCpresent.ColumnName = "Present";
                        dtt1.Columns.Add(DCpresent);
                        DataColumn DCabsent = new DataColumn();
                        DCabsent.ColumnName = "Absent";
                        dtt1.Columns.Add(DCabsent);
                        DataColumn DCleave = new DataColumn();
                        DCleave.ColumnName = "Leave";
                        dtt1.Columns.Add(DCleave);
                        DataColumn DCHoliday = new DataColumn();
                        DCHoliday.ColumnName = "Holiday";
                        dtt1.Columns.Add(DCHoliday);
                        DataColumn DCTotalOT = new DataColumn();
                        DCTotalOT.ColumnName = "TotalOT";
                        dtt1.Columns.Add(DCTotalOT);
                        for (int i = 1; i <= 31; i++)
                        {
                            DataColumn DCday1 = new DataColumn();
                            DCday1.ColumnName = "Day" + i;
                            dtt1.Columns.Add(DCday1);
                        }


                        DataSet dsData;
                        DataSet dsData1;

                        dsData = new DataSet();
                        dsData1 = new DataSet();
                        // Convert.ToInt32 turns a null strDay into 0, so with no GetDateMonth row
                        // iDay is 0. Only a value above 31 swaps in strFromDate; since the filters
                        // were filled before the switch, the swap changes just the FromDate
                        // written to the status rows. TS 40 replaces FromDate with the Fromdate
                        // column, TS 30 keeps it, and a non-numeric TS throws and records status
                        // 0.
                        int iDay = Convert.ToInt32(strDay);
                        if (iDay > 31)
                        {
                            FromDate = strFromDate;
                        }
                        // ReportType "0" loads the summary layout on C-size paper. Other values
                        // load the in-out layout with default paper and extra range and display
                        // parameters. Both bind table 1 as Table1, so the procedure must return two
                        // tables.
                        if (ReportType == "0")
                        {
                            dsData = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                            if (dsData != null)
                            {

                                if (dsData.Tables.Count > 0)
                                {
                                    if (dsData.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {


                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\EmployeInOutSummary_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\EmployeeInOutSummary.rpt"));
                                            }
                                            // Set after Load, which takes the layout's own paper size.
                                            rptDoc.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.PaperCsheet;
                                            rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsData.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                            // The summary layout binds result table 1 as Table1
                                            // next to table 0 as Table.
                                            rptDoc.Database.Tables["Table1"].SetDataSource(dsData.Tables[1]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                        }
                                        else
                                        {
                                            string strbody = string.Empty;
                                            strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }

                                }
                            }
                        }
                        else
                        {
                            dsData1 = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                            if (dsData1 != null)
                            {

                                if (dsData1.Tables.Count > 0)
                                {
                                    if (dsData1.Tables[0].Rows.Count > 0)
                                    {
                                        if (EmailSendType == 1)
                                        {

                                            // In this branch the paper size is set to the default
                                            // before Load, the opposite order from the summary
                                            // branch above.
                                            rptDoc.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.DefaultPaperSize;
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\EmployeeInOut_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\EmployeeInOut.rpt"));
                                            }
                                            rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                            rptDoc.Database.Tables["Table"].SetDataSource(dsData1.Tables[0]);
                                            rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                            rptDoc.Database.Tables["Table1"].SetDataSource(dsData1.Tables[1]);
                                            rptDoc.SetParameterValue("DtFormat", DateFormat);
                                            rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                            // This layout also takes FromDate and ToDate
                                            // parameters holding the display range, and a Display
                                            // parameter set to "Both".
                                            rptDoc.SetParameterValue("FromDate", FromDateInReport);
                                            rptDoc.SetParameterValue("ToDate", ToDateInReport);
                                            rptDoc.SetParameterValue("Display", "Both");
                                            EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                        }
                                        else
                                        {
                                            string strbody = string.Empty;
                                            strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                            TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                        }
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }
                                    else
                                    {
                                        Subject = Subject + " -  No Records Found ";
                                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                    }

                                }

                            }
                        }

                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

                case "Report_SummaryReport":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Summary Entry";


                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Summary Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);
                        DataSet ds1 = new DataSet();
                        ds1 = objGetReports.SelectReportData(Filters, ReportName, ReportType);


                        if (ds1 != null)
                        {

                            if (ds1.Tables.Count > 0)
                            {
                                if (ds1.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        if (LanguageName == "Arabic")
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\SummaryReport_AR.rpt"));

                                        }
                                        else
                                        {
                                            rptDoc.Load(Path.GetFullPath("Reports\\SummaryReport.rpt"));

                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds1.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        // The summary layout binds result table 1 as Table1, so
                                        // the query must return two tables; the empty check looks
                                        // only at table 0.
                                        rptDoc.Database.Tables["Table1"].SetDataSource(ds1.Tables[1]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_Overtime":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Over Time";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "Over Time Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        DataSet ds1 = new DataSet();

                        ds1 = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds1 != null)
                        {

                            if (ds1.Tables.Count > 0)
                            {
                                if (ds1.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {

                                        // ReportType "CompOff" loads the compensation layout,
                                        // "OverTime" the overtime layout, and any other value, "0"
                                        // included, the combined OTCompensation layout; each has
                                        // an Arabic form.
                                        if (ReportType == "CompOff")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\Compensation_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\Compensation.rpt"));
                                            }
                                        }
                                        else if (ReportType == "OverTime")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\overTime_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\overTime.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\OTCompensation_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\OTCompensation.rpt"));
                                            }
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds1.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_LessHoursWorked":
                    try
                    {
                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";

                        DataRow drrow;

                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "LessHoursWorked";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);

                        ds = objGetReports.SelectReportData(Filters, ReportName, ReportType);
                        if (ds != null)
                        {

                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {
                                        // ReportType "0" loads RptLessHoursWorked.rpt and any
                                        // other value RptLessHoursWorkedSummary.rpt, each with an
                                        // Arabic form.
                                        if (ReportType == "0")
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLessHoursWorked_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLessHoursWorked.rpt"));
                                            }
                                        }
                                        else
                                        {
                                            if (LanguageName == "Arabic")
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLessHoursWorkedSummary_AR.rpt"));
                                            }
                                            else
                                            {
                                                rptDoc.Load(Path.GetFullPath("Reports\\RptLessHoursWorkedSummary.rpt"));

                                            }
                                        }
                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;
                case "Report_FirstInPunchDifference":
                    try
                    {

                        DataTable dsHeader;
                        dsHeader = new DataTable();
                        dsHeader = ObjHeader.CreateHeader();
                        dsHeader.TableName = "Header";

                        DataRow drrow;
                        drrow = dsHeader.NewRow();
                        drrow["Link"] = 1;
                        drrow["Hdr1"] = "";
                        drrow["Hdr2"] = "";
                        drrow["Address1"] = "";
                        drrow["Address2"] = "";
                        drrow["ReportName"] = "In Punch Deviation Hours Report";
                        drrow["FromDate"] = FromDateInReport;
                        drrow["ToDate"] = ToDateInReport;
                        dsHeader.Rows.Add(drrow);
                        DataSet ds1 = new DataSet();

                        // The raw range this fetch receives was already moved back one day in
                        // GetEmailSchedule, so the query covers the shifted days.
                        ds1 = objGetReports.SelectReportData(Filters, ReportName, ReportType);

                        if (ds1 != null)
                        {

                            if (ds1.Tables.Count > 0)
                            {
                                if (ds1.Tables[0].Rows.Count > 0)
                                {
                                    if (EmailSendType == 1)
                                    {


                                        // A single layout, RptInPunchDeviationHours.rpt, serves
                                        // every language and every ReportType.
                                        rptDoc.Load(Path.GetFullPath("Reports\\RptInPunchDeviationHours.rpt"));

                                        rptDoc.Database.Tables["Header"].SetDataSource(dsHeader);
                                        rptDoc.Database.Tables["Table"].SetDataSource(ds1.Tables[0]);
                                        rptDoc.Database.Tables["Table_1"].SetDataSource(dsHeaderInfo.Tables[0]);
                                        rptDoc.SetParameterValue("DtFormat", DateFormat);
                                        rptDoc.SetParameterValue("TimeFormat", TimeFormat);
                                        EmailSendWithAttachment(FileFormat, EmailContent, Subject, ToEmail, CCEmail, ReportName, rptDoc);

                                    }
                                    else
                                    {
                                        string strbody = string.Empty;
                                        strbody = LinkCreation(EmailContent, Authentication, ScheduleId, FromDateInReport, ToDateInReport, LanguageName, DateFormat, TimeFormat);
                                        TriggerMail(strbody, Subject, ToEmail, CCEmail, null);
                                    }
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }
                                else
                                {
                                    Subject = Subject + " -  No Records Found ";
                                    TriggerMail(EmailContent, Subject, ToEmail, CCEmail, null);
                                    objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 1);
                                }

                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        objGetReports.InsertEmailScheduleStatus(ScheduleId, FromDate, ToDate, System.DateTime.Now.ToString("yyyy-MM-dd"), 0);
                    }
                    break;

            }
            // Releases the document's engine job once the schedule is done.
            rptDoc.Close();
            rptDoc.Dispose();
        }
        /// <summary>
        /// Exports the loaded document to a file on drive D named after ReportName, mails it
        /// through TriggerMail and deletes the file. Every run of a report uses the same file name,
        /// one schedule at a time. Any failure is rethrown to the calling case, which records
        /// status 0.
        /// </summary>
        public void EmailSendWithAttachment(string FileFormat, string EmailContent, string Subject, string ToEmail, string CCEmail, string ReportName, CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc)
        {
            try
            {
                // Attachment mails carry no link, so every {Link} placeholder is removed instead
                // of filled.
                if (EmailContent.Contains("{Link}"))
                {
                    EmailContent = EmailContent.Replace("{Link}", "");
                }
                // FileFormat must be exactly PDF, Excel, RichText or Word. Any other value sends
                // no mail and throws, so the caller records status 0.
                if (FileFormat == "PDF")
                {
                    // For ReportName "Report_Absent" the file is D:\Report_Absent.pdf. Drive D
                    // must exist and be writable; if ExportToDisk throws, no attachment is made
                    // and nothing is deleted.
                    rptDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, "D:\\" + ReportName + ".pdf");

                    // The attachment opens the exported file by path, which is why the file must
                    // stay on disk until the attachment is disposed.
                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment("D:\\" + ReportName + ".pdf");

                    try
                    {
                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, attachment);
                    }
                    finally
                    {
                        // The attachment holds the exported file open, so it is disposed before the
                        // delete. Both also run when TriggerMail throws.
                        attachment.Dispose();
                        if (File.Exists("D:\\" + ReportName + ".pdf"))
                        {
                            File.Delete("D:\\" + ReportName + ".pdf");
                        }
                    }


                }
                else if (FileFormat == "Excel")
                {
                    // Excel, RichText and Word follow the PDF pattern, with the extensions .xls,
                    // .rtf and .doc and the matching ExportFormatType values.
                    rptDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.Excel, "D:\\" + ReportName + ".xls");

                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment("D:\\" + ReportName + ".xls");

                    try
                    {
                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, attachment);
                    }
                    finally
                    {
                        attachment.Dispose();
                        if (File.Exists("D:\\" + ReportName + ".xls"))
                        {
                            File.Delete("D:\\" + ReportName + ".xls");
                        }
                    }
                }
                else if (FileFormat == "RichText")
                {
                    rptDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.RichText, "D:\\" + ReportName + ".rtf");

                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment("D:\\" + ReportName + ".rtf");

                    try
                    {
                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, attachment);
                    }
                    finally
                    {
                        attachment.Dispose();
                        if (File.Exists("D:\\" + ReportName + ".rtf"))
                        {
                            File.Delete("D:\\" + ReportName + ".rtf");
                        }
                    }
                }
                else if (FileFormat == "Word")
                {
                    rptDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.WordForWindows, "D:\\" + ReportName + ".doc");

                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment("D:\\" + ReportName + ".doc");

                    try
                    {
                        TriggerMail(EmailContent, Subject, ToEmail, CCEmail, attachment);
                    }
                    finally
                    {
                        attachment.Dispose();
                        if (File.Exists("D:\\" + ReportName + ".doc"))
                        {
                            File.Delete("D:\\" + ReportName + ".doc");
                        }
                    }
                }
                else
                {
                    throw new Exception("File type " + FileFormat + " is not PDF, Excel, RichText or Word");
                }

            }
            catch (Exception Ex)
            {
                // The exception goes back to the LoadReport case that called this method, where
                // the catch writes status 0.
                throw Ex;
            }
        }

        /// <summary>
        /// Maps a day name to the number GetSampleWeekDays expects: Sunday = 1 through Saturday
        /// = 7. Matching is exact and case-sensitive. Any other text, including an empty or
        /// lowercase name, falls back to "1", the Sunday value.
        /// </summary>
        private string SelectDropDownItem(string WeekName)
        {
            // The switch compares exact strings, so "Wednesday" returns "4", while any text
            // without a case keeps this starting value.
            string strWeekName = "1";
            switch (WeekName)
            {
                case "Sunday":
                    strWeekName = "1";
                    break;
                case "Monday":
                    strWeekName = "2";
                    break;
                case "Tuesday":
                    strWeekName = "3";
                    break;
                case "Wednesday":
                    strWeekName = "4";
                    break;
                case "Thursday":
                    strWeekName = "5";
                    break;
                case "Friday":
                    strWeekName = "6";
                    break;
                case "Saturday":
                    strWeekName = "7";
                    break;
            }
            return strWeekName;
        }

    }
}
