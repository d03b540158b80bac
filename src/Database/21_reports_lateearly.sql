-- Late and early arrivals and departures, the exception report that lists all four, absence,
-- punctuality and short hours. Each works on working days: days allocated a shift (a temporary
-- allocation overriding the regular one) that are neither a day off (Shift_Id -1) nor a holiday.
-- A day's punches are those inside its shift's window (vw_TA_ShiftDay) that belong to it
-- (fn_TA_PunchDay): its first IN and its last OUT.
-- Every procedure takes the range and the optional filters @LevelId and @EmployeeId (as the
-- punch reports do, through fn_TA_EmpInFilter).

CREATE VIEW vw_TA_WorkDay AS
SELECT d.*,
  (SELECT MIN(p.Punch_DateTime) FROM vw_TA_Punch p WHERE p.Employee_Id = d.Employee_Id AND p.Punch_Type = 'IN'
     AND p.Punch_DateTime >= d.WindowFrom AND p.Punch_DateTime < d.WindowTo AND p.PunchDate = d.WorkDate) AS FirstIn,
  (SELECT MAX(p.Punch_DateTime) FROM vw_TA_Punch p WHERE p.Employee_Id = d.Employee_Id AND p.Punch_Type = 'OUT'
     AND p.Punch_DateTime >= d.WindowFrom AND p.Punch_DateTime < d.WindowTo AND p.PunchDate = d.WorkDate) AS LastOut
FROM (
  SELECT e.Employee_Id, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS EmployeeName, e.CardNo,
         e.Level_Id, l.Level_Name, e.Gender, e.IsActive, a.WorkDate,
         a.Shift_Name, a.Shift_StartTime, a.Shift_EndTime, a.GraceIn, a.GraceOut, a.MinWorkMinutes,
         a.StartAt, a.EndAt, a.WindowFrom, a.WindowTo
  FROM vw_TA_ShiftDay a
  JOIN TA_Tbl_Employee e ON e.Employee_Id = a.Employee_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE NOT EXISTS (SELECT 1 FROM TA_Tbl_Holiday h WHERE h.Holiday_Date = a.WorkDate)) d;

-- One row per kind of exception a working day has in the range: arriving after the grace
-- (Late Entry) or before the start (Early Entry), leaving before the end less the grace (Early
-- Exit) or after the end (Late Exit); Duration is how far from the start or the end.
CREATE VIEW vw_TA_Exception AS
SELECT w.*, 1 AS Kind, 'Late Entry' AS `Exception`, TIMESTAMPDIFF(MINUTE, w.StartAt, w.FirstIn) AS Minutes
  FROM vw_TA_WorkDay w WHERE w.FirstIn > w.StartAt + INTERVAL w.GraceIn MINUTE
UNION ALL
SELECT w.*, 2, 'Early Entry', TIMESTAMPDIFF(MINUTE, w.FirstIn, w.StartAt)
  FROM vw_TA_WorkDay w WHERE w.FirstIn < w.StartAt
UNION ALL
SELECT w.*, 3, 'Early Exit', TIMESTAMPDIFF(MINUTE, w.LastOut, w.EndAt)
  FROM vw_TA_WorkDay w WHERE w.LastOut < w.EndAt - INTERVAL w.GraceOut MINUTE
UNION ALL
SELECT w.*, 4, 'Late Exit', TIMESTAMPDIFF(MINUTE, w.EndAt, w.LastOut)
  FROM vw_TA_WorkDay w WHERE w.LastOut > w.EndAt;

DELIMITER //

-- Report_Late_Entry (also the inline table of the Late Entry mail).
CREATE PROCEDURE Proc_TA_RptLateIn(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
         WorkDate AS `Date`, Shift_Name AS `Shift`, Shift_StartTime, TIME(FirstIn) AS InTime, fn_TA_HoursText(Minutes) AS LateBy
  FROM vw_TA_Exception
  WHERE Kind = 1 AND WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
  ORDER BY WorkDate, Employee_Id;
END //

CREATE PROCEDURE Proc_TA_RptEarlyEntry(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
         WorkDate AS `Date`, Shift_Name AS `Shift`, Shift_StartTime, TIME(FirstIn) AS InTime, fn_TA_HoursText(Minutes) AS EarlyBy
  FROM vw_TA_Exception
  WHERE Kind = 2 AND WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
  ORDER BY WorkDate, Employee_Id;
END //

CREATE PROCEDURE proc_TA_EarlyExit(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
         WorkDate AS `Date`, Shift_Name AS `Shift`, Shift_EndTime, TIME(LastOut) AS OutTime, fn_TA_HoursText(Minutes) AS EarlyBy
  FROM vw_TA_Exception
  WHERE Kind = 3 AND WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
  ORDER BY WorkDate, Employee_Id;
END //

CREATE PROCEDURE proc_TA_RptLateExit(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
         WorkDate AS `Date`, Shift_Name AS `Shift`, Shift_EndTime, TIME(LastOut) AS OutTime, fn_TA_HoursText(Minutes) AS LateBy
  FROM vw_TA_Exception
  WHERE Kind = 4 AND WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
  ORDER BY WorkDate, Employee_Id;
END //

-- Report_Exception (a Report_Late_Entry schedule of ReportType All): the four kinds together.
CREATE PROCEDURE Proc_TA_RptException(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
         WorkDate AS `Date`, Shift_Name AS `Shift`, Shift_StartTime, Shift_EndTime, TIME(FirstIn) AS InTime,
         TIME(LastOut) AS OutTime, `Exception`, fn_TA_HoursText(Minutes) AS Duration
  FROM vw_TA_Exception
  WHERE WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
  ORDER BY WorkDate, Employee_Id, Kind;
END //

-- Working days of active employees without any punch, nor approved leave covering the day.
CREATE PROCEDURE Proc_Ta_rptAbsent(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT w.Employee_Id AS `Employee Id`, w.EmployeeName AS `Employee Name`, w.CardNo, w.Level_Name AS `Level Name`,
         w.Gender, w.WorkDate AS `Date`, w.Shift_Name AS `Shift`, w.Shift_StartTime, w.Shift_EndTime
  FROM vw_TA_WorkDay w
  WHERE w.IsActive = 1 AND w.FirstIn IS NULL AND w.LastOut IS NULL
    AND w.WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(w.Employee_Id, w.Level_Id, w.Gender, LevelId, EmployeeId, NULL)
    AND NOT EXISTS (SELECT 1 FROM TA_Tbl_LeaveApplication la WHERE la.Employee_Id = w.Employee_Id
                    AND la.Status = 'Approved' AND w.WorkDate BETWEEN la.Leave_FromDate AND la.Leave_ToDate)
  ORDER BY w.WorkDate, w.Employee_Id;
END //

-- Per employee with working days in the range: days present (an IN punch), late among them
-- (after the grace), on time, and Punctuality, the on-time share of the days present in percent.
CREATE PROCEDURE proc_ta_rptPunctuality(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  SELECT `Employee Id`, `Employee Name`, CardNo, `Level Name`, Gender, WorkingDays, PresentDays,
         PresentDays - LateDays AS OnTimeDays, LateDays,
         IFNULL(ROUND(100 * (PresentDays - LateDays) / PresentDays, 2), 0) AS Punctuality
  FROM (SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
               COUNT(*) AS WorkingDays, COUNT(FirstIn) AS PresentDays,
               SUM(IFNULL(FirstIn > StartAt + INTERVAL GraceIn MINUTE, 0)) AS LateDays
        FROM vw_TA_WorkDay
        WHERE WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
          AND fn_TA_EmpInFilter(Employee_Id, Level_Id, Gender, LevelId, EmployeeId, NULL)
        GROUP BY Employee_Id, EmployeeName, CardNo, Level_Name, Gender) t
  ORDER BY `Employee Id`;
END //

-- Working days with an IN and a later OUT, worked (OUT less IN) less than the shift's minimum.
-- ReportType 0 (or none): a row per such day; any other: a row per employee with the totals.
CREATE PROCEDURE Proc_TA_RptLessHoursWorked(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN ReportType VARCHAR(20))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_TA_LessHours;
  CREATE TEMPORARY TABLE tmp_TA_LessHours AS
    SELECT * FROM (SELECT w.*, TIMESTAMPDIFF(MINUTE, w.FirstIn, w.LastOut) AS Worked FROM vw_TA_WorkDay w
                   WHERE w.LastOut > w.FirstIn AND w.WorkDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
                     AND fn_TA_EmpInFilter(w.Employee_Id, w.Level_Id, w.Gender, LevelId, EmployeeId, NULL)) d
    WHERE Worked < MinWorkMinutes;
  IF IFNULL(TRIM(ReportType), '0') IN ('0', '') THEN
    SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
           WorkDate AS `Date`, Shift_Name AS `Shift`, TIME(FirstIn) AS InTime, TIME(LastOut) AS OutTime,
           fn_TA_HoursText(Worked) AS WorkedHours, fn_TA_HoursText(MinWorkMinutes) AS RequiredHours,
           fn_TA_HoursText(MinWorkMinutes - Worked) AS ShortBy
    FROM tmp_TA_LessHours ORDER BY WorkDate, Employee_Id;
  ELSE
    SELECT Employee_Id AS `Employee Id`, EmployeeName AS `Employee Name`, CardNo, Level_Name AS `Level Name`, Gender,
           COUNT(*) AS Days, fn_TA_HoursText(SUM(Worked)) AS WorkedHours,
           fn_TA_HoursText(SUM(MinWorkMinutes)) AS RequiredHours, fn_TA_HoursText(SUM(MinWorkMinutes - Worked)) AS ShortBy
    FROM tmp_TA_LessHours GROUP BY Employee_Id, EmployeeName, CardNo, Level_Name, Gender ORDER BY Employee_Id;
  END IF;
  DROP TEMPORARY TABLE tmp_TA_LessHours;
END //

DELIMITER ;
