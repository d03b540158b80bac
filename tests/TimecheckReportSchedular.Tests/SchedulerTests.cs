/*
 * These tests run scheduler passes of the service and of the console program on seeded schedule
 * rows. They check the captured mail, the text listing that stands in the attachment, and the rows
 * in TA_Tbl_EmailScheduleStatus. Start resets the database and the mailbox and seeds one level
 * with one employee who punches in today, so a raw data report has a row. Statuses reads a
 * schedule's status rows as a status plus from and to dates in yyyy-MM-dd form, to compare with
 * Seed.Today-based values. One test instead calls GetReports directly and counts open server
 * connections around failing commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TimecheckReportSchedularService;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>The scheduler's passes in the service, from the schedule row to the mail and the status row.</summary>
    public class SchedulerTests
    {
        private const string RawFilters = "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=0";

        /// <summary>
        /// Returns the level id, which the tests pass as the schedule's companyId.
        /// </summary>
        private static int Start()
        {
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("Acme");
            int ann = Seed.Employee("Ann", "Lee", "C001", level);
            Seed.Punch(ann, Seed.Today + " 09:05", "IN");
            return level;
        }

        /// <summary>
        /// Dates are formatted by the database so that they compare equal to the strings built by
        /// the tests.
        /// </summary>
        private static object[][] Statuses(int schedule) =>
            Db.Rows("SELECT Status, DATE_FORMAT(DurationFrom, '%Y-%m-%d'), DATE_FORMAT(DurationTo, '%Y-%m-%d') FROM TA_Tbl_EmailScheduleStatus WHERE ScheduleId = @p0", schedule).ToArray();

        [Fact]
        public void DailyScheduleIsMailedOncePerDayWithItsStatus()
        {
            int level = Start();
            // A separate employee is seeded as the schedule's creator, and the {Created By}
            // placeholder is expected to show his full name.
            int creator = Seed.Employee("Carl", "Boss", "C009", level);
            int id = Seed.Schedule("Daily", "Report_RawData", "daily@localhost", companyId: level, createdBy: creator,
                subject: "{Report Name} | {Schedule Name} | {Duration} | {Created By}", content: "<p>{Created By} sends {Report Name} for {Duration} ({Schedule Name})</p>");

            // Two passes run on the same day. Mailbox.Single and the single status row then prove
            // the second pass sends nothing.
            Programs.ServicePass("Daily");
            Programs.ServicePass("Daily");

            Mail mail = Mailbox.Single("daily@localhost");
            // A daily schedule's {Duration} is today's date alone, in dd-MM-yyyy form.
            string today = DateTime.Today.ToString("dd-MM-yyyy");
            Assert.Equal("Report_RawData | Daily Report_RawData | " + today + " | Carl Boss", mail.Subject);
            Assert.Contains("Carl Boss sends Report_RawData for " + today + " (Daily Report_RawData)", mail.Body);
            // Attachments are keyed by file name. Their text names the layout file and the
            // report's rows.
            string listing = mail.Attachments["Report_RawData.pdf"];
            Assert.Contains("Layout: RptRawData.rpt", listing);
            Assert.Contains("| Ann Lee | C001 | Acme |", listing);
            Assert.Equal(new[] { new object[] { 1, Seed.Today, Seed.Today } }, Statuses(id));
            // The exported file is expected to be gone from the export folder once the mail has
            // been sent.
            Assert.False(File.Exists(Programs.ExportFolder + "Report_RawData.pdf"));
        }

        [Fact]
        public void WeeklyAndMonthlyRangesReachTheQueryAndTheDuration()
        {
            int level = Start();
            DateTime today = DateTime.Today;
            // Subtracting DayOfWeek reaches this week's Sunday, and 7 more days reach the Sunday
            // before it. On a Wednesday (DayOfWeek 3) that is 10 days back, so Monday is 9 days
            // back and Friday 5 days back.
            DateTime lastSunday = today.AddDays(-(int)today.DayOfWeek - 7);
            // This is the first day of the previous month.
            DateTime monthStart = new DateTime(today.Year, today.Month, 1).AddMonths(-1);
            int ben = Seed.Employee("Ben", "Ray", "C002", level);
            Seed.Punch(ben, lastSunday.AddDays(1).ToString("yyyy-MM-dd") + " 08:00", "IN");  // Monday: inside
            Seed.Punch(ben, lastSunday.AddDays(5).ToString("yyyy-MM-dd") + " 08:01", "IN");  // Friday: inside
            Seed.Punch(ben, lastSunday.AddDays(6).ToString("yyyy-MM-dd") + " 08:02", "IN");  // Saturday: outside
            Seed.Punch(ben, monthStart.AddDays(1).ToString("yyyy-MM-dd") + " 07:00", "IN");   // 2nd: inside
            Seed.Punch(ben, monthStart.ToString("yyyy-MM-dd") + " 07:01", "IN");              // 1st: outside
            Seed.Schedule("Weekly", "Report_RawData", "weekly@localhost", companyId: level, dayFrom: "Monday", dayTo: "Friday", subject: "{Duration}");
            // With DateFrom 2 and DateTo 40, the subject is expected to run from the 2nd to the
            // month's last day, so a DateTo beyond the month's length ends at month end.
            Seed.Schedule("Monthly", "Report_RawData", "monthly@localhost", companyId: level, dateFrom: 2, dateTo: 40, subject: "{Duration}");

            Programs.ServicePass("Weekly");
            Programs.ServicePass("Monthly");

            Mail weekly = Mailbox.Single("weekly@localhost");
            // A range {Duration} is "from - to", both in dd-MM-yyyy form.
            Assert.Equal(lastSunday.AddDays(1).ToString("dd-MM-yyyy") + " - " + lastSunday.AddDays(5).ToString("dd-MM-yyyy"), weekly.Subject);
            string week = weekly.Attachments["Report_RawData.pdf"];
            Assert.Contains("08:00:00", week);
            Assert.Contains("08:01:00", week);
            Assert.DoesNotContain("08:02:00", week);
            Mail monthly = Mailbox.Single("monthly@localhost");
            DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);
            Assert.Equal(monthStart.AddDays(1).ToString("dd-MM-yyyy") + " - " + monthEnd.ToString("dd-MM-yyyy"), monthly.Subject);
            Assert.Contains("07:00:00", monthly.Attachments["Report_RawData.pdf"]);
            Assert.DoesNotContain("07:01:00", monthly.Attachments["Report_RawData.pdf"]);
        }

        [Theory]
        [InlineData("PDF", "Report_RawData.pdf")]
        [InlineData("Excel", "Report_RawData.xls")]
        [InlineData("RichText", "Report_RawData.rtf")]
        [InlineData("Word", "Report_RawData.doc")]
        public void EachFileTypeIsAttachedThenDeleted(string fileType, string fileName)
        {
            int level = Start();
            // In attachment mode the {Link} placeholder must not survive into the body.
            Seed.Schedule("Daily", "Report_RawData", "file@localhost", companyId: level, fileType: fileType, content: "Attached{Link}");

            Programs.ServicePass("Daily");

            Mail mail = Mailbox.Single("file@localhost");
            // Each FileType name maps to one extension, and the mail carries just that one file.
            Assert.Equal(new[] { fileName }, mail.Attachments.Keys.ToArray());
            Assert.Contains("Table RawData", mail.Attachments[fileName]);
            Assert.DoesNotContain("{Link}", mail.Body);
            Assert.False(File.Exists(Programs.ExportFolder + fileName));
        }

        [Theory]
        [InlineData(1, "http://localhost/TimeCheck/Index.aspx?ScheduleId=", new[] { "ScheduleId", "FromDate", "ToDate" }, false)]
        [InlineData(0, "http://localhost/TimeCheck/Reports/TA_UI_Report_ReportViewer.aspx?ScheduleId=", new[] { "ScheduleId", "Language", "FromDate", "ToDate", "DateFormat", "TimeFormat" }, false)]
        [InlineData(1, "http://localhost/TimeCheck/Index.aspx?ScheduleId=", new[] { "ScheduleId", "FromDate", "ToDate" }, true)]
        public void LinkMailsCarryEncryptedQueryValues(int authentication, string page, string[] keys, bool console)
        {
            int level = Start();
            // EmailSendType 2 sends a link with no attachment. Authentication 1 expects Index.aspx
            // with three keys, and 0 expects the report viewer page with six keys.
            int id = Seed.Schedule("Daily", "Report_RawData", "link@localhost", companyId: level, emailSendType: 2, authentication: authentication, content: "See below");

            if (console)
                Programs.ConsolePass("Daily");
            else
                Programs.ServicePass("Daily");

            Mail mail = Mailbox.Single("link@localhost");
            Assert.Empty(mail.Attachments);
            // The first href in the body is taken as the link.
            string href = Regex.Match(mail.Body, "href=\"([^\"]+)\"").Groups[1].Value;
            Assert.StartsWith(page, href);
            // Each pair is split at its first '=' only, so a value that itself holds '=' stays
            // whole.
            var query = href.Substring(href.IndexOf('?') + 1).Split('&').Select(p => p.Split(new[] { '=' }, 2)).ToArray();
            Assert.Equal(keys, query.Select(p => p[0]).ToArray());
            // Every query value is decrypted so that it can be compared with plain text.
            var values = query.ToDictionary(p => p[0], p => Encryption.Decrypt(p[1], ""));
            Assert.Equal(id.ToString(), values["ScheduleId"]);
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy"), values["FromDate"]);
            // Only the viewer page carries the language and the date and time formats.
            if (authentication == 0)
                Assert.Equal(new[] { "English", "dd/MM/yyyy", "hh:mm tt" }, new[] { values["Language"], values["DateFormat"], values["TimeFormat"] });
            Assert.Equal(new[] { new object[] { 1, Seed.Today, Seed.Today } }, Statuses(id));
        }

        /// <summary>A file type other than the four names sends nothing and fails the schedule.</summary>
        [Fact]
        public void AnUnknownFileTypeWritesStatusZero()
        {
            int level = Start();
            // Lower-case "pdf" is not one of the four names accepted in the file-type test, so no
            // mail goes out and the status is 0.
            int id = Seed.Schedule("Daily", "Report_RawData", "pdf@localhost", companyId: level, fileType: "pdf");

            Programs.ServicePass("Daily");

            Assert.Empty(Mailbox.For("pdf@localhost"));
            Assert.Equal(0, Statuses(id).Single()[0]);
        }

        /// <summary>
        /// The first-in difference runs on the day before the schedule's range: its rows, its
        /// {Duration} and its status row, in either program.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FirstInDifferenceReportsTheDayBefore(bool console)
        {
            int level = Start();
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            int ben = Seed.Employee("Ben", "Ray", "C002", level);
            // The shift runs from 09:00 to 17:00 yesterday, and Ben punches in ten minutes after
            // its start.
            int shift = Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime) VALUES ('General', 'GEN', '09:00', '17:00')");
            Db.Exec("INSERT INTO TA_Tbl_ShiftAllocation (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", ben, yesterday, shift);
            Seed.Punch(ben, yesterday + " 09:10", "IN");
            int id = Seed.Schedule("Daily", "Report_FirstInPunchDifference", "first@localhost", companyId: level, subject: "{Duration}");

            if (console)
                Programs.ConsolePass("Daily");
            else
                Programs.ServicePass("Daily");

            Mail mail = Mailbox.Single("first@localhost");
            // The subject holds only yesterday's date, not today's.
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy"), mail.Subject);
            Assert.Contains("| Ben Ray | C002 | Acme |", mail.Attachments.Values.Single());
            Assert.Equal(new[] { new object[] { 1, yesterday, yesterday } }, Statuses(id));
        }

        /// <summary>A status insert, a query with a rejected parameter and a missing procedure, each failing, give their connections back.</summary>
        [Fact]
        public void FailedCommandsCloseTheirConnections()
        {
            Db.Reset();
            // This counts the server connections that the 'timecheck' user has open.
            Func<long> open = () => Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE USER = 'timecheck'"));
            // A first successful call runs before the baseline is taken, so any connection it
            // leaves open is already counted.
            GetReports.GetDataSet("Proc_TA_DateandTimeFormat");
            long before = open();

            // Each round repeats the three failures. A connection kept by any of them would raise
            // the final count.
            for (int i = 0; i < 3; i++)
            {
                // Empty date strings make the status insert throw.
                Assert.ThrowsAny<Exception>(() => new GetReports().InsertEmailScheduleStatus(1, "", "", "", 0));
                Assert.ThrowsAny<Exception>(() => GetReports.GetDataSet("Proc_TA_Rpt_header_email", new System.Collections.Hashtable { { "@LevelId", "Acme" } }));
                Assert.ThrowsAny<Exception>(() => GetReports.GetDataSet("Proc_TA_NoSuchProcedure"));
            }

            // The count after nine failed commands must equal the baseline.
            Assert.Equal(before, open());
        }

        [Fact]
        public void NoRowsMailsNoRecordsFoundAndAFailureWritesStatusZero()
        {
            Db.Reset();
            Mailbox.Clear();
            // After the reset the schedule has no company and no employees, so the report finds no
            // rows.
            int empty = Seed.Schedule("Daily", "Report_RawData", "empty@localhost", subject: "Raw");

            Programs.ServicePass("Daily");

            Mail mail = Mailbox.Single("empty@localhost");
            // The subject is the configured one followed by " -  No Records Found". TrimEnd drops
            // any trailing space.
            Assert.Equal("Raw -  No Records Found", mail.Subject.TrimEnd());
            Assert.Equal(1, Statuses(empty).Single()[0]);

            // The second half starts from a fresh database for the failing schedule.
            Db.Reset();
            Programs.ClearEventLog();
            int failing = Seed.Schedule("Daily", "Report_RawData", "fail@localhost");
            // Port 9 makes the SMTP send fail. The finally block restores port 2525 so that later
            // tests can mail even if the pass throws.
            Db.Exec("UPDATE TA_Tbl_MailConfiguration SET SMTPPort = 9");
            try
            {
                Programs.ServicePass("Daily");
            }
            finally
            {
                Db.Exec("UPDATE TA_Tbl_MailConfiguration SET SMTPPort = 2525");
            }
            Assert.Empty(Mailbox.For("fail@localhost"));
            Assert.Equal(0, Statuses(failing).Single()[0]);
            // The failure is written to the event log behind a prefix that names the report.
            Assert.Contains("Load Report : Report_RawData--->", Programs.EventLogText());
        }
    }
}
