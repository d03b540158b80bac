/*
 * Seeds a small attendance week into the test database, runs the monthly reports through both the
 * service and the console program, and checks the text of the mailed attachment for the layout it
 * names and the rows it must and must not hold. SeedWeek, Shift and Allocate build the data, and
 * each test starts with a reset, so no rows or mails carry over from an earlier test. The Cases
 * theories go through MailsTheReport, which seeds, calls LoadReport and then reads the single
 * attachment with Attachment. The remaining tests call GetReports, ReportRows or the overtime
 * procedure directly and compare the rows they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>Monthly attendance, muster roll, head-count summary and overtime reports.</summary>
    public class MonthlyReportTests
    {
        private const string Filters = "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=";

        // Mon 3 to Thu 6 June 2024; the 6th a holiday. Ann: 09:20-18:30 on the 3rd (shift 09:00-17:00,
        // grace 10), absent the 4th, 10:00-12:00 on her day off the 5th. Bob: absent, on leave, day off.
        private static (int ann, int bob) SeedWeek()
        {
            // Reset and Clear come first, so the counts and the single mail checked later come
            // only from this seed.
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("HQ");
            int ann = Seed.Employee("Ann", "Lee", "C1", level), bob = Seed.Employee("Bob", "Ray", "C2", level);
            // Only Ann gets the category, so the muster roll shows Clerk on her row and a blank on
            // Bob's.
            Db.Exec("UPDATE TA_Tbl_Employee SET EmployeeCategory = 'Clerk' WHERE Employee_Id = @p0", ann);
            // Both employees share this one 09:00-17:00 shift, 480 minutes long with GraceIn 10.
            // Its id is used for every working-day allocation.
            int gs = Shift("09:00", "17:00");
            // A shift id of -1 marks a day off; the reports show the 5th as Off or WO. Ann is also
            // allocated the 6th, which is the holiday.
            Allocate(ann, "2024-06-03", gs); Allocate(ann, "2024-06-04", gs); Allocate(ann, "2024-06-05", -1); Allocate(ann, "2024-06-06", gs);
            Allocate(bob, "2024-06-03", gs); Allocate(bob, "2024-06-04", gs); Allocate(bob, "2024-06-05", -1);
            // The holiday shows as H on the 6th in the muster roll, for both employees.
            Db.Exec("INSERT INTO TA_Tbl_Holiday VALUES ('2024-06-06', 'Fest')");
            // 09:20 to 18:30 is 9:10 of work. That is 20 minutes after the 09:00 start, and 70
            // minutes (01:10) beyond the 8-hour shift, which is the overtime the OverTime case
            // expects.
            Seed.Punch(ann, "2024-06-03 09:20", "IN"); Seed.Punch(ann, "2024-06-03 18:30", "OUT");
            // All 2:00 worked on a day off counts as extra, giving the 120 minutes of the CompOff
            // case. Ann's monthly total is 9:10 + 2:00 = 11:10, and her extra time is 1:10 + 2:00
            // = 03:10.
            Seed.Punch(ann, "2024-06-05 10:00", "IN"); Seed.Punch(ann, "2024-06-05 12:00", "OUT");
            int casual = Db.Insert("INSERT INTO TA_Tbl_LeaveType (LeaveType_Name) VALUES ('Casual')");
            // Only the approved application turns Bob's 4th into L. The rejected one leaves his
            // 3rd marked A.
            Db.Exec("INSERT INTO TA_Tbl_LeaveApplication (Employee_Id, LeaveType_Id, Leave_FromDate, Leave_ToDate, Status) VALUES (@p0, @p1, '2024-06-04', '2024-06-04', 'Approved'), (@p0, @p1, '2024-06-03', '2024-06-03', 'Rejected')", bob, casual);
            // Bob's permission is approved; Ann's is still pending.
            Db.Exec("INSERT INTO TA_Tbl_Permission (Employee_Id, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Status) VALUES (@p0, '2024-06-03', '10:00', '11:00', 'Approved'), (@p1, '2024-06-03', '10:00', '11:00', 'Pending')", bob, ann);
            // Each sanction type matches one of Ann's days. That lets the OverTime and CompOff
            // cases each check that the other type does not appear.
            Db.Exec("INSERT INTO TA_Tbl_OverTime (Employee_Id, OT_Date, SanctionType, Status) VALUES (@p0, '2024-06-03', 'OverTime', 'Approved'), (@p0, '2024-06-05', 'CompOff', 'Approved')", ann);
            // The availed date 20/06/2024 appears only on the CompOff line of the combined
            // OTCompOff report.
            Db.Exec("INSERT INTO TA_Tbl_CompOffAvail (Employee_Id, OT_Date, Availed_Date, Status) VALUES (@p0, '2024-06-05', '2024-06-20', 'Approved')", ann);
            return (ann, bob);
        }

        /// <summary>
        /// The short name GS is what the report rows show as the shift. Db.Insert returns the new
        /// row's id.
        /// </summary>
        private static int Shift(string start, string end) =>
            Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime, GraceIn) VALUES ('General', 'GS', @p0, @p1, 10)", start, end);

        /// <summary>
        /// This inserts one allocation row per employee and day; a shift of -1 gives a day off.
        /// </summary>
        private static void Allocate(int employee, string day, int shift) =>
            Db.Exec("INSERT INTO TA_Tbl_ShiftAllocation (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", employee, day, shift);

        /// <summary>
        /// The attachment dictionary must hold exactly one entry, or Single throws. Carriage
        /// returns are stripped so that multiline regex anchors and line fragments match whatever
        /// line endings the attachment uses.
        /// </summary>
        private static string Attachment(string to) => Mailbox.Single(to).Attachments.Values.Single().Replace("\r", "");

        // Report, ReportType, extra filters, layout, lines the attachment holds ({A}/{B}: Ann's/Bob's id), a line it must not hold.
        public static IEnumerable<object[]> Cases => new[]
        {
            new object[] { "Report_GeneralMonthly_Attendance", "0", "", "RptGeneralMonthlyAttendance.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 03/06/2024 | Monday | GS | 09:20 | 18:30 | 09:10 | P", "{B} | Bob Ray | C2 | HQ | 04/06/2024 | Tuesday | GS |  |  | 00:00 | L" }, null },
            new object[] { "Report_Monthly_Attendance", "0", "", "RptMonthlyAttendance.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 2 | 1 | 0 | 1 | 0 | 0 | 11:10 | 03:10", "{B} | Bob Ray | C2 | HQ | 0 | 1 | 1 | 1 | 1 | 1 | 00:00 | 00:00" }, "Table Table1" },
            new object[] { "Report_Monthly_Attendance", "1", "", "RptMonthlyAttendanceDetail.rpt",
                new[] { "{A} | Ann Lee | C1 | 03/06/2024 | GS | 09:20 | 18:30 | 09:10 | 20 | 0 | 01:10 | P", "Table Table1", "{A} | Ann Lee | C1 | HQ | 2 | 1 | 0 | 1 | 0 | 0 | 11:10 | 03:10" }, null },
            new object[] { "MustoRollReport", "0", "", "EmployeeInOutSummary.rpt",
                new[] { "paper: PaperCsheet", "|  | 29 | Form 25 Report |", "Ann Lee |  | Clerk | C1 | 2 | 1 | 0 | 1 | 03:10 | P | A | P | H |  | ", "Bob Ray |  |  | C2 | 0 | 1 | 1 | 2 | 00:00 | A | L | WO | H |  | ", "03 Mon | 04 Tue | 05 Wed | 06 Thu |  | " }, null },
            new object[] { "MustoRollReport", "1", "", "EmployeeInOut.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 05/06/2024 | Off | 10:00 | 12:00 | 02:00 | P", "Table Table1", "{B} | Bob Ray | C2 | HQ | 0 | 1 | 1 | 1 | 1 | 1 | 00:00 | 00:00", "Parameter Display = Both" }, null },
            new object[] { "Report_SummaryReport", "0", "", "SummaryReport.rpt",
                new[] { "06/06/2024 | HQ | 2 | 0 | 0 | 0 | 2", "Table Table1", "04/06/2024 | 2 | 0 | 1 | 1 | 0" }, null },
            new object[] { "Report_Overtime", "OverTime", ",@SanctionType=OverTime", "overTime.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 03/06/2024 | GS | 09:20 | 18:30 | 09:10 | 70 | 01:10 | OverTime | Approved" }, "CompOff" },
            new object[] { "Report_Overtime", "CompOff", ",@SanctionType=CompOff", "Compensation.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 05/06/2024 | Off | 10:00 | 12:00 | 02:00 | 120 | 02:00 | CompOff | Approved" }, "OverTime" },
            new object[] { "Report_Overtime", "OTCompOff", ",@SanctionType=", "OTCompensation.rpt",
                new[] { "{A} | Ann Lee | C1 | HQ | 03/06/2024 | 70 | 01:10 | OverTime | Approved |  | ", "{A} | Ann Lee | C1 | HQ | 05/06/2024 | 120 | 02:00 | CompOff | Approved | 20/06/2024 | Approved" }, null },
        };

        /// <summary>
        /// Runs every case through the service's EmailSchedular.
        /// </summary>
        [Theory]
        [MemberData(nameof(Cases))]
        public void ServiceMailsTheReport(string report, string type, string extra, string layout, string[] lines, string absent) =>
            MailsTheReport(false, report, type, extra, layout, lines, absent);

        /// <summary>
        /// Runs the same cases through the console Program, invoked by reflection.
        /// </summary>
        [Theory]
        [MemberData(nameof(Cases))]
        public void ConsoleMailsTheReport(string report, string type, string extra, string layout, string[] lines, string absent) =>
            MailsTheReport(true, report, type, extra, layout, lines, absent);

        private static void MailsTheReport(bool console, string report, string type, string extra, string layout, string[] lines, string absent)
        {
            var (ann, bob) = SeedWeek();
            // Both programs get schedule id 7 and the range 3 to 6 June. The type goes both into
            // the filter string and into the reportType argument.
            if (console)
                Programs.ConsoleLoadReport(report, Filters + type + extra, "2024-06-03", "2024-06-06", "boss@example.com", 7, reportType: type);
            else
                Programs.ServiceLoadReport(report, Filters + type + extra, "2024-06-03", "2024-06-06", "boss@example.com", 7, reportType: type);
            string text = Attachment("boss@example.com");
            // An optional directory prefix ending in / or \ is allowed, because the console names
            // the layout by its full path and the service by its bare name. Regex.Escape keeps the
            // dot in the file name literal.
            Assert.Matches(new Regex(@"^Layout: (.*[\\/])?" + Regex.Escape(layout) + "$", RegexOptions.Multiline), text);
            foreach (string line in lines)
                Assert.Contains(line.Replace("{A}", ann.ToString()).Replace("{B}", bob.ToString()), text);
            // A null means no negative check; for example, the OverTime case must not mention
            // CompOff anywhere.
            if (absent != null)
                Assert.DoesNotContain(absent, text);
        }

        // A 22:00-06:00 shift (grace 10 in): in 22:20 Tuesday, out 06:05 Wednesday; in 21:55, out 05:40 Thursday.
        [Fact]
        public void ConsoleMonthlyDetailPutsANightShiftOnItsDay()
        {
            Db.Reset();
            Mailbox.Clear();
            // The shift crosses midnight: 22:00 to 06:00 with GraceIn 10.
            int nia = Seed.Employee("Nia", "Moon", "N1", Seed.Level("HQ")), night = Shift("22:00", "06:00");
            Allocate(nia, "2024-06-04", night);
            Allocate(nia, "2024-06-05", night);
            Allocate(nia, "2024-06-06", night);
            // 22:20 to 06:05 is 7:45 of work. It starts 20 minutes late, since grace does not cut
            // the late minutes.
            Seed.Punch(nia, "2024-06-04 22:20", "IN"); Seed.Punch(nia, "2024-06-05 06:05", "OUT");
            // 21:55 to 05:40 is also 7:45, leaving 20 minutes early. The 05:40 OUT falls on the
            // 6th but belongs to the 5th's shift.
            Seed.Punch(nia, "2024-06-05 21:55", "IN"); Seed.Punch(nia, "2024-06-06 05:40", "OUT");

            // reportType "1" selects the detailed layout, and the range 2 to 8 June brackets all
            // three allocations.
            Programs.ConsoleLoadReport("Report_Monthly_Attendance", Filters + "1", "2024-06-02", "2024-06-08", "boss@example.com", 7, reportType: "1");

            string text = Attachment("boss@example.com");
            Assert.Contains("| 04/06/2024 | GS | 22:20 | 06:05 | 07:45 | 20 | 0 | 00:00 | P", text);
            Assert.Contains("| 05/06/2024 | GS | 21:55 | 05:40 | 07:45 | 0 | 20 | 00:00 | P", text);
            // The 6th has an allocation but no punch of its own, so it shows as absent with 00:00.
            Assert.Contains("| 06/06/2024 | GS |  |  | 00:00 | 0 | 0 | 00:00 | A", text);
        }

        // Each report of the monthly procedures takes a list of twelve employees as it takes the list of those among them who exist.
        [Theory]
        [InlineData("Report_GeneralMonthly_Attendance", "0")]
        [InlineData("Report_Monthly_Attendance", "0")]
        [InlineData("Report_Monthly_Attendance", "1")]
        [InlineData("MustoRollReport", "0")]
        [InlineData("MustoRollReport", "1")]
        [InlineData("Report_SummaryReport", "0")]
        [InlineData("Report_Overtime", "OverTime")]
        [InlineData("Report_Overtime", "OTCompOff")]
        public void TwelveEmployeeListFiltersEachReport(string report, string type)
        {
            SeedWeek();
            // The filter carries concrete dates, because ReportRows goes straight to
            // GetReports.SelectReportData without LoadReport filling in the range. Employee ids
            // are joined with "~".
            Func<string, string> rows = list => Programs.ReportRows("@fromDat=2024-06-03,@ToDat=2024-06-06,@ReportType=" + type + ",@EmployeeId=" + list, report, type);

            // The full text of every row must match, so ids in the longer list that match no
            // employee must add nothing to the output.
            Assert.Equal(rows("1"), rows("1~3~5~7~9~11~13~15~17~19~21~23"));
        }

        // The muster roll's Day1..Day31 are the range's days from its start, or its last 31 days when
        // longer; then the status row takes that start too.
        [Theory]
        [InlineData("2024-06-03", "2024-06-06", "Day31\n  03 Mon | 04 Tue |", " | \n", "2024-06-03")]
        [InlineData("2024-05-01", "2024-06-06", "Day31\n  07 Tue | 08 Wed |", " | 06 Thu\n", "2024-05-07")]
        public void MusterRollDayColumnsCoverAtMost31Days(string from, string to, string first, string last, string statusFrom)
        {
            SeedWeek();
            // The service is used here because the test then reads the status row it writes for
            // schedule 7.
            Programs.ServiceLoadReport("MustoRollReport", Filters + "0", from, to, "boss@example.com", 7);
            string text = Attachment("boss@example.com");
            // Only the text from the Table1 heading onward is checked, which is where the day
            // columns are listed.
            string table1 = text.Substring(text.IndexOf("Table Table1", StringComparison.Ordinal));
            // Example: 1 May to 6 June is 37 days, so the columns start 30 days before 6 June, on
            // Tuesday 7 May. That way Day31 is Thursday 6 June.
            Assert.Contains(first, table1);
            // In the four-day range, Day5 to Day31 are empty, so the table ends with an empty
            // column. In the long range it ends with 06 Thu.
            Assert.EndsWith(last, table1);
            // The status row with Status 1 must store the same start as the columns, not the
            // requested one.
            Assert.Equal(DateTime.Parse(statusFrom), Db.Scalar("SELECT DurationFrom FROM TA_Tbl_EmailScheduleStatus WHERE ScheduleId = 7 AND Status = 1"));
        }

        [Fact]
        public void WorkingDaysAreTheMonthsDaysLessItsHolidays()
        {
            Db.Reset();
            // Only 1 and 29 February fall inside the month asked for. The holidays on 31 January
            // and 1 March must not count.
            Db.Exec("INSERT INTO TA_Tbl_Holiday VALUES ('2024-01-31', 'Before'), ('2024-02-01', 'First'), ('2024-02-29', 'Last'), ('2024-03-01', 'After')");
            // February 2024 has 29 days; 29 less 2 holidays gives 27. The column name
            // TotalWokingDays is used as the procedure returns it.
            Assert.Equal(27, Convert.ToInt32(new GetReports().SelectTotalWorkingDays("2", "2024").Tables[0].Rows[0]["TotalWokingDays"]));
        }

        // Shift 09:00-17:00, in at 09:00: overtime is the work beyond the shift's length, all of it on
        // a day off or holiday, none without an allocation.
        [Theory]
        [InlineData("17:00", "shift", null)]
        [InlineData("17:01", "shift", 1)]
        [InlineData("10:00", "off", 60)]
        [InlineData("17:00", "holiday", 480)]
        [InlineData("18:00", "none", null)]
        public void OvertimeMinutes(string outTime, string day, int? expected)
        {
            Db.Reset();
            int emp = Seed.Employee("Ann", "Lee", "C1", Seed.Level("HQ"));
            // With "none" no allocation is inserted at all. With "off" the allocation uses the
            // day-off id -1.
            if (day != "none")
                Allocate(emp, "2024-06-03", day == "off" ? -1 : Shift("09:00", "17:00"));
            if (day == "holiday")
                Db.Exec("INSERT INTO TA_Tbl_Holiday VALUES ('2024-06-03', 'Fest')");
            Seed.Punch(emp, "2024-06-03 09:00", "IN");
            // Example: an OUT at 17:01 on the 480-minute shift gives 1 minute, while 17:00 exactly
            // gives no row.
            Seed.Punch(emp, "2024-06-03 " + outTime, "OUT");
            // The range is the single day 3 June, with the remaining three arguments NULL.
            List<object[]> rows = Db.Rows("CALL proc_OtCalculation('2024-06-03', '2024-06-03', NULL, NULL, NULL)");
            // Column 9 holds the overtime minutes. SingleOrDefault yields null when the procedure
            // returns no row, and throws if it returns more than one.
            Assert.Equal(expected, rows.Select(r => (int?)Convert.ToInt32(r[9])).SingleOrDefault());
        }
    }
}
