/*
 * Seeds punches and shifts for Monday 4 and Tuesday 5 March 2024, runs the punch and daily
 * attendance reports through both programs or through GetReports directly, and checks the mailed
 * text or the returned tables. Listing runs LoadReport and checks that the first line of the
 * single attachment names the expected layout. The service gives the layout's bare name, the
 * console the full path of Reports\ plus that name. Pairs and Time render a table's In Time and
 * Out Time columns as "hh:mm-hh:mm", with "?" where a value is not a TimeSpan. The pairing and
 * shift-window theories compare that text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>The punch and daily attendance reports, from LoadReport to the mail.</summary>
    public class PunchReportTests
    {
        /// <summary>
        /// These duration tokens are left as they stand, because the range goes to LoadReport as
        /// separate arguments.
        /// </summary>
        private const string From = "2024-03-04", To = "2024-03-05", Filters = "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=0";

        /// <summary>
        /// The GEN shift runs 09:00-17:00, 8:00 long, with GraceIn and GraceOut of 5.
        /// </summary>
        private static int Shift() =>
            Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime, GraceIn, GraceOut) VALUES ('General', 'GEN', '09:00', '17:00', 5, 5)");

        private static void Allocate(int employee, string date, int shift) =>
            Db.Exec("INSERT INTO TA_Tbl_ShiftAllocation (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", employee, date, shift);

        /// <summary>Punches given as "HH:mm TYPE" on one day.</summary>
        private static void Punches(int employee, string date, string punches)
        {
            // Punches are separated by bare commas; a space after a comma would leave the time
            // part empty.
            foreach (string punch in punches.Split(','))
                Seed.Punch(employee, date + " " + punch.Split(' ')[0], punch.Split(' ')[1]);
        }

        /// <summary>
        /// Ann (Sales under Acme) works Monday 09:10-12:00 and 13:00-17:00, the 17:00 keyed in by
        /// hand; on Tuesday an IN without OUT and an OUT without IN lie among two pairs. Bob has
        /// Monday's shift and Tuesday off, and no punches.
        /// </summary>
        private static void SeedWeek()
        {
            Db.Reset();
            Mailbox.Clear();
            // Sales is created under the Acme level, and the rows show Sales as the employee's
            // level.
            int sales = Seed.Level("Sales", Seed.Level("Acme"));
            int ann = Seed.Employee("Ann", "Lee", "C001", sales, "F"), bob = Seed.Employee("Bob", "Ray", "C002", sales);
            int shift = Shift();
            Allocate(ann, From, shift);
            Allocate(ann, To, shift);
            Allocate(bob, From, shift);
            // Bob's Tuesday uses the day-off id -1.
            Allocate(bob, To, -1);
            Punches(ann, From, "09:10 IN,12:00 OUT,13:00 IN");
            // The manual OUT is inserted directly, so IsManual and Reason are set. Those are the
            // values the manual-entry and latest-punch rows show as True and Forgot card.
            Db.Exec("INSERT INTO TA_Tbl_Punch (Employee_Id, Punch_DateTime, Punch_Type, IsManual, Reason) VALUES (@p0, @p1, 'OUT', 1, 'Forgot card')", ann, From + " 17:00");
            // The 08:55 IN is followed by another IN, and the 11:30 OUT by no IN, so both stand
            // alone. Those are the two gaps the discrepancy rows name, while 10:00-11:00 and
            // 12:00-13:00 pair.
            Punches(ann, To, "08:55 IN,10:00 IN,11:00 OUT,11:30 OUT,12:00 IN,13:00 OUT");
        }

        /// <summary>
        /// Each case gives the report, report type, filters, language, expected layout, and a
        /// fragment one attachment row must contain. Example: Monday is 2:50 + 4:00 = 6:50 with 10
        /// minutes late, as grace does not cut it. Tuesday is 2:00 with 240 minutes early after
        /// 13:00. So the weekly summary shows 8:50 of 16:00, short by 7:10.
        /// </summary>
        public static IEnumerable<object[]> Cases => new[]
        {
            new object[] { "Report_RawData", "0", Filters, "English", "RptRawData.rpt", "| Ann Lee | C001 | Sales | " },
            new object[] { "Report_RawData", "1", Filters, "English", "rptRawDataLatestPunch.rpt", "| 17:00:00 | OUT |  | True | 03/05/2024" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=0", "English", "MovementsEntry.rpt", "| 11:30:00 | OUT |  | No" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=1", "English", "RptMovementEntry_FirstAndLast.rpt", "| 08:55:00 | 13:00:00 | 6" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=2", "English", "MatchedMovementsEntry.rpt", "| 09:10:00 | 12:00:00 | 2:50 | Matched" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=3", "English", "MovementsEntryWithOutMatched.rpt", "|  | 11:30:00 |  | Not Matched" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=4", "English", "OtherMovementsEntry.rpt", "| 08:55:00 |  |  | Not Matched" },
            new object[] { "Report_All_Swipes", "0", Filters + ",@AllSwipesReportType=4", "Arabic", "MovementsEntry_AR.rpt", "| 08:55:00 |  |  | Not Matched" },
            new object[] { "Report_ManualTimeEntry", "0", Filters, "English", "ManualTimeEntry.rpt", "| 17:00:00 | OUT | Forgot card | " },
            new object[] { "Report_ManualTimeEntry", "0", Filters, "Arabic", "ManualTimeEntry_AR.rpt", "| 17:00:00 | OUT | Forgot card | " },
            new object[] { "Report_Discrepancy", "0", Filters, "English", "discrepancy.rpt", "| GEN | 08:55 IN, 10:00 IN, 11:00 OUT, 11:30 OUT, 12:00 IN, 13:00 OUT | No OUT after 08:55, No IN before 11:30" },
            new object[] { "Report_Discrepancy", "0", Filters, "Arabic", "discrepancy_AR.rpt", "| No OUT after 08:55, No IN before 11:30" },
            new object[] { "Report_WeeklyWorkHours", "0", Filters, "English", "WeeklyWorkHours.rpt", "| Monday | GEN | 09:10:00 | 17:00:00 | 6:50 | 8:00" },
            new object[] { "Report_WeeklyWorkHours", "1", Filters, "English", "WeeklyWorkHoursSummary.rpt", "| 8:50 | 16:00 | 7:10 | Short" },
            new object[] { "Report_Detailed_Attendance", "0", Filters, "English", "detailedAttendance.rpt", "| 6:50 | 10 | 0 | Present | 09:10:00 | 12:00:00 | 13:00:00 | 17:00:00 | " },
            new object[] { "Report_Detailed_Attendance", "0", Filters, "Arabic", "detailedAttendance_AR.rpt", "| 2:00 | 0 | 240 | Present | 08:55:00 |  | 10:00:00 | 11:00:00 | ?-11:30, 12:00-13:00" },
            // Monday's first IN, 10 minutes late.
            new object[] { "Report_FirstInPunchDifference", "0", "@fromDat= Duration_From ,@ToDat= Duration_To ", "English", "RptInPunchDeviationHours.rpt", "| GEN | 09:00:00 | 09:10:00 | 10 | 0:10" },
        };

        private static string Listing(bool service, string report, string reportType, string filters, string language, string expectedLayout)
        {
            string to = service ? "service@localhost" : "console@localhost";
            // Every call uses schedule id 1.
            if (service)
                Programs.ServiceLoadReport(report, filters, From, To, to, 1, reportType, language: language);
            else
                Programs.ConsoleLoadReport(report, filters, From, To, to, 1, reportType, language: language);
            // The attachment dictionary must hold exactly one entry, or Single throws.
            string listing = Mailbox.Single(to).Attachments.Values.Single();
            // Only the first line is compared, with a trailing carriage return trimmed. The
            // console's expected path is resolved against the test's current directory.
            Assert.Equal("Layout: " + (service ? expectedLayout : Path.GetFullPath("Reports\\" + expectedLayout)), listing.Split('\n')[0].TrimEnd('\r'));
            return listing;
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void ServiceMailsTheRowsInTheCasesLayout(string report, string reportType, string filters, string language, string layout, string row)
        {
            SeedWeek();
            Assert.Contains(row, Listing(true, report, reportType, filters, language, layout));
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void ConsoleMailsTheRowsInTheCasesLayout(string report, string reportType, string filters, string language, string layout, string row)
        {
            SeedWeek();
            Assert.Contains(row, Listing(false, report, reportType, filters, language, layout));
        }

        private static string Pairs(DataTable table) =>
            string.Join(", ", table.Rows.Cast<DataRow>().Select(r => Time(r["In Time"]) + "-" + Time(r["Out Time"])));

        /// <summary>
        /// A missing time, such as a null database value, prints as "?".
        /// </summary>
        private static string Time(object value) => value is TimeSpan t ? t.ToString(@"hh\:mm") : "?";

        /// <summary>An IN pairs with an OUT that directly follows it on the same day; every other punch stands alone.</summary>
        [Theory]
        [InlineData("09:00 IN,17:00 OUT", "", "09:00-17:00", "")]
        [InlineData("09:00 IN,10:00 IN,17:00 OUT", "", "10:00-17:00", "09:00-?")]
        [InlineData("09:00 IN,12:00 OUT,13:00 OUT", "", "09:00-12:00", "?-13:00")]
        [InlineData("08:00 OUT,09:00 IN", "", "", "?-08:00, 09:00-?")]
        [InlineData("22:00 IN", "06:00 OUT", "", "22:00-?, ?-06:00")]
        public void AllSwipesMatchesEachInWithTheOutRightAfterIt(string monday, string tuesday, string matched, string lone)
        {
            Db.Reset();
            int ann = Seed.Employee("Ann", "Lee", "C001", Seed.Level("Acme"));
            Punches(ann, From, monday);
            if (tuesday != "")
                Punches(ann, To, tuesday);
            // Concrete dates are used, since these calls go straight to SelectReportData. Type 2
            // returns the matched pairs and type 4 the punches left alone.
            string filters = "@fromDat=" + From + ",@ToDat=" + To + ",@ReportType=0,@AllSwipesReportType=";

            Assert.Equal(matched, Pairs(new GetReports().SelectReportData(filters + "2", "Report_All_Swipes", "0").Tables[0]));
            // Example: 09:00 IN, 10:00 IN, 17:00 OUT pairs 10:00 with 17:00 and leaves 09:00
            // alone. The 22:00 IN and the next day's 06:00 OUT have no shift, so they stay on
            // different days and never pair.
            Assert.Equal(lone, Pairs(new GetReports().SelectReportData(filters + "4", "Report_All_Swipes", "0").Tables[0]));
        }

        /// <summary>
        /// A 22:00-06:00 shift (grace 10/10) on last week's Tuesday, Wednesday and Thursday: in 22:20,
        /// out 06:05; in 21:55, out 05:40. The console's weekly pass counts each night on the shift's day.
        /// </summary>
        [Fact]
        public void ConsoleWeeklyPassPutsANightShiftOnItsDay()
        {
            Db.Reset();
            Mailbox.Clear();
            // This is the Sunday of the previous week. On Wednesday 12 June 2024, going back 3 + 7
            // days gives 2 June, so day(2) to day(4) run Tuesday to Thursday.
            DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek - 7);
            Func<int, string> day = n => sunday.AddDays(n).ToString("yyyy-MM-dd");
            int level = Seed.Level("Acme"), nia = Seed.Employee("Nia", "Moon", "N1", level);
            int night = Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime, GraceIn, GraceOut) VALUES ('Night', 'NGT', '22:00', '06:00', 10, 10)");
            foreach (int n in new[] { 2, 3, 4 })
                Allocate(nia, day(n), night);
            Punches(nia, day(2), "22:20 IN");
            // Wednesday's 06:05 OUT closes Tuesday's night, and the 21:55 IN opens Wednesday's.
            Punches(nia, day(3), "06:05 OUT,21:55 IN");
            Punches(nia, day(4), "05:40 OUT");
            // Each report gets its own weekly schedule and address. All Swipes uses type 2, the
            // matched pairs.
            foreach (string report in new[] { "Report_Detailed_Attendance", "Report_Discrepancy", "Report_WeeklyWorkHours", "Report_All_Swipes" })
                Seed.Schedule("Weekly", report, report + "@localhost", companyId: level, dayFrom: "Sunday", dayTo: "Saturday",
                    filters: Filters + (report == "Report_All_Swipes" ? ",@AllSwipesReportType=2" : ""));

            // Only the Weekly basis runs; the mails checked below come from this one pass.
            Programs.ConsolePass("Weekly");

            string detailed = Mailbox.Single("Report_Detailed_Attendance@localhost").Attachments.Values.Single();
            // 22:20 to 06:05 is 7:45, 20 minutes late. The next night, 21:55 to 05:40, is also
            // 7:45 and leaves 20 minutes early.
            Assert.Contains("| NGT | 22:00:00 | 06:00:00 | 22:20:00 | 06:05:00 | 7:45 | 20 | 0 | Present |", detailed);
            Assert.Contains("| NGT | 22:00:00 | 06:00:00 | 21:55:00 | 05:40:00 | 7:45 | 0 | 20 | Present |", detailed);
            // With each night put on its shift's day, no punch is left unpaired, so the
            // discrepancy mail reports no records in its subject.
            Assert.Contains("No Records Found", Mailbox.Single("Report_Discrepancy@localhost").Subject);
            string weekly = Mailbox.Single("Report_WeeklyWorkHours@localhost").Attachments.Values.Single();
            Assert.Contains("| NGT | 22:20:00 | 06:05:00 | 7:45 | 8:00", weekly);
            Assert.Contains("| NGT | 21:55:00 | 05:40:00 | 7:45 | 8:00", weekly);
            string pairs = Mailbox.Single("Report_All_Swipes@localhost").Attachments.Values.Single();
            Assert.Contains("| 22:20:00 | 06:05:00 | 7:45 | Matched", pairs);
            Assert.Contains("| 21:55:00 | 05:40:00 | 7:45 | Matched", pairs);
        }

        /// <summary>
        /// A punch belongs to the day whose shift window (six hours either side) holds it: where two
        /// windows do, the nearer shift's, an IN the later and an OUT the earlier of two as near; in
        /// no window, its calendar day. "+" marks Tuesday's punches.
        /// </summary>
        [Theory]
        [InlineData("22:00-06:00", "09:00-17:00", "22:00 IN,+06:00 OUT,+08:55 IN,+17:00 OUT", "22:00-06:00, 08:55-17:00", "")]
        [InlineData("22:00-06:00", "06:00-14:00", "22:00 IN,+06:00 OUT,+06:00 IN,+14:00 OUT", "22:00-06:00, 06:00-14:00", "")]
        [InlineData("14:00-22:00", null, "14:00 IN,+03:59 OUT", "14:00-03:59", "")]
        [InlineData("14:00-22:00", null, "14:00 IN,+04:00 OUT", "", "14:00-?, ?-04:00")]
        public void PunchesBelongToTheDayWhoseShiftWindowHoldsThem(string monday, string tuesday, string punches, string matched, string lone)
        {
            Db.Reset();
            int ann = Seed.Employee("Ann", "Lee", "C001", Seed.Level("Acme"));
            // A null Tuesday shift means no allocation that day. These shifts carry no grace
            // values.
            foreach (var shift in new[] { Tuple.Create(From, monday), Tuple.Create(To, tuesday) }.Where(t => t.Item2 != null))
                Allocate(ann, shift.Item1, Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime) VALUES ('S', 'S', @p0, @p1)",
                    shift.Item2.Split('-')[0], shift.Item2.Split('-')[1]));
            // A leading "+" moves the punch to Tuesday.
            foreach (string punch in punches.Split(','))
                Punches(ann, punch.StartsWith("+") ? To : From, punch.TrimStart('+'));
            string filters = "@fromDat=" + From + ",@ToDat=" + To + ",@ReportType=0,@AllSwipesReportType=";

            Assert.Equal(matched, Pairs(new GetReports().SelectReportData(filters + "2", "Report_All_Swipes", "0").Tables[0]));
            // Example: a 14:00-22:00 shift's window ends at 04:00, so a 03:59 OUT pairs with
            // 14:00. At 04:00 it falls outside, stays on Tuesday, and both punches stand alone.
            // When 06:00 lies on both the night shift's end and the day shift's start, the OUT
            // goes to the earlier day and the IN to the later.
            Assert.Equal(lone, Pairs(new GetReports().SelectReportData(filters + "4", "Report_All_Swipes", "0").Tables[0]));
        }

        /// <summary>
        /// Both programs drop the category columns, pad to 20 and rename from index 16 on to
        /// Field1.., leaving Others; HeaderLabels keeps the names from before the renaming.
        /// </summary>
        [Theory]
        [InlineData("09:00 IN,17:00 OUT", "Field1 | Field2 | Field3 | Field4", "In 1 | Out 1 | iField0 | iField1")]
        [InlineData("09:00 IN,12:00 OUT,13:00 IN,17:00 OUT", "Field1 | Field2 | Field3 | Field4", "In 1 | Out 1 | In 2 | Out 2")]
        [InlineData("09:00 IN,10:00 OUT,11:00 IN,12:00 OUT,13:00 IN,17:00 OUT", "Field1 | Field2 | Field3 | Field4 | Others", "In 1 | Out 1 | In 2 | Out 2 | Others")]
        public void DetailedAttendanceRenamesThePunchColumns(string punches, string columns, string labels)
        {
            // The same data goes through the service and then the console, with a reset before
            // each so every listing comes from its own seed.
            foreach (bool service in new[] { true, false })
            {
                Db.Reset();
                Mailbox.Clear();
                int ann = Seed.Employee("Ann", "Lee", "C001", Seed.Level("Acme"));
                // There is no WHERE clause, so every employee gets the category and type, and only
                // Ann exists. Neither value may then show among the fixed columns.
                Db.Exec("UPDATE TA_Tbl_Employee SET EmployeeCategory = 'Staff', EmployeeType = 'Permanent'");
                Punches(ann, From, punches);

                // Lines are trimmed, so leading spaces or a carriage return do not stop an exact
                // match.
                string[] lines = Listing(service, "Report_Detailed_Attendance", "0", Filters, "English", "detailedAttendance.rpt").Split('\n').Select(l => l.Trim()).ToArray();
                // These are 16 fixed column names, so index 16 is the first punch column.
                string fixedColumns = "Employee Id | Employee Name | CardNo | Level Name | Gender | Date | Day | Shift | Shift Start | Shift End | First In | Last Out | Work Hours | Late (min) | Early (min) | Status | ";
                Assert.Contains(fixedColumns + columns, lines);
                // With one pair only In 1 and Out 1 get labels; the padded columns keep their
                // iField names. Six punches go past four columns, and the surplus falls under
                // Others.
                Assert.Contains(fixedColumns + labels, lines);
            }
        }
    }
}
