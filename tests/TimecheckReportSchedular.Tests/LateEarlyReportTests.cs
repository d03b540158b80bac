/*
 * Checks the late, early, absence, punctuality and less-hours reports against one seeded day.
 * SeedDay resets the database and mailbox and seeds one level, one 09:00 to 18:00 shift and four
 * employees, one per situation. The mail theories call Programs' service and console entry points,
 * take the single attachment of the single mail and compare its layout name and bound rows with
 * the constants below. The other tests call GetReports through Select to probe the grace edges,
 * the employee-list filter and which days count as working, and check the late-entry inline table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>Late and early entry and exit, the exception report, absence, punctuality and less hours worked.</summary>
    public class LateEarlyReportTests
    {
        private const string Day = "2024-03-04", To = "lateearly@localhost";

        private static string Filters(string reportType = "0") => "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=" + reportType;

        /// <summary>
        /// MinWorkMinutes is fixed at 480, the 08:00 RequiredHours in the less-hours rows; with the
        /// default grace, 09:10 in gives no late row but 09:11 gives 00:11, counted from the shift
        /// start, and 17:55 out gives none while 17:54 gives 00:06.
        /// </summary>
        private static int Shift(string start, string end, int graceIn = 10, int graceOut = 5) =>
            Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime, GraceIn, GraceOut, MinWorkMinutes) VALUES ('General', 'G', @p0, @p1, @p2, @p3, 480)",
                start, end, graceIn, graceOut);

        /// <summary>
        /// The table argument lets the same row go into TA_Tbl_TempShiftAllocation, and a shift of
        /// -1 is what WorkingDaysDecideWhoIsAbsent passes for its day-off cases.
        /// </summary>
        private static void Allocate(int employee, int shift, string table = "TA_Tbl_ShiftAllocation") =>
            Db.Exec("INSERT INTO " + table + " (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", employee, Day, shift);

        /// <summary>One employee on a 09:00-18:00 shift (grace 10 in, 5 out) on Day, with its punches; "+hh:mm" is the next day.</summary>
        private static int Worker(int level, int shift, string card, string inAt, string outAt, string first = "Ann", string gender = "F")
        {
            int id = Seed.Employee(first, "Lee", card, level, gender);
            Allocate(id, shift);
            // A time such as +05:55 becomes 05:55 on the day after Day, for shifts that end after
            // midnight; any other time falls on Day.
            Func<string, string> at = t => (t.StartsWith("+") ? DateTime.Parse(Day).AddDays(1).ToString("yyyy-MM-dd") + " " + t.Substring(1) : Day + " " + t);
            // A null time seeds no punch, which is how Cid has none and how the less-hours edge
            // case has an IN without an OUT.
            if (inAt != null)
                Seed.Punch(id, at(inAt), "IN");
            if (outAt != null)
                Seed.Punch(id, at(outAt), "OUT");
            return id;
        }

        /// <summary>Ann late in and early out, Bob early in and late out, Cid absent, Dan on time but short of hours.</summary>
        private static int SeedDay()
        {
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("Acme");
            int shift = Shift("09:00", "18:00");
            // Ann is 11 minutes late and 10 early out, both past grace; Bob is 30 early in and 20
            // late out; Cid has no punches; Dan's 5 minutes late is inside grace, but leaving at
            // 16:00 he is 2 hours early and works 06:55 of 08:00.
            Worker(level, shift, "C001", "09:11", "17:50");
            Worker(level, shift, "C002", "08:30", "18:20", "Bob", "M");
            Worker(level, shift, "C003", null, null, "Cid", "M");
            Worker(level, shift, "C004", "09:05", "16:00", "Dan", "M");
            return level;
        }

        /// <summary>The columns and rows of one bound table in a listing, the Employee Id dropped and the date reduced to D.</summary>
        private static string[] Bound(string listing, string table)
        {
            // Finds the exact line Table followed by the name, so a table listed as not bound
            // fails the assertion with the whole listing shown; the indented lines after it are
            // the column names and then the rows.
            string[] lines = listing.Replace("\r", "").Split('\n');
            int at = Array.IndexOf(lines, "Table " + table);
            Assert.True(at >= 0, listing);
            // Each line loses everything up to its first bar, the Employee Id column, and the
            // day's MM/dd/yyyy date with any time after it becomes D, so the header Employee Id |
            // Employee Name | ... compares as Employee Name | ...
            return lines.Skip(at + 1).TakeWhile(l => l.StartsWith("  "))
                .Select(l => Regex.Replace(l.Substring(l.IndexOf(" | ") + 3), @"03/04/2024[^|]*", "D ")).ToArray();
        }

        /// <summary>
        /// Each expected constant is the header line and then one entry per row, joined by
        /// semicolons to match the Split in AssertListing.
        /// </summary>
        private const string Who = "Employee Name | CardNo | Level Name | Gender | ";
        private const string LateIn = Who + "Date | Shift | Shift_StartTime | InTime | LateBy;Ann Lee | C001 | Acme | F | D | General | 09:00:00 | 09:11:00 | 00:11";
        private const string EarlyIn = Who + "Date | Shift | Shift_StartTime | InTime | EarlyBy;Bob Lee | C002 | Acme | M | D | General | 09:00:00 | 08:30:00 | 00:30";
        private const string EarlyOut = Who + "Date | Shift | Shift_EndTime | OutTime | EarlyBy;Ann Lee | C001 | Acme | F | D | General | 18:00:00 | 17:50:00 | 00:10;Dan Lee | C004 | Acme | M | D | General | 18:00:00 | 16:00:00 | 02:00";
        private const string LateOut = Who + "Date | Shift | Shift_EndTime | OutTime | LateBy;Bob Lee | C002 | Acme | M | D | General | 18:00:00 | 18:20:00 | 00:20";
        /// <summary>
        /// One row per exception, so Ann and Bob have two each; Dan's late entry inside the grace
        /// makes none, and absent Cid is not listed.
        /// </summary>
        private const string Exceptions = Who + "Date | Shift | Shift_StartTime | Shift_EndTime | InTime | OutTime | Exception | Duration"
            + ";Ann Lee | C001 | Acme | F | D | General | 09:00:00 | 18:00:00 | 09:11:00 | 17:50:00 | Late Entry | 00:11"
            + ";Ann Lee | C001 | Acme | F | D | General | 09:00:00 | 18:00:00 | 09:11:00 | 17:50:00 | Early Exit | 00:10"
            + ";Bob Lee | C002 | Acme | M | D | General | 09:00:00 | 18:00:00 | 08:30:00 | 18:20:00 | Early Entry | 00:30"
            + ";Bob Lee | C002 | Acme | M | D | General | 09:00:00 | 18:00:00 | 08:30:00 | 18:20:00 | Late Exit | 00:20"
            + ";Dan Lee | C004 | Acme | M | D | General | 09:00:00 | 18:00:00 | 09:05:00 | 16:00:00 | Early Exit | 02:00";
        private const string Absent = Who + "Date | Shift | Shift_StartTime | Shift_EndTime;Cid Lee | C003 | Acme | M | D | General | 09:00:00 | 18:00:00";
        /// <summary>
        /// Every employee has one working day; Ann's late day gives 0.00, Dan counts as on time
        /// because his 09:05 is inside the grace, and Cid with no present day shows 0.00.
        /// </summary>
        private const string Punctual = Who + "WorkingDays | PresentDays | OnTimeDays | LateDays | Punctuality"
            + ";Ann Lee | C001 | Acme | F | 1 | 1 | 0 | 1 | 0.00;Bob Lee | C002 | Acme | M | 1 | 1 | 1 | 0 | 100.00"
            + ";Cid Lee | C003 | Acme | M | 1 | 0 | 0 | 0 | 0.00;Dan Lee | C004 | Acme | M | 1 | 1 | 1 | 0 | 100.00";
        /// <summary>
        /// Only Dan is short: 09:05 to 16:00 is 06:55, 01:05 below the 08:00 from MinWorkMinutes,
        /// while Ann's 09:11 to 17:50 is 08:39.
        /// </summary>
        private const string LessHours = Who + "Date | Shift | InTime | OutTime | WorkedHours | RequiredHours | ShortBy;Dan Lee | C004 | Acme | M | D | General | 09:05:00 | 16:00:00 | 06:55 | 08:00 | 01:05";
        private const string LessHoursSummary = Who + "Days | WorkedHours | RequiredHours | ShortBy;Dan Lee | C004 | Acme | M | 1 | 06:55 | 08:00 | 01:05";

        private static void AssertListing(string listing, string layout, string table, string rows)
        {
            // The Layout line may carry a folder path; only the part after the last slash or
            // backslash must equal the layout name.
            Assert.Matches(@"(?m)^Layout: (.*[\\/])?" + Regex.Escape(layout) + "$", listing.Replace("\r", ""));
            Assert.Equal(rows.Split(';'), Bound(listing, table));
        }

        /// <summary>
        /// For Report_Late_Entry with All the service is expected to mail the exception layout with
        /// its rows in the table named Exception, and Report_EarltEntry to give the same EarlyEntry
        /// layout as Report_EarlyEntry.
        /// </summary>
        [Theory]
        [InlineData("Report_Late_Entry", "LateEntry", "English", "LateInstanceReport.rpt", "Table", LateIn)]
        [InlineData("Report_Late_Entry", "EarlyExit", "Arabic", "earlyExit_AR.rpt", "Table", EarlyOut)]
        [InlineData("Report_Late_Entry", "EarlyEntry", "English", "EarlyEntry.rpt", "Table", EarlyIn)]
        [InlineData("Report_Late_Entry", "LateExit", "Arabic", "lateExit_AR.rpt", "Table", LateOut)]
        [InlineData("Report_Late_Entry", "All", "English", "rptExceptionReport.rpt", "Exception", Exceptions)]
        [InlineData("Report_Late_Entry", "All", "Arabic", "rptExceptionReport_AR.rpt", "Exception", Exceptions)]
        [InlineData("Report_EarlyEntry", "0", "Arabic", "EarlyEntry_AR.rpt", "Table", EarlyIn)]
        [InlineData("Report_EarltEntry", "0", "English", "EarlyEntry.rpt", "Table", EarlyIn)]
        [InlineData("Report_Early_Exit", "0", "English", "earlyExit.rpt", "Table", EarlyOut)]
        [InlineData("Report_Late_Exit", "0", "English", "lateExit.rpt", "Table", LateOut)]
        [InlineData("Report_Absent", "0", "Arabic", "absent_AR.rpt", "Table", Absent)]
        [InlineData("Report_Punctuality", "0", "English", "punctuality.rpt", "Table", Punctual)]
        [InlineData("Report_LessHoursWorked", "0", "English", "RptLessHoursWorked.rpt", "Table", LessHours)]
        [InlineData("Report_LessHoursWorked", "1", "Arabic", "RptLessHoursWorkedSummary_AR.rpt", "Table", LessHoursSummary)]
        public void ServiceMailsEachCase(string report, string reportType, string language, string layout, string table, string rows)
        {
            int level = SeedDay();

            Programs.ServiceLoadReport(report, Filters(reportType), Day, Day, To, 1, reportType, language: language, companyId: level);

            // Single requires exactly one mail to To, and Values.Single exactly one attachment,
            // whose text is parsed as the listing.
            AssertListing(Mailbox.Single(To).Attachments.Values.Single(), layout, table, rows);
        }

        /// <summary>The console keeps Report_Late_Entry for ReportType All: its late-entry report.</summary>
        [Theory]
        [InlineData("Report_Late_Entry", "LateEntry", "Arabic", "LateInstanceReport_AR.rpt", LateIn)]
        [InlineData("Report_Late_Entry", "EarlyExit", "English", "earlyExit.rpt", EarlyOut)]
        [InlineData("Report_Late_Entry", "EarlyEntry", "Arabic", "EarlyEntry_AR.rpt", EarlyIn)]
        [InlineData("Report_Late_Entry", "LateExit", "English", "lateExit.rpt", LateOut)]
        [InlineData("Report_Late_Entry", "All", "English", "LateInstanceReport.rpt", LateIn)]
        [InlineData("Report_EarlyEntry", "0", "English", "EarlyEntry.rpt", EarlyIn)]
        [InlineData("Report_EarltEntry", "0", "Arabic", "EarlyEntry_AR.rpt", EarlyIn)]
        [InlineData("Report_Early_Exit", "0", "Arabic", "earlyExit_AR.rpt", EarlyOut)]
        [InlineData("Report_Late_Exit", "0", "Arabic", "lateExit_AR.rpt", LateOut)]
        [InlineData("Report_Absent", "0", "English", "absent.rpt", Absent)]
        [InlineData("Report_Punctuality", "0", "Arabic", "punctuality_AR.rpt", Punctual)]
        [InlineData("Report_LessHoursWorked", "0", "Arabic", "RptLessHoursWorked_AR.rpt", LessHours)]
        [InlineData("Report_LessHoursWorked", "1", "English", "RptLessHoursWorkedSummary.rpt", LessHoursSummary)]
        public void ConsoleMailsEachCase(string report, string reportType, string language, string layout, string rows)
        {
            int level = SeedDay();

            Programs.ConsoleLoadReport(report, Filters(reportType), Day, Day, To, 1, reportType, language: language, companyId: level);

            // Every case here reads the table named Table; even the All case expects the LateIn
            // rows there rather than the Exception table.
            AssertListing(Mailbox.Single(To).Attachments.Values.Single(), layout, "Table", rows);
        }

        /// <summary>
        /// Calls GetReports with Day in place of the Duration words and returns the first result
        /// set, named Table in the filled DataSet.
        /// </summary>
        private static DataTable Select(string report, string reportType = "0") =>
            new GetReports().SelectReportData("@fromDat=" + Day + ",@ToDat=" + Day + ",@ReportType=" + reportType, report, reportType).Tables[0];

        /// <summary>The last column (how late, early or short) of the day's row, or null without one.</summary>
        [Theory]
        [InlineData("Report_Late_Entry", "09:00", "18:00", "09:10", "18:00", null)]
        [InlineData("Report_Late_Entry", "09:00", "18:00", "09:11", "18:00", "00:11")]
        [InlineData("Report_EarlyEntry", "09:00", "18:00", "09:00", "18:00", null)]
        [InlineData("Report_EarlyEntry", "09:00", "18:00", "08:59", "18:00", "00:01")]
        [InlineData("Report_Early_Exit", "09:00", "18:00", "09:00", "17:55", null)]
        [InlineData("Report_Early_Exit", "09:00", "18:00", "09:00", "17:54", "00:06")]
        [InlineData("Report_Early_Exit", "22:00", "06:00", "22:00", "+05:55", null)]
        [InlineData("Report_Early_Exit", "22:00", "06:00", "22:00", "+05:00", "01:00")]
        [InlineData("Report_Late_Exit", "09:00", "18:00", "09:00", "18:00", null)]
        [InlineData("Report_Late_Exit", "09:00", "18:00", "09:00", "18:01", "00:01")]
        [InlineData("Report_Late_Exit", "09:00", "18:00", "09:00", "+00:01", null)]
        [InlineData("Report_LessHoursWorked", "09:00", "18:00", "09:00", "17:00", null)]
        [InlineData("Report_LessHoursWorked", "09:00", "18:00", "09:00", "16:59", "00:01")]
        [InlineData("Report_LessHoursWorked", "09:00", "18:00", "09:00", null, null)]
        public void LateAndEarlyRulesAtTheirEdges(string report, string start, string end, string inAt, string outAt, string expected)
        {
            // Early entry and late exit have no grace, so 08:59 in and 18:01 out each give 00:01;
            // on the 22:00 to 06:00 shift +05:55 out is within grace and +05:00 gives 01:00;
            // +00:01 out on the day shift gives no late exit; less hours needs an OUT, and 17:00
            // meets the 08:00 exactly.
            Db.Reset();
            int level = Seed.Level("Acme");
            Worker(level, Shift(start, end), "C001", inAt, outAt);

            DataTable rows = Select(report);

            // A null expectation means the report returned no row at all; otherwise its single
            // row's last column must equal the expected text.
            Assert.Equal(expected == null ? new string[0] : new[] { expected }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[rows.Columns.Count - 1])));
        }

        /// <summary>Each report takes a list of twelve employees as it takes the list of those among them who exist.</summary>
        [Theory]
        [InlineData("Report_Late_Entry", "0")]
        [InlineData("Report_EarlyEntry", "0")]
        [InlineData("Report_Early_Exit", "0")]
        [InlineData("Report_Late_Exit", "0")]
        [InlineData("Report_Exception", "0")]
        [InlineData("Report_Absent", "0")]
        [InlineData("Report_Punctuality", "0")]
        [InlineData("Report_LessHoursWorked", "1")]
        public void TwelveEmployeeListFiltersEachReport(string report, string reportType)
        {
            SeedDay();
            Func<string, string> rows = list => Programs.ReportRows("@fromDat=" + Day + ",@ToDat=" + Day + ",@ReportType=" + reportType + ",@EmployeeId=" + list, report, reportType);

            // Both lists leave out 4; the longer one adds 5 to 13, which run into two digits, and
            // must not change the rows returned.
            Assert.Equal(rows("1~2~3"), rows("1~2~3~5~6~7~8~9~10~11~12~13"));
        }

        /// <summary>Which allocated days count as working days, seen through the absent report.</summary>
        [Theory]
        [InlineData("plain", true)]
        [InlineData("only an OUT punch", false)]
        [InlineData("day off", false)]
        [InlineData("temporary day off", false)]
        [InlineData("temporary shift on a day off", true)]
        [InlineData("holiday", false)]
        [InlineData("approved leave", false)]
        [InlineData("pending leave", true)]
        [InlineData("inactive", false)]
        public void WorkingDaysDecideWhoIsAbsent(string situation, bool absent)
        {
            Db.Reset();
            int level = Seed.Level("Acme");
            int shift = Shift("09:00", "18:00");
            int ann = Seed.Employee("Ann", "Lee", "C001", level);
            // A -1 regular allocation marks the day off, both for the plain day off and beneath a
            // temporary shift.
            Allocate(ann, situation == "day off" || situation.StartsWith("temporary shift") ? -1 : shift);
            // A temporary allocation on the same date overrides the regular one: -1 turns the
            // shift into a day off, a shift turns the day off into a working day.
            if (situation.StartsWith("temporary"))
                Allocate(ann, situation == "temporary day off" ? -1 : shift, "TA_Tbl_TempShiftAllocation");
            if (situation == "only an OUT punch")
                Seed.Punch(ann, Day + " 18:00", "OUT");
            if (situation == "holiday")
                Db.Exec("INSERT INTO TA_Tbl_Holiday (Holiday_Date, Holiday_Name) VALUES (@p0, 'Feast')", Day);
            // Only an Approved leave excuses the day; a Pending one still leaves Ann absent.
            if (situation.EndsWith("leave"))
            {
                int type = Db.Insert("INSERT INTO TA_Tbl_LeaveType (LeaveType_Name) VALUES ('Annual')");
                Db.Exec("INSERT INTO TA_Tbl_LeaveApplication (Employee_Id, LeaveType_Id, Leave_FromDate, Leave_ToDate, Status) VALUES (@p0, @p1, @p2, @p2, @p3)",
                    ann, type, Day, situation.StartsWith("approved") ? "Approved" : "Pending");
            }
            if (situation == "inactive")
                Db.Exec("UPDATE TA_Tbl_Employee SET IsActive = 0 WHERE Employee_Id = @p0", ann);

            // Ann has no IN punch in any situation, so one absent row or none is the whole
            // outcome.
            Assert.Equal(absent ? 1 : 0, Select("Report_Absent").Rows.Count);
        }

        /// <summary>The inline table of the Late Entry mail (behind the page-185 licence) over the late-entry rows.</summary>
        [Fact]
        public void LateEntryInlineTableShowsTheLateRows()
        {
            SeedDay();
            // Only Ann is late past grace on the seeded day, so the late-entry data holds her
            // single row.
            DataTable rows = Select("Report_Late_Entry");
            EmailSchedular service = Programs.Service();

            string html = service.prepareTableHeader("LateEntry") + service.prepareTableRecords(rows, "LateEntry");

            string[] cells = Regex.Matches(html, "<font face='Arial' size='2'>([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // Serial 1, name with card in brackets, level, the date as Convert.ToString gives it
            // in the current culture, then shift start, in time and the minutes late.
            Assert.Equal(new[] { "1", "Ann Lee (C001)", "Acme", Convert.ToString(DateTime.Parse(Day)), "09:00:00", "09:11:00", "00:11" }, cells);
            Assert.EndsWith("</tr></table>", html);
        }
    }
}
