extern alias console;

using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>
    /// Reaches both programs' own classes in the test host: the service's EmailSchedular, and the
    /// console's Program (internal, so through reflection).
    /// </summary>
    public static class Programs
    {
        public const string DateFormat = "dd/MM/yyyy", TimeFormat = "hh:mm tt";

        /// <summary>Where the service writes its attachments in the tests (its PDFGenerateLocation).</summary>
        public const string ExportFolder = "/tmp/";

        private static readonly Type ConsoleProgram = typeof(console::TimecheckReportSchedularService.Encryption).Assembly.GetType("TimecheckReportSchedularService.Program");

        /// <summary>The culture the service's timer sets before each pass.</summary>
        public static void UseServiceCulture()
        {
            var ci = new CultureInfo("en-us");
            ci.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            ci.DateTimeFormat.LongDatePattern = "MM/dd/yyyy";
            ci.DateTimeFormat.ShortTimePattern = "hh:mm tt";
            ci.DateTimeFormat.LongTimePattern = "hh:mm tt";
            ci.DateTimeFormat.FullDateTimePattern = "MM/dd/yyyy";
            Thread.CurrentThread.CurrentCulture = ci;
        }

        public static EmailSchedular Service()
        {
            UseServiceCulture();
            return new EmailSchedular();
        }

        public static object Console()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            return Activator.CreateInstance(ConsoleProgram, true);
        }

        /// <summary>One pass of a schedule basis, as each program runs it.</summary>
        public static void ServicePass(string basis) => Service().GetEmailSchedule(basis, DateFormat, TimeFormat);

        public static void ConsolePass(string basis) => Call(Console(), "GetEmailSchedule", basis, DateFormat, TimeFormat);

        /// <summary>
        /// The service's LoadReport with the schedule's values; from and to are the raw range
        /// (yyyy-MM-dd), shown in the report as they are.
        /// </summary>
        public static void ServiceLoadReport(string reportName, string filters, string from, string to, string toEmail, int scheduleId,
            string reportType = "0", int emailSendType = 1, string fileType = "PDF", string language = "English", int companyId = 0,
            string subject = "{Report Name}", string content = "Report {Report Name}", int authentication = 0, string ccEmail = "")
        {
            Service().LoadReport(reportName, filters, from, to, toEmail, ccEmail, scheduleId, DateFormat, TimeFormat, subject, content,
                from, to, language, companyId, reportType, emailSendType, authentication, fileType, ExportFolder);
        }

        public static void ConsoleLoadReport(string reportName, string filters, string from, string to, string toEmail, int scheduleId,
            string reportType = "0", int emailSendType = 1, string fileType = "PDF", string language = "English", int companyId = 0,
            string subject = "{Report Name}", string content = "Report {Report Name}", int authentication = 0, string ccEmail = "")
        {
            Call(Console(), "LoadReport", reportName, filters, from, to, toEmail, ccEmail, scheduleId, DateFormat, TimeFormat, subject, content,
                from, to, language, companyId, reportType, emailSendType, authentication, fileType);
        }

        /// <summary>Every row of every table that GetReports selects for the report, a line each.</summary>
        public static string ReportRows(string filters, string report, string reportType) =>
            string.Join("\n", new GetReports().SelectReportData(filters, report, reportType).Tables.Cast<DataTable>()
                .SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => string.Join(" | ", r.ItemArray)));

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>Everything written to the event log folder (MONO_EVENTLOG_TYPE=local:folder).</summary>
        public static string EventLogText()
        {
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE") ?? "";
            string folder = type.StartsWith("local:") ? type.Substring(6) : "";
            if (folder == "" || !Directory.Exists(folder))
                return "";
            return string.Join("\n", Directory.GetFiles(folder, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText));
        }

        public static void ClearEventLog()
        {
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE") ?? "";
            if (type.StartsWith("local:") && Directory.Exists(type.Substring(6)))
                foreach (string file in Directory.GetFiles(type.Substring(6), "*.log", SearchOption.AllDirectories))
                    File.Delete(file);
        }
    }
}
