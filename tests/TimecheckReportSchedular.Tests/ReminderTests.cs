/*
 * These tests drive the service's reminder pass against a reset database and a captured mailbox.
 * Each test seeds an employee who reports to a manager and adds leave, permission, shift and punch
 * rows dated relative to today. It then runs GetLeaveReminder one or more times and checks the
 * captured mails and the TA_Tbl_Remainder rows stamped with today's date. All dates are offsets
 * from DateTime.Today, so the cases hold on any day they run. Remind also requires an empty event
 * log, so a logged error fails a test even when the mails arrive.
 */
using System;
using System.Linq;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>
    /// The service's leave, permission and discrepancy reminders (GetLeaveReminder), which
    /// ProcessData runs behind licence page 185.
    /// </summary>
    public class ReminderTests
    {
        /// <summary>
        /// Staff stores these two values as the EmailId of Ann and Boss, and the assertions compare
        /// each mail's To and Cc with them.
        /// </summary>
        private const string Ann = "ann@localhost", Boss = "boss@localhost";

        /// <summary>
        /// Gives the yyyy-MM-dd form used in inserts. Offset -1 is yesterday, the day Shift
        /// allocates and the discrepancy tests punch on.
        /// </summary>
        private static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd");

        /// <summary>
        /// Gives the dd/MM/yyyy form the mail bodies are checked for. A test inserts with Day(n)
        /// and then looks for Shown(n) with the same n.
        /// </summary>
        private static string Shown(int offset) => DateTime.Today.AddDays(offset).ToString("dd/MM/yyyy");

        /// <summary>Ann, reporting to Boss; returns Ann's id.</summary>
        private static int Staff()
        {
            // Every test calls Staff before any other helper, so it always starts with no rows and
            // no mails.
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("Head office");
            int boss = Seed.Employee("Boss", "B", "1", level, email: Boss);
            // Ann's ReportingTo holds Boss's id. The leave tests expect Boss in the mail's Cc and
            // in the record's Cc_Mail column.
            return Seed.Employee("Ann", "A", "2", level, email: Ann, reportingTo: boss);
        }

        private static int Leave(int employee, int from, int to, string status = "Pending")
        {
            // Each call inserts its own leave type row, so several leaves in one test each get a
            // separate 'Casual' type.
            int type = Db.Insert("INSERT INTO TA_Tbl_LeaveType (LeaveType_Name) VALUES ('Casual')");
            return Db.Insert("INSERT INTO TA_Tbl_LeaveApplication (Employee_Id, LeaveType_Id, Leave_FromDate, Leave_ToDate, Status) VALUES (@p0, @p1, @p2, @p3, @p4)",
                employee, type, Day(from), Day(to), status);
        }

        /// <summary>
        /// The times are fixed at 10:00 to 11:00, which is why the permission case looks for "10:00
        /// AM" in the body.
        /// </summary>
        private static int Permission(int employee, int day, string status = "Pending") =>
            Db.Insert("INSERT INTO TA_Tbl_Permission (Employee_Id, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Status) VALUES (@p0, @p1, '10:00', '11:00', @p2)",
                employee, Day(day), status);

        /// <summary>
        /// A shift value of 0 creates a new General shift. Any other value is stored as Shift_Id as
        /// given, and the tests pass -1 for a day off. The allocation is always for yesterday.
        /// </summary>
        private static void Shift(int employee, int shift = 0)
        {
            if (shift == 0)
                shift = Db.Insert("INSERT INTO TA_Tbl_Shift (Shift_Name, Shift_ShortName, Shift_StartTime, Shift_EndTime) VALUES ('General', 'G', '09:00', '18:00')");
            Db.Exec("INSERT INTO TA_Tbl_ShiftAllocation (Employee_Id, Allocation_Date, Shift_Id) VALUES (@p0, @p1, @p2)", employee, Day(-1), shift);
        }

        private static void Remind()
        {
            // The log is cleared first so that the empty-log assertion sees only this run's
            // entries.
            Programs.ClearEventLog();
            Programs.Service().GetLeaveReminder();
            Assert.Equal("", Programs.EventLogText());
        }

        /// <summary>
        /// Each row's columns are joined with commas and the rows with semicolons, ordered by type
        /// and then App_Id. For example, leave 5 of employee 2 gives "L,5,2," followed by Boss's
        /// address.
        /// </summary>
        private static string Recorded() => string.Join(";", Db.Rows("SELECT Remainder_Type, App_Id, Employee_Id, Cc_Mail FROM TA_Tbl_Remainder WHERE DATE(Last_Sent) = CURDATE() ORDER BY Remainder_Type, App_Id")
            .Select(r => string.Join(",", r)));

        /// <summary>
        /// L: a pending leave not yet begun; LP: one begun without approval; P: a pending
        /// permission not yet availed; PP: one availed without approval. Approved or rejected
        /// applications are left alone. LP records as L and PP as P; permissions record no CC.
        /// </summary>
        [Theory]
        [InlineData("L", 2, "Leave Approval Reminder", "L,{0},{1},boss@localhost")]
        [InlineData("LP", -3, "Leave Approval Reminder", "L,{0},{1},boss@localhost")]
        [InlineData("P", 1, "Permission Approval Reminder", "P,{0},{1},")]
        [InlineData("PP", -1, "Permission Approval Reminder", "P,{0},{1},")]
        public void EachKindMailsTheEmployeeWithTheManagerInCcAndIsRecorded(string kind, int day, string subject, string record)
        {
            int ann = Staff();
            bool leave = kind.StartsWith("L");
            // A positive day offset is an application not yet begun and a negative one is already
            // begun. A leave spans day to day+1.
            int id = leave ? Leave(ann, day, day + 1) : Permission(ann, day);
            // An application of the other kind, either Approved or Rejected, is added so that
            // Mailbox.Single proves it is neither mailed nor recorded.
            if (leave)
                Permission(ann, day, "Approved");
            else
                Leave(ann, day, day, "Rejected");

            Remind();

            Mail mail = Mailbox.Single(Ann);
            Assert.Equal("TimeCheck - " + subject, mail.Subject);
            Assert.Equal(Ann, mail.To);
            Assert.Equal(Boss, mail.Cc);
            Assert.Contains("Dear Ann A,", mail.Body);
            Assert.Contains(Shown(day), mail.Body);
            Assert.Contains(leave ? "Casual" : "10:00 AM", mail.Body);
            // {0} is the application id and {1} is Ann's id. The LP and PP cases expect the types
            // L and P here.
            Assert.Equal(string.Format(record, id, ann), Recorded());
        }

        /// <summary>
        /// Yesterday's shift without its In punch (1), its Out punch (2) or both (3); a day off or a
        /// holiday yesterday, or both punches kept, sends nothing.
        /// </summary>
        [Theory]
        [InlineData(false, true, "", "In punch")]
        [InlineData(true, false, "", "Out punch")]
        [InlineData(false, false, "", "In & Shift Out punch")]
        [InlineData(true, true, "", null)]
        [InlineData(false, false, "day off", null)]
        [InlineData(false, false, "holiday", null)]
        public void DiscrepancyNamesTheMissingPunchOfYesterdaysShift(bool punchIn, bool punchOut, string free, string missing)
        {
            int ann = Staff();
            // For the day-off case, -1 is passed as the shift id instead of a created shift.
            Shift(ann, free == "day off" ? -1 : 0);
            if (free == "holiday")
                Db.Exec("INSERT INTO TA_Tbl_Holiday (Holiday_Date, Holiday_Name) VALUES (@p0, 'Feast')", Day(-1));
            if (punchIn)
                Seed.Punch(ann, Day(-1) + " 09:00", "IN");
            if (punchOut)
                Seed.Punch(ann, Day(-1) + " 18:00", "OUT");

            Remind();

            // A null missing means no punch is reported, so the test expects no mail and no
            // record.
            if (missing == null)
            {
                Assert.Empty(Mailbox.For(Ann));
                Assert.Equal("", Recorded());
                return;
            }
            Mail mail = Mailbox.Single(Ann);
            Assert.Equal("TimeCheck - Discrepancy Reminder", mail.Subject);
            Assert.Equal("", mail.Cc);
            Assert.Contains("You have not kept your shift " + missing + " properly", mail.Body);
            Assert.Contains("Yesterday (" + Shown(-1) + ")", mail.Body);
            // A discrepancy record carries App_Id 0 and an empty Cc_Mail.
            Assert.Equal("D,0," + ann + ",", Recorded());
        }

        /// <summary>Two or more pending leaves of one employee: one mail listing them all.</summary>
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void PendingLeavesGoInOneMailAndAllAreRecorded(int count)
        {
            int ann = Staff();
            // The leaves sit at offsets 2, 4, 6, … and each lasts one day, so every leave has a
            // different shown date to look for.
            int[] leaves = Enumerable.Range(1, count).Select(n => Leave(ann, 2 * n, 2 * n)).ToArray();

            Remind();

            Mail mail = Mailbox.Single(Ann);
            foreach (int n in Enumerable.Range(1, count))
                Assert.Contains(Shown(2 * n), mail.Body);
            // The run sends one mail but writes one record row per leave, in id order.
            Assert.Equal(string.Join(";", leaves.Select(id => $"L,{id},{ann},{Boss}")), Recorded());
        }

        /// <summary>An employee id above 32767 gets the leave, permission and discrepancy reminders and their records.</summary>
        [Fact]
        public void RemindersReachALargeEmployeeId()
        {
            Staff();
            // 40000 is above 32767, the largest 16-bit signed value. The id is changed after the
            // employee is seeded, so Ann keeps her email and her manager.
            int ann = 40000;
            Db.Exec("UPDATE TA_Tbl_Employee SET Employee_Id = @p0 WHERE EmailId = @p1", ann, Ann);
            // The leave, the permission and the shift below are inserted with the new id, so all
            // three reminders concern the large id.
            int leave = Leave(ann, 2, 2), permission = Permission(ann, 1);
            Shift(ann);

            Remind();

            Assert.Equal(3, Mailbox.For(Ann).Count);
            // Remainder_Type ordering puts the records in the order D, L, P.
            Assert.Equal($"D,0,{ann},;L,{leave},{ann},{Boss};P,{permission},{ann},", Recorded());
        }

        /// <summary>A service ticking again the same day sends nothing; the next day reminds again.</summary>
        [Fact]
        public void AReminderIsSentOnceADay()
        {
            int ann = Staff();
            // Five reminders are expected: a future and a begun leave, a future and an availed
            // permission, and a discrepancy from the unpunched shift.
            Leave(ann, 2, 2);
            Leave(ann, -2, -2);
            Permission(ann, 1);
            Permission(ann, -1);
            Shift(ann);
            Remind();
            Assert.Equal(5, Mailbox.For(Ann).Count);
            Mailbox.Clear();

            // Today's records already exist, so a second run on the same day mails nothing.
            Remind();
            Assert.Empty(Mailbox.For(Ann));

            // Moving Last_Sent back one day makes every record look like yesterday's, so the next
            // run sends all five again.
            Db.Exec("UPDATE TA_Tbl_Remainder SET Last_Sent = Last_Sent - INTERVAL 1 DAY");
            Remind();
            Assert.Equal(5, Mailbox.For(Ann).Count);
        }
    }
}
