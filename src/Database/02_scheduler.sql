-- The scheduler's own procedures: settings, schedules and their ranges, status rows, licence.
DELIMITER //

-- Dates reach the procedures as text in the forms the programs produce: yyyy-MM-dd or
-- MM/dd/yyyy, either with or without a time after a space (as SQL Server would accept them).
CREATE FUNCTION fn_ToDate(p VARCHAR(50)) RETURNS DATE DETERMINISTIC
BEGIN
  DECLARE s VARCHAR(50) DEFAULT SUBSTRING_INDEX(TRIM(p), ' ', 1);
  IF s IS NULL OR s = '' THEN
    RETURN NULL;
  END IF;
  IF s LIKE '%/%' THEN
    RETURN STR_TO_DATE(s, '%m/%d/%Y');
  END IF;
  RETURN STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d');
END //

-- A date in the configured DateFormat (dd, MM, MMM, yyyy, yy).
CREATE FUNCTION fn_FormatDate(d DATE) RETURNS VARCHAR(50) DETERMINISTIC
BEGIN
  DECLARE f VARCHAR(50);
  SELECT DateFormat INTO f FROM TA_Tbl_DateTimeFormat LIMIT 1;
  SET f = REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(f, 'yyyy', '%Y'), 'yy', '%y'), 'MMM', '%b'), 'MM', '%m'), 'dd', '%d');
  RETURN DATE_FORMAT(d, f);
END //

CREATE PROCEDURE Proc_TA_DateandTimeFormat()
BEGIN
  SELECT DateFormat, TimeFormat FROM TA_Tbl_DateTimeFormat LIMIT 1;
END //

CREATE PROCEDURE GetActiveLanguage()
BEGIN
  SELECT Language_Id, Language_Name FROM TA_Tbl_Language WHERE IsActive = 1 LIMIT 1;
END //

CREATE PROCEDURE Proc_TA_GetMailConfiguration()
BEGIN
  SELECT FromEmailId, SMTPClientHost, SMTPPort, SSLEnable, MailAuthentication,
         MailAuthenticateUser, MailAuthenticatePassword
  FROM TA_Tbl_MailConfiguration LIMIT 1;
END //

-- A schedule is due while no status-1 row was sent in the current period: today (Daily), this
-- week (Weekly) or this month (Monthly). A failed one (status 0) is tried again.
CREATE PROCEDURE Proc_TA_GetEmailSchedule(IN Frequency VARCHAR(10))
BEGIN
  SELECT s.ScheduleId
  FROM TA_Tbl_EmailSchedule s
  WHERE s.IsActive = 1 AND s.Frequency = Frequency
    AND NOT EXISTS (
      SELECT 1 FROM TA_Tbl_EmailScheduleStatus t
      WHERE t.ScheduleId = s.ScheduleId AND t.Status = 1
        AND CASE s.Frequency
              WHEN 'Daily' THEN t.SentDate = CURDATE()
              WHEN 'Weekly' THEN YEARWEEK(t.SentDate, 0) = YEARWEEK(CURDATE(), 0)
              ELSE EXTRACT(YEAR_MONTH FROM t.SentDate) = EXTRACT(YEAR_MONTH FROM CURDATE())
            END)
  ORDER BY s.ScheduleId;
END //

CREATE PROCEDURE Proc_TA_SelectEmailScheduleBasedOnId(IN ScheduleId INT)
BEGIN
  SELECT s.ScheduleId, s.ScheduleName, s.displayName, s.Filters, s.ToEmailList, s.CCEmailList,
         s.Subject, s.EmailContent, s.CompanyId, s.ReportType, s.EmailSendType, s.Authentication,
         s.FileType, s.DayFrom, s.DayTo, s.DateFrom, s.DateTo,
         IFNULL(e.Employee_FirstName, '') AS Employee_FirstName,
         IFNULL(e.Employee_LastName, '') AS Employee_LastName
  FROM TA_Tbl_EmailSchedule s
  LEFT JOIN TA_Tbl_Employee e ON e.Employee_Id = s.CreatedBy
  WHERE s.ScheduleId = ScheduleId;
END //

-- The daily range: today.
CREATE PROCEDURE GetDatetime(IN ScheduleBasis VARCHAR(10), IN DateFrom INT, IN DateTo INT)
BEGIN
  SELECT DATE_FORMAT(CURDATE(), '%Y-%m-%d') AS FromDate, DATE_FORMAT(CURDATE(), '%Y-%m-%d') AS ToDate;
END //

-- Mode 2: last week (Sunday to Saturday) from day DayFrom to DayTo, 1 being Sunday and 7
-- Saturday; a DayTo before DayFrom runs into the week after. Mode 3: last month from day dateFrom
-- to day dateTo, each kept inside that month; a dateTo before dateFrom runs into this month.
CREATE PROCEDURE Proc_Ta_GetWeekDaysForEmailBasedOnConfiguration(IN Frequency INT, IN DayFrom VARCHAR(2),
  IN DayTo VARCHAR(2), IN dateFrom INT, IN dateTo INT)
BEGIN
  DECLARE weekStart DATE DEFAULT CURDATE() - INTERVAL (DAYOFWEEK(CURDATE()) - 1 + 7) DAY;
  DECLARE monthStart DATE DEFAULT DATE_FORMAT(CURDATE() - INTERVAL 1 MONTH, '%Y-%m-01');
  DECLARE f DATE;
  DECLARE t DATE;
  IF Frequency = 2 THEN
    SET f = weekStart + INTERVAL (CAST(DayFrom AS SIGNED) - 1) DAY;
    SET t = weekStart + INTERVAL (CAST(DayTo AS SIGNED) - 1) DAY;
    IF t < f THEN
      SET t = t + INTERVAL 7 DAY;
    END IF;
  ELSE
    SET f = LEAST(monthStart + INTERVAL (dateFrom - 1) DAY, LAST_DAY(monthStart));
    SET t = LEAST(monthStart + INTERVAL (dateTo - 1) DAY, LAST_DAY(monthStart));
    IF t < f THEN
      SET t = LEAST(monthStart + INTERVAL 1 MONTH + INTERVAL (dateTo - 1) DAY, LAST_DAY(monthStart + INTERVAL 1 MONTH));
    END IF;
  END IF;
  SELECT Frequency AS Frequency, DATE_FORMAT(f, '%Y-%m-%d') AS FromDate, DATE_FORMAT(t, '%Y-%m-%d') AS ToDate;
END //

CREATE PROCEDURE Proc_TA_GetDatesWithFormat(IN `From` VARCHAR(50), IN `To` VARCHAR(50))
BEGIN
  SELECT fn_FormatDate(fn_ToDate(`From`)) AS FromDate, fn_FormatDate(fn_ToDate(`To`)) AS ToDate;
END //

-- The company's header rows, bound as Table_1 in every layout.
CREATE PROCEDURE Proc_TA_Rpt_header_email(IN LevelId INT)
BEGIN
  SELECT Level_Id, Level_Name AS CompanyName, Address1, Address2, Phone
  FROM TA_Tbl_Level WHERE Level_Id = LevelId;
END //

CREATE PROCEDURE Proc_TA_InsertEmailScheduleStatus(IN ScheduleId INT, IN DurationFrom VARCHAR(50),
  IN DurationTo VARCHAR(50), IN SentDate VARCHAR(50), IN Status INT)
BEGIN
  INSERT INTO TA_Tbl_EmailScheduleStatus (ScheduleId, DurationFrom, DurationTo, SentDate, Status)
  VALUES (ScheduleId, fn_ToDate(DurationFrom), fn_ToDate(DurationTo), fn_ToDate(SentDate), Status);
END //

CREATE PROCEDURE Proc_OL_SelectLicenseExpiryDate()
BEGIN
  SELECT LIC_ExpiryDate FROM TA_Tbl_LIC_Details;
END //

CREATE PROCEDURE Proc_OL_CheckPageExistsInLicense(IN PageId INT)
BEGIN
  SELECT Page_Id FROM TA_Tbl_LIC_Pages WHERE Page_Id = PageId;
END //

DELIMITER ;
