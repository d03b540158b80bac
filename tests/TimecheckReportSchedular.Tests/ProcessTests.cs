/*
 * Starts the built programs as separate processes, each from a private copy of its build output,
 * then checks the mail, the schedule status rows and the event log. RunService rewrites the copied
 * config, launches mono-service with a lock file and reads the service's pid from it. It then
 * polls the event log through WaitFor until the test's condition holds and two more entries
 * appear, and finally kills the process and waits for /proc to show it stopped. The console test
 * runs one pass with mono and waits for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using TimecheckReportSchedularService;
using Xunit;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>Both programs started the way their users start them: the service under mono-service, the console pass with mono.</summary>
    public class ProcessTests
    {
        private static string Build(string project) => Path.Combine(Mailbox.Top, "src", project, "bin", "Debug", "net48");

        private static string CopyOf(string project)
        {
            // Each run gets its own folder, so the config, lock file, event log and exports of one
            // run never mix with another's.
            string dir = Path.Combine(Path.GetTempPath(), "timecheck-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only top-level files are copied; subfolders of the build output are not.
            foreach (string file in Directory.GetFiles(Build(project)))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return dir;
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            // Polls four times a second, so 20 seconds gives 80 tries. One last check after the
            // loop still counts a condition met right at the deadline.
            for (int i = 0; i < seconds * 4; i++)
            {
                if (condition())
                    return true;
                Thread.Sleep(250);
            }
            return condition();
        }

        /// <summary>
        /// Runs the service under mono-service with a pass every second until the condition holds
        /// and two more passes have written to the event log, then stops it; returns its event log text.
        /// </summary>
        private static string RunService(Func<string, bool> until)
        {
            string dir = CopyOf("TimecheckReportSchedular");
            string config = Path.Combine(dir, "TimecheckReportSchedular.exe.config");
            // Both replacements match quoted literal text. They apply only where the config holds
            // "120000" and "/tmp/" exactly, and they give a one-second pass and exports inside the
            // copy.
            File.WriteAllText(config, File.ReadAllText(config).Replace("\"120000\"", "\"1000\"").Replace("\"/tmp/\"", "\"" + dir + "/\""));
            string eventLog = Path.Combine(dir, "eventlog");
            // Joins every .log file under the event log folder. Before the first entry, the folder
            // may not exist and the text is empty.
            Func<string> log = () => Directory.Exists(eventLog)
                ? string.Join("\n", Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText)) : "";
            // mono-service is given a lock file with -l and a working folder with -d. WaitForExit
            // waits for this launcher only; the service's pid is read from the lock file
            // afterwards.
            var start = new ProcessStartInfo("mono-service", "-l:" + dir + "/service.lock -d:" + dir + " TimecheckReportSchedular.exe") { UseShellExecute = false };
            // With a local event log type, Mono writes event log entries as files under the given
            // folder, which is what log() reads.
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
            Process.Start(start).WaitForExit();
            string lockFile = Path.Combine(dir, "service.lock");
            // The lock file must exist and hold a pid before the pid can be used below.
            Assert.True(WaitFor(() => File.Exists(lockFile) && File.ReadAllText(lockFile).Trim() != "", 20), "the service did not start");
            string service = "/proc/" + File.ReadAllText(lockFile).Trim();
            // The third field of /proc/pid/stat is the process state. A zombie (Z) or a missing
            // entry both count as stopped.
            Func<bool> stopped = () => !File.Exists(service + "/stat") || File.ReadAllText(service + "/stat").Split(' ')[2] == "Z";
            try
            {
                Assert.True(WaitFor(() => until(log()), 60), "the service's passes never got there: " + log());
                int entries = Count(log(), "EntryType:");
                // Two more entries after the condition show the service kept making passes instead
                // of failing on the one that met it.
                Assert.True(WaitFor(() => Count(log(), "EntryType:") >= entries + 2, 20), "the service stopped making passes");
            }
            finally
            {
                // The kill sits in finally so the service is signalled even when an assertion
                // above fails. It sends kill's default signal to the pid.
                Process.Start("kill", Path.GetFileName(service)).WaitForExit();
            }
            Assert.True(WaitFor(stopped, 20), "the service did not stop");
            return log();
        }

        /// <summary>
        /// Counts non-overlapping occurrences from the shrink in length: if removing the
        /// 10-character "EntryType:" shortens the text by 30, the count is 3.
        /// </summary>
        private static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void ServiceMailsADueDailyScheduleOnceAndWritesItsStatus()
        {
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("Acme");
            Seed.Punch(Seed.Employee("Ann", "Lee", "C001", level), Seed.Today + " 09:05", "IN");
            int id = Seed.Schedule("Daily", "Report_RawData", "service@localhost", companyId: level);

            // The condition is only that mail has arrived. RunService still waits for two more
            // passes, and those must not mail or record the schedule again.
            RunService(log => Mailbox.For("service@localhost").Count > 0);

            Assert.Contains("| Ann Lee | C001 | Acme |", Mailbox.Single("service@localhost").Attachments["Report_RawData.pdf"]);
            // Exactly one status row with Status 1 must exist for the schedule, despite the extra
            // passes.
            Assert.Equal(new object[] { 1 }, Db.Rows("SELECT Status FROM TA_Tbl_EmailScheduleStatus WHERE ScheduleId = @p0", id).Select(r => r[0]).ToArray());
        }

        [Fact]
        public void AnExpiredLicenceSkipsThePass()
        {
            Db.Reset();
            Mailbox.Clear();
            Seed.Schedule("Daily", "Report_RawData", "expired@localhost");
            // The expiry date is yesterday, written as MM/dd/yyyy and stored encrypted.
            Db.Exec("INSERT INTO TA_Tbl_LIC_Details (LIC_ExpiryDate) VALUES (@p0)", Encryption.Encrypt(DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy"), ""));

            string log = RunService(text => text.Contains("License expired"));

            Assert.DoesNotContain("mono-service.exe", log);
            Assert.Empty(Mailbox.For("expired@localhost"));
        }

        [Fact]
        public void ConsolePassMailsTheDueSchedulesOfEveryBasis()
        {
            Db.Reset();
            Mailbox.Clear();
            int level = Seed.Level("Acme");
            int ann = Seed.Employee("Ann", "Lee", "C001", level);
            // Example: on Wednesday 12 June 2024, DayOfWeek is 3 and 3 + 6 days back gives Monday
            // 3 June. On a Sunday it goes back 6 days, to that week's Monday.
            DateTime today = DateTime.Today, lastMonday = today.AddDays(-(int)today.DayOfWeek - 6);
            Seed.Punch(ann, Seed.Today + " 09:05", "IN");
            Seed.Punch(ann, lastMonday.ToString("yyyy-MM-dd") + " 09:06", "IN");
            // This is the first day of the previous month, the day the monthly schedule's report
            // should hold.
            Seed.Punch(ann, new DateTime(today.Year, today.Month, 1).AddMonths(-1).ToString("yyyy-MM-dd") + " 09:07", "IN");
            Seed.Schedule("Daily", "Report_RawData", "c-daily@localhost", companyId: level);
            Seed.Schedule("Weekly", "Report_RawData", "c-weekly@localhost", companyId: level, dayFrom: "Monday", dayTo: "Sunday");
            Seed.Schedule("Monthly", "Report_RawData", "c-monthly@localhost", companyId: level);
            string dir = CopyOf("TimecheckReportSchedularService");

            // Runs one console pass from the copy, so anything it writes lands in that folder.
            var pass = Process.Start(new ProcessStartInfo("mono", "TimecheckReportSchedularService.exe") { WorkingDirectory = dir, UseShellExecute = false });
            // Allows up to 120 seconds; a timeout fails the test before the exit code is read.
            Assert.True(pass.WaitForExit(120000));

            Assert.Equal(0, pass.ExitCode);
            // Each basis must mail its own punch: 09:05 today, 09:06 last week's Monday, and 09:07
            // the first of last month.
            Assert.Contains("09:05:00", Mailbox.Single("c-daily@localhost").Attachments["D:\\Report_RawData.pdf"]);
            Assert.Contains("09:06:00", Mailbox.Single("c-weekly@localhost").Attachments["D:\\Report_RawData.pdf"]);
            Assert.Contains("09:07:00", Mailbox.Single("c-monthly@localhost").Attachments["D:\\Report_RawData.pdf"]);
            // Three rows, one per schedule.
            Assert.Equal(3L, Db.Scalar("SELECT COUNT(*) FROM TA_Tbl_EmailScheduleStatus WHERE Status = 1"));
            // The file named by the attachment key must not be left behind in the copy folder
            // after the pass.
            Assert.False(File.Exists(Path.Combine(dir, "D:\\Report_RawData.pdf")));
        }
    }
}
