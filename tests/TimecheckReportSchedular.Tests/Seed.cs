/*
 * These static helpers insert rows through Db and return the new id wherever later rows refer to
 * it: a level, an employee under a level, and an email schedule. Punch returns nothing. Schedule
 * builds the schedule name from the frequency and the display name. Its filters default to the
 * tokenised form with Duration_From and Duration_To, and its defaults are a PDF attachment
 * covering dates 1 to 31. Callers reset Db before seeding.
 */
using System;

namespace TimecheckReportSchedular.Tests
{
    /// <summary>Rows the tests start from.</summary>
    public static class Seed
    {
        /// <summary>
        /// Today's date in yyyy-MM-dd form, as used for punch times and status-row comparisons.
        /// </summary>
        public static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>
        /// Every level gets the same address line. Parent is null unless it is given.
        /// </summary>
        public static int Level(string name, int? parent = null) =>
            Db.Insert("INSERT INTO TA_Tbl_Level (Level_Name, Parent_Level_Id, Address1) VALUES (@p0, @p1, 'Main street 1')", name, parent);

        /// <summary>
        /// Gender defaults to M. Email and ReportingTo stay null unless they are passed.
        /// </summary>
        public static int Employee(string first, string last, string card, int level, string gender = "M", string email = null, int? reportingTo = null) =>
            Db.Insert("INSERT INTO TA_Tbl_Employee (Employee_FirstName, Employee_LastName, CardNo, Level_Id, Gender, EmailId, ReportingTo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                first, last, card, level, gender, email, reportingTo);

        /// <summary>
        /// The date and time go in as one string, such as Today plus " 09:05". IsManual defaults to
        /// false.
        /// </summary>
        public static void Punch(int employee, string dateTime, string type, bool manual = false) =>
            Db.Exec("INSERT INTO TA_Tbl_Punch (Employee_Id, Punch_DateTime, Punch_Type, IsManual) VALUES (@p0, @p1, @p2, @p3)", employee, dateTime, type, manual);

        /// <summary>A schedule row; filters as the web application writes them.</summary>
        public static int Schedule(string frequency, string displayName, string toEmail, string reportType = "0", int emailSendType = 1,
            string fileType = "PDF", string filters = "@fromDat= Duration_From ,@ToDat= Duration_To ,@ReportType=0", string subject = "{Report Name}",
            string content = "{Report Name}", int companyId = 0, int authentication = 0, string dayFrom = null, string dayTo = null,
            int dateFrom = 1, int dateTo = 31, int? createdBy = null, string ccEmail = "") =>
            Db.Insert("INSERT INTO TA_Tbl_EmailSchedule (ScheduleName, displayName, Frequency, Filters, ToEmailList, CCEmailList, Subject, EmailContent, CompanyId, ReportType, EmailSendType, Authentication, FileType, DayFrom, DayTo, DateFrom, DateTo, CreatedBy) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17)",
                frequency + " " + displayName, displayName, frequency, filters, toEmail, ccEmail, subject, content, companyId, reportType, emailSendType,
                authentication, fileType, dayFrom, dayTo, dateFrom, dateTo, createdBy);
    }
}
