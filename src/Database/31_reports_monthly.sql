-- Monthly reports (general and monthly attendance, muster roll, head-count summary) and overtime.
-- Each rests on one day-by-day computation (sp_Mon_Days) for the employees of the filters.

-- Overtime of a day as sanctioned: paid ('OverTime') or a day off in lieu ('CompOff').
CREATE TABLE TA_Tbl_OverTime (
  OverTime_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  OT_Date DATE NOT NULL,
  SanctionType VARCHAR(10) NOT NULL,
  Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
  UNIQUE KEY (Employee_Id, OT_Date)
);

-- A comp-off earned on OT_Date, taken on Availed_Date.
CREATE TABLE TA_Tbl_CompOffAvail (
  CompOff_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  OT_Date DATE NOT NULL,
  Availed_Date DATE NOT NULL,
  Status VARCHAR(20) NOT NULL DEFAULT 'Pending'
);

DELIMITER //

-- The muster roll's window: the range, or its last 31 days when longer.
CREATE FUNCTION fn_Mon_Start(f DATE, t DATE) RETURNS DATE DETERMINISTIC
  RETURN IF(DATEDIFF(t, f) + 1 > 31, t - INTERVAL 30 DAY, f) //

-- tmp_MonDay: one row per active employee (from joining) and day from f to t. The shift is the
-- temporary allocation, else the regular one (-1 a day off). Punches that belong to the day
-- (fn_TA_PunchDay): first IN, last OUT. Overtime: all work on a holiday or day off, else the work
-- beyond the shift's length; none without an allocation. Status: P (punched), H (holiday), WO
-- (day off), L (approved leave), A.
CREATE PROCEDURE sp_Mon_Days(IN f DATE, IN t DATE, IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL Proc_TA_FillPunchDays(f, t);
  DROP TEMPORARY TABLE IF EXISTS tmp_MonDay;
  CREATE TEMPORARY TABLE tmp_MonDay AS
  SELECT x.*, IF(x.Shift_Id = -1, 'Off', IFNULL(s.Shift_ShortName, '')) AS ShiftName,
         IF(x.LastOut > x.FirstIn, TIMESTAMPDIFF(MINUTE, x.FirstIn, x.LastOut), 0) AS WorkMin,
         CASE WHEN x.Shift_Id = -1 OR x.IsHoliday THEN IF(x.LastOut > x.FirstIn, TIMESTAMPDIFF(MINUTE, x.FirstIn, x.LastOut), 0)
              WHEN s.Shift_Id IS NULL THEN 0
              ELSE GREATEST(IF(x.LastOut > x.FirstIn, TIMESTAMPDIFF(MINUTE, x.FirstIn, x.LastOut), 0)
                   - TIMESTAMPDIFF(MINUTE, w.StartAt, w.EndAt), 0) END AS OTMin,
         IF(x.IsHoliday = 0 AND TIMESTAMPDIFF(MINUTE, w.StartAt, x.FirstIn) > s.GraceIn,
            TIMESTAMPDIFF(MINUTE, w.StartAt, x.FirstIn), 0) AS LateMin,
         IF(x.IsHoliday = 0 AND TIMESTAMPDIFF(MINUTE, x.LastOut, w.EndAt) > s.GraceOut,
            TIMESTAMPDIFF(MINUTE, x.LastOut, w.EndAt), 0) AS EarlyMin,
         CASE WHEN x.FirstIn IS NOT NULL OR x.LastOut IS NOT NULL THEN 'P' WHEN x.IsHoliday THEN 'H'
              WHEN x.Shift_Id = -1 THEN 'WO' WHEN x.OnLeave THEN 'L' ELSE 'A' END AS Status
  FROM (
    WITH RECURSIVE d(Day) AS (SELECT f UNION ALL SELECT Day + INTERVAL 1 DAY FROM d WHERE Day < t)
    SELECT e.Employee_Id, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS EmpName, e.CardNo,
           IFNULL(e.EmployeeCategory, '') AS Designation, e.Level_Id, l.Level_Name, d.Day,
           COALESCE(ta.Shift_Id, sa.Shift_Id) AS Shift_Id,
           pd.FirstIn, pd.LastOut,
           EXISTS (SELECT 1 FROM TA_Tbl_Holiday h WHERE h.Holiday_Date = d.Day) AS IsHoliday,
           EXISTS (SELECT 1 FROM TA_Tbl_LeaveApplication a WHERE a.Employee_Id = e.Employee_Id AND a.Status = 'Approved'
                     AND d.Day BETWEEN a.Leave_FromDate AND a.Leave_ToDate) AS OnLeave
    FROM TA_Tbl_Employee e
    JOIN d ON e.DateOfJoining IS NULL OR d.Day >= e.DateOfJoining
    LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
    LEFT JOIN TA_Tbl_TempShiftAllocation ta ON ta.Employee_Id = e.Employee_Id AND ta.Allocation_Date = d.Day
    LEFT JOIN TA_Tbl_ShiftAllocation sa ON sa.Employee_Id = e.Employee_Id AND sa.Allocation_Date = d.Day
    LEFT JOIN tmp_ta_punchday pd ON pd.Employee_Id = e.Employee_Id AND pd.PunchDate = d.Day
    WHERE e.IsActive = 1 AND f IS NOT NULL AND t IS NOT NULL
      AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, NULL)
  ) x
  LEFT JOIN TA_Tbl_Shift s ON s.Shift_Id = x.Shift_Id
  LEFT JOIN vw_TA_ShiftDay w ON w.Employee_Id = x.Employee_Id AND w.WorkDate = x.Day;
  DROP TEMPORARY TABLE tmp_ta_punchday;
END //

-- Per employee: the day counts, approved permissions, work and overtime of tmp_MonDay.
CREATE PROCEDURE sp_Mon_Totals(IN f DATE, IN t DATE)
BEGIN
  SELECT m.Employee_Id AS `Employee Id`, m.EmpName AS `Employee Name`, m.CardNo, m.Level_Name AS `Level Name`,
         SUM(m.Status = 'P') AS Present, SUM(m.Status = 'A') AS Absent, SUM(m.Status = 'L') AS `Leave`,
         SUM(m.Status = 'H') AS Holiday, SUM(m.Status = 'WO') AS `Weekly Off`,
         (SELECT COUNT(*) FROM TA_Tbl_Permission pm WHERE pm.Employee_Id = m.Employee_Id
            AND pm.Permission_Status = 'Approved' AND pm.Permission_Date BETWEEN f AND t) AS Permissions,
         fn_TA_HoursText(SUM(m.WorkMin)) AS `Work Hours`, fn_TA_HoursText(SUM(m.OTMin)) AS `OT Hours`
  FROM tmp_MonDay m GROUP BY m.Employee_Id, m.EmpName, m.CardNo, m.Level_Name ORDER BY m.Employee_Id;
END //

-- Report_GeneralMonthly_Attendance: every employee's days.
CREATE PROCEDURE Proc_TA_RptGeneralMonthlyAttendance(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT Employee_Id AS `Employee Id`, EmpName AS `Employee Name`, CardNo, Level_Name AS `Level Name`,
         fn_FormatDate(Day) AS `Date`, DAYNAME(Day) AS `Day`, ShiftName AS `Shift`,
         IFNULL(DATE_FORMAT(FirstIn, '%H:%i'), '') AS `In Time`, IFNULL(DATE_FORMAT(LastOut, '%H:%i'), '') AS `Out Time`,
         fn_TA_HoursText(WorkMin) AS `Work Hours`, Status
  FROM tmp_MonDay ORDER BY Employee_Id, tmp_MonDay.Day;
END //

-- Report_Monthly_Attendance, ReportType 0: the totals per employee.
CREATE PROCEDURE Proc_TA_RptMonthlyAttendance(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  CALL sp_Mon_Totals(fn_ToDate(fromDat), fn_ToDate(ToDat));
END //

-- The detail: the days with late and early minutes (Table), then the totals (Table1).
CREATE PROCEDURE Proc_TA_RptMonthlyAttendance_Detail(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT Employee_Id AS `Employee Id`, EmpName AS `Employee Name`, CardNo, fn_FormatDate(Day) AS `Date`, ShiftName AS `Shift`,
         IFNULL(DATE_FORMAT(FirstIn, '%H:%i'), '') AS `In Time`, IFNULL(DATE_FORMAT(LastOut, '%H:%i'), '') AS `Out Time`,
         fn_TA_HoursText(WorkMin) AS `Work Hours`, LateMin AS `Late Minutes`, EarlyMin AS `Early Minutes`,
         fn_TA_HoursText(OTMin) AS `OT Hours`, Status
  FROM tmp_MonDay ORDER BY Employee_Id, Day;
  CALL sp_Mon_Totals(fn_ToDate(fromDat), fn_ToDate(ToDat));
END //

-- MustoRollReport's figures: Month, Year and Fromdate of the window's start, TS the days in range.
CREATE PROCEDURE GetDateMonth(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50))
BEGIN
  DECLARE f DATE DEFAULT fn_ToDate(FromDate);
  DECLARE t DATE DEFAULT fn_ToDate(ToDate);
  SELECT MONTH(fn_Mon_Start(f, t)) AS `Month`, YEAR(fn_Mon_Start(f, t)) AS `Year`, DATEDIFF(t, f) + 1 AS TS,
         DATE_FORMAT(fn_Mon_Start(f, t), '%Y-%m-%d') AS Fromdate
  FROM DUAL WHERE t >= f;
END //

-- The days of a month less its holidays.
CREATE PROCEDURE Proc_TA_SelectWorkingDays(IN SelectedMonth VARCHAR(10), IN SelectedYear VARCHAR(10))
BEGIN
  DECLARE m DATE DEFAULT STR_TO_DATE(CONCAT(SelectedYear, '-', SelectedMonth, '-01'), '%Y-%m-%d');
  SELECT DAY(LAST_DAY(m)) - (SELECT COUNT(*) FROM TA_Tbl_Holiday WHERE Holiday_Date BETWEEN m AND LAST_DAY(m)) AS TotalWokingDays;
END //

-- MustoRollReport, ReportType 0 (Form 25): per employee the counts and Day1..Day31, the status of
-- each day of the window (Table); one row naming each Day column's date (Table1).
CREATE PROCEDURE Proc_TA_RptEmployeeInOutSummary(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  DECLARE t DATE DEFAULT fn_ToDate(ToDat);
  DECLARE s DATE DEFAULT fn_Mon_Start(fn_ToDate(fromDat), t);
  DECLARE k INT DEFAULT 1;
  DECLARE cols, heads TEXT DEFAULT '';
  CALL sp_Mon_Days(s, t, LevelId, EmployeeId);
  WHILE k <= 31 DO
    SET cols = CONCAT(cols, ', MAX(IF(DayNo = ', k, ', Status, '''')) AS Day', k);
    SET heads = CONCAT(heads, IF(k > 1, ', ', ''), 'MAX(IF(DayNo = ', k, ', Head, '''')) AS Day', k);
    SET k = k + 1;
  END WHILE;
  EXECUTE IMMEDIATE CONCAT('SELECT EmpName AS Name, '''' AS FatherName, Designation, CardNo AS Employee_Code_Id, ',
    'SUM(Status = ''P'') AS Present, SUM(Status = ''A'') AS Absent, SUM(Status = ''L'') AS `Leave`, ',
    'SUM(Status IN (''H'', ''WO'')) AS Holiday, fn_TA_HoursText(SUM(OTMin)) AS TotalOT', cols,
    ' FROM (SELECT m.*, DATEDIFF(m.Day, ?) + 1 AS DayNo FROM tmp_MonDay m) x',
    ' GROUP BY Employee_Id, EmpName, Designation, CardNo ORDER BY Employee_Id') USING s;
  EXECUTE IMMEDIATE CONCAT('WITH RECURSIVE n(DayNo) AS (SELECT 1 UNION ALL SELECT DayNo + 1 FROM n WHERE DayNo < 31) ',
    'SELECT ', heads, ' FROM (SELECT DayNo, IF(? + INTERVAL DayNo - 1 DAY <= ?, DATE_FORMAT(? + INTERVAL DayNo - 1 DAY, ''%d %a''), '''') AS Head FROM n) h')
    USING s, t, s;
END //

-- MustoRollReport, any other ReportType: each day's in and out (Table), the totals (Table1).
CREATE PROCEDURE Proc_TA_RptEmployeeInOutDetails(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT Employee_Id AS `Employee Id`, EmpName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, fn_FormatDate(Day) AS `Date`,
         ShiftName AS `Shift`, IFNULL(DATE_FORMAT(FirstIn, '%H:%i'), '') AS `In Time`, IFNULL(DATE_FORMAT(LastOut, '%H:%i'), '') AS `Out Time`,
         fn_TA_HoursText(WorkMin) AS `Work Hours`, Status
  FROM tmp_MonDay ORDER BY Employee_Id, Day;
  CALL sp_Mon_Totals(fn_ToDate(fromDat), fn_ToDate(ToDat));
END //

-- Report_SummaryReport: head count per day and level (Table), per day over all levels (Table1).
CREATE PROCEDURE Proc_TA_RptHeadCountSummary(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT fn_FormatDate(Day) AS `Date`, IFNULL(Level_Name, '') AS `Level Name`, COUNT(*) AS `Head Count`,
         SUM(Status = 'P') AS Present, SUM(Status = 'A') AS Absent, SUM(Status = 'L') AS `Leave`, SUM(Status IN ('H', 'WO')) AS `Off`
  FROM tmp_MonDay GROUP BY Day, Level_Id, Level_Name ORDER BY Day, Level_Name;
  SELECT fn_FormatDate(Day) AS `Date`, COUNT(*) AS `Head Count`,
         SUM(Status = 'P') AS Present, SUM(Status = 'A') AS Absent, SUM(Status = 'L') AS `Leave`, SUM(Status IN ('H', 'WO')) AS `Off`
  FROM tmp_MonDay GROUP BY Day ORDER BY Day;
END //

-- Report_Overtime (ReportType OverTime, CompOff and any but OTCompOff): the days with overtime
-- and their sanction; @SanctionType 'OverTime' or 'CompOff' keeps those sanctioned so.
CREATE PROCEDURE proc_OtCalculation(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN SanctionType VARCHAR(20))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT m.Employee_Id AS `Employee Id`, m.EmpName AS `Employee Name`, m.CardNo, m.Level_Name AS `Level Name`, fn_FormatDate(m.Day) AS `Date`,
         m.ShiftName AS `Shift`, DATE_FORMAT(m.FirstIn, '%H:%i') AS `In Time`, DATE_FORMAT(m.LastOut, '%H:%i') AS `Out Time`,
         fn_TA_HoursText(m.WorkMin) AS `Work Hours`, m.OTMin AS `OT Minutes`, fn_TA_HoursText(m.OTMin) AS `OT Hours`,
         IFNULL(o.SanctionType, '') AS `Sanction Type`, IFNULL(o.Status, 'Not Sanctioned') AS `Sanction Status`
  FROM tmp_MonDay m
  LEFT JOIN TA_Tbl_OverTime o ON o.Employee_Id = m.Employee_Id AND o.OT_Date = m.Day
  WHERE m.OTMin > 0 AND (IFNULL(SanctionType, '') IN ('', 'All', '0') OR o.SanctionType = SanctionType)
  ORDER BY m.Employee_Id, m.Day;
END //

-- Report_Overtime, ReportType OTCompOff: the sanctioned overtime days with their minutes and,
-- for comp-offs, when each was taken.
CREATE PROCEDURE Proc_TA_RptEmployeeCompOffStatus(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  CALL sp_Mon_Days(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId);
  SELECT m.Employee_Id AS `Employee Id`, m.EmpName AS `Employee Name`, m.CardNo, m.Level_Name AS `Level Name`, fn_FormatDate(m.Day) AS `Date`,
         m.OTMin AS `OT Minutes`, fn_TA_HoursText(m.OTMin) AS `OT Hours`, o.SanctionType AS `Sanction Type`, o.Status AS `Sanction Status`,
         IFNULL(fn_FormatDate(c.Availed_Date), '') AS `Availed Date`,
         CASE WHEN o.SanctionType <> 'CompOff' THEN '' WHEN c.CompOff_Id IS NULL THEN 'Not Availed' ELSE c.Status END AS `CompOff Status`
  FROM tmp_MonDay m
  JOIN TA_Tbl_OverTime o ON o.Employee_Id = m.Employee_Id AND o.OT_Date = m.Day
  LEFT JOIN TA_Tbl_CompOffAvail c ON c.Employee_Id = o.Employee_Id AND c.OT_Date = o.OT_Date AND c.Status <> 'Rejected'
  ORDER BY m.Employee_Id, m.Day;
END //

DELIMITER ;
