/*
 * These tests seed three employees under two levels, with shifts, leave, permission and on-duty
 * rows, and then check report output. They read it either from the listing mailed by LoadReport in
 * the service or the console, or from the DataTables of GetReports.SelectReportData. Ids maps seed
 * names such as Ann, GEN or Casual to database ids. It is static and shared by the class, and Base
 * refills it after every reset. Cases drives both programs with the same expectations: a layout
 * file and "table:text" parts that must or must not appear. Fill resolves the {M}, {D+1} and {D+2}
 * placeholders against the start date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>Shift allocation, leave, permission and on-duty reports, from LoadReport to the mail.</summary>
    public class ShiftLeaveReportTests
    {
        /// <summary>
        /// These are the filters with the Duration_From and Duration_To tokens, as the schedule
        /// rows hold them.
        /// </summary>
        private const string Filters = "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=0";

        /// <summary>
        /// Entries are overwritten by Base on every seeding, so stale ids from an earlier test are
        /// replaced.
        /// </summary>
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        // Next month's 1st to 3rd: never before today (the daily leave sets move an earlier start to
        // today) and inside one month. Ann has a shift each day, Ben only the first.
        private static DateTime Start()
        {
            Db.Reset();
            Mailbox.Clear();
            // d is the first day of next month.
            DateTime d = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            Base(d);
            Allocate("TA_Tbl_ShiftAllocation", Ids["Ann"], d, Ids["GEN"]);
            Allocate("TA_Tbl_ShiftAllocation", Ids["Ann"], d.AddDays(1), Ids["GEN"]);
            Allocate("TA_Tbl_ShiftAllocation", Ids["Ann"], d.AddDays(2), Ids["GEN"]);
            Allocate("TA_Tbl_ShiftAllocation", Ids["Ben"], d, Ids["GEN"]);
            // Ann has an approved planned leave on d+1. Ben has a pending unplanned leave on d and
            // a rejected planned one on d+2.
            Leave(Ids["Ann"], Ids["Casual"], d.AddDays(1), d.AddDays(1), "Approved", "P", "Wedding");
            Leave(Ids["Ben"], Ids["Casual"], d, d, "Pending", "U", "Fever");
            Leave(Ids["Ben"], Ids["Casual"], d.AddDays(2), d.AddDays(2), "Rejected", "P", "Trip");
            Permission(Ids["Ann"], d, "Approved", "P", "Bank");
            Permission(Ids["Ben"], d.AddDays(1), "Pending", "U", "Doctor");
            // Ben has an on-duty entry on d+2, the last day of the range.
            Db.Exec("INSERT INTO TA_Tbl_OnDutyEntry (Employee_Id, OnDuty_Date, OnDuty_FromTime, OnDuty_ToTime, Place, Reason) VALUES (@p0, @p1, '09:00', '12:00', 'Client', 'Client visit')",
                Ids["Ben"], d.AddDays(2));
            return d;
        }

        private static void Base(DateTime d)
        {
            Ids["Acme"] = Seed.Level("Acme");
            Ids["Beta"] = Seed.Level("Beta");
            Ids["Ann"] = Seed.Employee("Ann", "Lee", "C1", Ids["Acme"], "F");
            Ids["Ben"] = Seed.Employee("Ben", "Ray", "C2", Ids["Acme"]);
            Ids["Cal"] = Seed.Employee("Cal", "Fox", "C3", Ids["Beta"]);
            // Cal joins one year after d. Cal is also the only employee under the second level.
            Db.Exec("UPDATE TA_Tbl_Employee SET DateOfJoining = @p1 WHERE Employee_Id = @p0", Ids["Cal"], d.AddYears(1));
            Ids["GEN"] = Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime) VALUES ('General', 'GEN', '09:00', '17:00')");
            // The night shift ends at 05:00, after its 21:00 start, so it crosses midnight.
            Ids["NGT"] = Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime) VALUES ('Night', 'NGT', '21:00', '05:00')");
            Ids["Casual"] = Db.Insert("INSERT INTO TA_Tbl_LeaveType (LeaveType_Name) VALUES ('Casual')");
            Ids["Sick"] = Db.Insert("INSERT INTO TA_Tbl_LeaveType (LeaveType_Name) VALUES ('Sick')");
        }

        /// <summary>
        /// The table name is passed in, so the same helper writes both regular and temporary
        /// allocations.
        /// </summary>
        private static void Allocate(string table, int employee, DateTime day, int shift) =>
            Db.Exec("INSERT INTO " + table + " (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", employee, day, shift);

        /// <summary>
        /// The sessions default to Session 1 through Session 2, a span of whole days.
        /// </summary>
        private static void Leave(int employee, int type, DateTime from, DateTime to, string status, string intimation, string reason,
            string sessionFrom = "Session 1", string sessionTo = "Session 2") =>
            Db.Exec("INSERT INTO TA_Tbl_LeaveApplication (Employee_Id, LeaveType_Id, Leave_FromDate, Leave_ToDate, Leave_SessionFrom, Leave_SessionTo, Status, IntimationType, Reason) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", employee, type, from, to, sessionFrom, sessionTo, status, intimation, reason);

        private static void Permission(int employee, DateTime day, string status, string intimation, string reason) =>
            Db.Exec("INSERT INTO TA_Tbl_Permission (Employee_Id, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Status, IntimationType, Reason) " +
                "VALUES (@p0, @p1, '10:00', '11:00', @p2, @p3, @p4)", employee, day, status, intimation, reason);

        /// <summary>The listing's layout file name and its tables, name to text.</summary>
        private static Dictionary<string, string> Listing(string text)
        {
            // For example, a line "Table leave" followed by two lines stores both under "leave",
            // each ending in "\n". A "Layout: " line keeps only the file name, with backslashes
            // first turned to slashes. Lines before the first Table header are dropped.
            var tables = new Dictionary<string, string>();
            string name = null;
            foreach (string line in text.Replace("\r", "").Split('\n'))
                if (line.StartsWith("Layout: "))
                    tables["Layout"] = Path.GetFileName(line.Substring(8).Replace('\\', '/'));
                else if (line.StartsWith("Table "))
                    tables[name = line.Substring(6)] = "";
                else if (name != null)
                    tables[name] += line + "\n";
            return tables;
        }

        /// <summary>
        /// Each case holds the report name, the report type, the expected layout file, and then the
        /// parts that must appear and the parts that must not, separated by ';'.
        /// </summary>
        public static readonly object[][] Cases =
        {
            new object[] { "Report_Employee_Shift_Allocation", "0", "EmployeeShiftAllocationReport.rpt", "Table:| {M} | GEN | GEN | GEN |  |;Table:| {M} | GEN |  |  |  |", "Table:Cal Fox" },
            new object[] { "Report_Employee_Shift_Allocation", "1", "RptShiftNotAllocatedReport.rpt", "Table:| Ben Ray | C2 | Acme | {D+1}", "Table:Ann Lee" },
            new object[] { "Report_ShiftNotAllocated", "0", "RptShiftNotAllocatedReport.rpt", "Table:| Ben Ray | C2 | Acme | {D+2}", "Table:Cal Fox" },
            new object[] { "LeaveDetails", "0", "DailyReport.rpt", "leave:Wedding;unplanned:Fever;permission:Bank;permissionunplanned:Doctor", "leave:Trip;unplanned:Wedding;permission:Doctor" },
            new object[] { "Report_Leave", "0", "leave.rpt", "Table:| Ann Lee | C1 | Acme | Casual |;Table:Fever;Table:Trip", "Table:Bank" },
            new object[] { "Report_Leave", "1", "RptLeaveSummary.rpt", "Table:| Ann Lee | C1 | Acme | Casual | 1 | 1.0 | 0.0;Table:| Ben Ray | C2 | Acme | Casual | 2 | 0.0 | 1.0", "Table:Wedding" },
            new object[] { "Report_Permission", "0", "rptPermission.rpt", "Table:| 60 | Planned | Approved | Bank;Table:Doctor", "Table:Wedding" },
            new object[] { "Report_OnDutyEntry", "0", "OnDutyEntry.rpt", "Table:| Ben Ray | C2 | Acme | {D+2}", "Table:Bank" },
        };

        /// <summary>
        /// The same cases run through the service here and through the console below.
        /// </summary>
        [Theory]
        [MemberData(nameof(Cases))]
        public void ServiceMailsEachReport(string report, string reportType, string layout, string expected, string absent) =>
            Mailed(false, report, reportType, layout, expected, absent);

        [Theory]
        [MemberData(nameof(Cases))]
        public void ConsoleMailsEachReport(string report, string reportType, string layout, string expected, string absent) =>
            Mailed(true, report, reportType, layout, expected, absent);

        private static void Mailed(bool console, string report, string reportType, string layout, string expected, string absent)
        {
            DateTime d = Start();
            // LeaveDetails gets @IntimationType=P added to its filters.
            string filters = report == "LeaveDetails" ? Filters + ",@IntimationType=P" : Filters;
            // The range covers d to d+2, the three seeded days.
            string from = d.ToString("yyyy-MM-dd"), to = d.AddDays(2).ToString("yyyy-MM-dd");
            if (console)
                Programs.ConsoleLoadReport(report, filters, from, to, "shiftleave@localhost", 1, reportType, companyId: Ids["Acme"]);
            else
                Programs.ServiceLoadReport(report, filters, from, to, "shiftleave@localhost", 1, reportType, companyId: Ids["Acme"]);

            Dictionary<string, string> listing = Listing(Mailbox.Single("shiftleave@localhost").Attachments.Values.Single());
            Assert.Equal(layout, listing["Layout"]);
            // Table_1 must hold the name of the company level passed as companyId.
            Assert.Contains("Acme", listing["Table_1"]);
            foreach (string part in expected.Split(';'))
                Assert.Contains(Fill(part, d), listing[part.Substring(0, part.IndexOf(':'))]);
            foreach (string part in absent.Split(';'))
                Assert.DoesNotContain(Fill(part, d), listing[part.Substring(0, part.IndexOf(':'))]);
        }

        // Each report takes a list of twelve employees as it takes the list of those among them who exist.
        [Theory]
        [InlineData("Report_Employee_Shift_Allocation", "0")]
        [InlineData("Report_Employee_Shift_Allocation", "1")]
        [InlineData("Report_ShiftNotAllocated", "0")]
        [InlineData("Report_Leave", "0")]
        [InlineData("Report_Leave", "1")]
        [InlineData("DailyReport-DailyLeave", "0")]
        [InlineData("Report_Permission", "0")]
        [InlineData("DailyReport-DailyPermission", "0")]
        [InlineData("Report_OnDutyEntry", "0")]
        public void TwelveEmployeeListFiltersEachReport(string report, string reportType)
        {
            DateTime d = Start();
            // '~' separates employee ids in the list. Both calls use the same range, report type
            // and IntimationType, so they differ only in @EmployeeId.
            Func<string, string> rows = list => Programs.ReportRows("@fromDat=" + d.ToString("yyyy-MM-dd") + ",@ToDat=" + d.AddDays(2).ToString("yyyy-MM-dd") +
                ",@ReportType=" + reportType + ",@IntimationType=P,@EmployeeId=" + list, report, reportType);

            Assert.Equal(rows("1~3"), rows("1~3~5~7~9~11~13~15~17~19~21~23"));
        }

        /// <summary>
        /// Fill drops the "table:" prefix. It then writes {M} as the invariant month name and {D+1}
        /// and {D+2} in MM/dd/yyyy form.
        /// </summary>
        private static string Fill(string part, DateTime d) => part.Substring(part.IndexOf(':') + 1)
            .Replace("{M}", d.ToString("MMMM", CultureInfo.InvariantCulture))
            .Replace("{D+1}", d.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture))
            .Replace("{D+2}", d.AddDays(2).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));

        /// <summary>
        /// Convert.ToString turns DBNull into "", so empty grid cells compare equal to "".
        /// </summary>
        private static string[] Cells(DataRow row) => row.ItemArray.Select(v => Convert.ToString(v)).ToArray();

        /// <summary>
        /// Builds an expected grid row: name, id, "2024" and month, then the given day cells padded
        /// with "" to 31 days, then F for Ann Lee and M otherwise. For example, GridRow("Ben Ray",
        /// ben, "February", "NGT") has NGT on day 1 and days 2 to 31 empty.
        /// </summary>
        private static string[] GridRow(string name, int id, string month, params string[] days) =>
            new[] { name, id.ToString(), "2024", month }.Concat(days).Concat(Enumerable.Repeat("", 31 - days.Length)).Concat(new[] { name == "Ann Lee" ? "F" : "M" }).ToArray();

        [Fact]
        public void ShiftGridShowsOnlyTheRangeAndTemporaryAllocationsOverrideAndAdd()
        {
            Db.Reset();
            // A fixed 2024 date keeps the grid's year and month names stable.
            Base(new DateTime(2024, 1, 1));
            int ann = Ids["Ann"], ben = Ids["Ben"], gen = Ids["GEN"];
            foreach (var day in new[] { 29, 30, 31 })
                Allocate("TA_Tbl_ShiftAllocation", ann, new DateTime(2024, 1, day), gen);
            Allocate("TA_Tbl_ShiftAllocation", ann, new DateTime(2024, 2, 1), gen);
            // Shift id -1 is expected to show as "Off".
            Allocate("TA_Tbl_ShiftAllocation", ann, new DateTime(2024, 2, 2), -1);
            Allocate("TA_Tbl_ShiftAllocation", ann, new DateTime(2024, 2, 3), gen);
            // The temporary NGT allocation on January 31 replaces Ann's GEN. Ben's temporary
            // allocation adds a row even though he has no regular one.
            Allocate("TA_Tbl_TempShiftAllocation", ann, new DateTime(2024, 1, 31), Ids["NGT"]);
            Allocate("TA_Tbl_TempShiftAllocation", ben, new DateTime(2024, 2, 1), Ids["NGT"]);

            // The range is January 30 to February 2. Tables[1] is the month grid.
            DataTable grid = new GetReports().SelectReportData("@fromDat=2024-01-30,@ToDat=2024-02-02,@ReportType=0", "Report_Employee_Shift_Allocation", "0").Tables[1];

            // The January row is empty up to day 29, which lies before the range, then GEN on day
            // 30 and NGT on day 31. February 3 is also outside the range and stays empty.
            string[] jan = Enumerable.Repeat("", 29).Concat(new[] { "GEN", "NGT" }).ToArray();
            Assert.Equal(new[] { "Employee Name", "Employee Id", "Year", "Month" }.Concat(Enumerable.Range(1, 31).Select(i => i.ToString())).Concat(new[] { "Gender" }),
                grid.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { GridRow("Ann Lee", ann, "January", jan), GridRow("Ann Lee", ann, "February", "GEN", "Off"), GridRow("Ben Ray", ben, "February", "NGT") },
                grid.Rows.Cast<DataRow>().Select(Cells));
        }

        // The daily sets start today at the earliest; rejected and cancelled requests drop out.
        [Theory]
        [InlineData("DailyReport-DailyLeave", "Wedding")]
        [InlineData("DailyReport-DailyLeaveUnplanned", "Fever")]
        [InlineData("DailyReport-DailyPermission", "Bank")]
        [InlineData("DailyReport-DailyPermissionUnplanned", "Doctor")]
        public void DailySetsSplitPlannedFromUnplanned(string report, string expected)
        {
            Db.Reset();
            DateTime today = DateTime.Today;
            Base(today);
            int ann = Ids["Ann"], ben = Ids["Ben"];
            Leave(ann, Ids["Casual"], today, today.AddDays(1), "Approved", "P", "Wedding");
            Leave(ben, Ids["Casual"], today.AddDays(1), today.AddDays(1), "Pending", "U", "Fever");
            // This approved leave ended yesterday. Each daily set starts today, so it is expected
            // to drop out.
            Leave(ben, Ids["Casual"], today.AddDays(-3), today.AddDays(-1), "Approved", "P", "Past");
            Leave(ben, Ids["Casual"], today, today, "Rejected", "P", "No");
            Leave(ann, Ids["Casual"], today, today, "Cancelled", "U", "Gone");
            Permission(ann, today, "Approved", "P", "Bank");
            Permission(ben, today.AddDays(1), "Pending", "U", "Doctor");
            Permission(ben, today.AddDays(-1), "Approved", "U", "Late");
            Permission(ann, today, "Rejected", "P", "Denied");
            // Set before SelectReportData so the report data is built under the service's culture
            // settings.
            Programs.UseServiceCulture();

            // The range runs from three days back to two days ahead. IntimationType=X is passed,
            // yet each set must still return only its own planned or unplanned row.
            DataTable rows = new GetReports().SelectReportData("@fromDat=" + today.AddDays(-3).ToString("yyyy-MM-dd") + ",@ToDat=" +
                today.AddDays(2).ToString("yyyy-MM-dd") + ",@IntimationType=X", report, "0").Tables[0];

            Assert.Equal(new[] { expected }, rows.Rows.Cast<DataRow>().Select(r => r["Reason"]));
        }

        // Leave Days count only the part inside the range, a half day off for a second-session start
        // or a first-session end that lies inside it.
        [Theory]
        [InlineData("Report_Leave", "", "Long 4.5,Flu 1.0,Trip 2.0")]
        [InlineData("Report_Leave", "@Status=Approved", "Long 4.5")]
        [InlineData("Report_Leave", "@LeaveTypeId={Sick}", "Flu 1.0")]
        [InlineData("Report_Leave", "@LevelId={Beta}", "Trip 2.0")]
        [InlineData("Report_Permission", "", "Bank,Doctor,School")]
        [InlineData("Report_Permission", "@Status=Pending", "Doctor")]
        [InlineData("Report_Permission", "@EmployeeId={Ann}", "Bank")]
        public void LeaveAndPermissionFilters(string report, string filter, string expected)
        {
            Db.Reset();
            Base(new DateTime(2024, 1, 1));
            int ann = Ids["Ann"], ben = Ids["Ben"], cal = Ids["Cal"];
            // Ann's leave runs from January 30 to February 5, starting in Session 2 and ending in
            // Session 1. Inside the February range it covers the 1st to the 5th, which is 5 days.
            // The first-session end on the 5th takes off half a day, giving 4.5. The
            // second-session start on January 30 lies outside the range and takes nothing off.
            Leave(ann, Ids["Casual"], new DateTime(2024, 1, 30), new DateTime(2024, 2, 5), "Approved", "P", "Long", "Session 2", "Session 1");
            // Flu and Trip use full-day sessions, giving 1.0 and 2.0 days. The March rows lie
            // outside the range.
            Leave(ben, Ids["Sick"], new DateTime(2024, 2, 10), new DateTime(2024, 2, 10), "Pending", "U", "Flu");
            Leave(cal, Ids["Casual"], new DateTime(2024, 2, 20), new DateTime(2024, 2, 21), "Rejected", "P", "Trip");
            Leave(ann, Ids["Casual"], new DateTime(2024, 3, 1), new DateTime(2024, 3, 1), "Approved", "P", "March");
            Permission(ann, new DateTime(2024, 2, 2), "Approved", "P", "Bank");
            Permission(ben, new DateTime(2024, 2, 3), "Pending", "U", "Doctor");
            Permission(cal, new DateTime(2024, 2, 4), "Rejected", "P", "School");
            Permission(ann, new DateTime(2024, 3, 2), "Approved", "P", "March");
            Programs.UseServiceCulture();
            // Tokens such as {Sick} or {Ann} are replaced with their seeded ids.
            foreach (var id in Ids)
                filter = filter.Replace("{" + id.Key + "}", id.Value.ToString());

            DataTable rows = new GetReports().SelectReportData("@fromDat=2024-02-01,@ToDat=2024-02-29,@ReportType=0" + (filter == "" ? "" : "," + filter), report, "0").Tables[0];

            // Each row gives its Reason, followed by Days when the table has that column, and the
            // rows are joined with commas.
            Assert.Equal(expected, string.Join(",", rows.Rows.Cast<DataRow>().Select(r => (r["Reason"] + " " + (rows.Columns.Contains("Days") ? r["Days"] : "")).Trim())));
        }
    }
}
