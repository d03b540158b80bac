-- Punch and daily attendance reports: All Swipes (0 to 4), Manual Time Entry, Discrepancy,
-- Weekly Work Hours, Detailed Attendance, First In Punch Difference. Filters as in 10_report_rawdata.sql.
DELIMITER //

-- All Swipes 0: every punch.
CREATE PROCEDURE Proc_TA_RptMovementsEntry(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         DATE(p.Punch_DateTime) AS `Date`, TIME(p.Punch_DateTime) AS `Time`, p.Punch_Type AS `Type`, p.Device,
         IF(p.IsManual, 'Yes', 'No') AS Manual
  FROM TA_Tbl_Punch p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  WHERE DATE(p.Punch_DateTime) BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
  ORDER BY e.Employee_Id, p.Punch_DateTime, p.Punch_Id;
END //

-- All Swipes 1: the first and the last punch of each day.
CREATE PROCEDURE Proc_TA_RptMovementsEntry_FirstAndLast(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         DATE(p.Punch_DateTime) AS `Date`, TIME(MIN(p.Punch_DateTime)) AS `First Punch`,
         TIME(MAX(p.Punch_DateTime)) AS `Last Punch`, COUNT(*) AS Punches
  FROM TA_Tbl_Punch p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  WHERE DATE(p.Punch_DateTime) BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
  GROUP BY e.Employee_Id, DATE(p.Punch_DateTime)
  ORDER BY e.Employee_Id, DATE(p.Punch_DateTime);
END //

-- All Swipes 2 (Type 2): matched pairs only; 4 (Type 4): lone punches only; any other Type both.
CREATE PROCEDURE Proc_TA_RptMovementsEntryWithMatchedPunches(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10), IN Type VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         p.PunchDate AS `Date`, TIME(p.InTime) AS `In Time`, TIME(p.OutTime) AS `Out Time`,
         fn_TA_Hours(TIMESTAMPDIFF(MINUTE, p.InTime, p.OutTime)) AS Duration,
         IF(p.Matched, 'Matched', 'Not Matched') AS Status
  FROM vw_TA_PunchPairs p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  WHERE p.PunchDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
    AND CASE TRIM(Type) WHEN '2' THEN p.Matched = 1 WHEN '4' THEN p.Matched = 0 ELSE 1 END
  ORDER BY e.Employee_Id, p.PunchDate, COALESCE(p.InTime, p.OutTime);
END //

-- All Swipes 3: matched pairs and lone punches together.
CREATE PROCEDURE Proc_TA_RptMovementsEntry_NotMatched(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  CALL Proc_TA_RptMovementsEntryWithMatchedPunches(fromDat, ToDat, LevelId, EmployeeId, Gender, NULL);
END //

CREATE PROCEDURE Proc_TA_RptManualTimeEntry(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         DATE(p.Punch_DateTime) AS `Date`, TIME(p.Punch_DateTime) AS `Time`, p.Punch_Type AS `Type`, p.Reason, p.Device
  FROM TA_Tbl_Punch p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  WHERE p.IsManual = 1 AND DATE(p.Punch_DateTime) BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
  ORDER BY e.Employee_Id, p.Punch_DateTime, p.Punch_Id;
END //

-- Days with a lone punch: every punch of the day and what is missing.
CREATE PROCEDURE proc_ta_RptDiscrepancy(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         p.PunchDate AS `Date`, s.Shift_ShortName AS Shift,
         (SELECT GROUP_CONCAT(CONCAT(TIME_FORMAT(q.Punch_DateTime, '%H:%i'), ' ', q.Punch_Type) ORDER BY q.Punch_DateTime SEPARATOR ', ')
          FROM vw_TA_PunchSeq q WHERE q.Employee_Id = p.Employee_Id AND q.PunchDate = p.PunchDate) AS Punches,
         GROUP_CONCAT(IF(p.InTime IS NULL, CONCAT('No IN before ', TIME_FORMAT(p.OutTime, '%H:%i')),
                         CONCAT('No OUT after ', TIME_FORMAT(p.InTime, '%H:%i')))
                      ORDER BY COALESCE(p.InTime, p.OutTime) SEPARATOR ', ') AS Discrepancy
  FROM vw_TA_PunchPairs p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  LEFT JOIN TA_Tbl_Shift s ON s.Shift_Id = fn_TA_ShiftOn(p.Employee_Id, p.PunchDate)
  WHERE p.Matched = 0 AND p.PunchDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
  GROUP BY p.Employee_Id, p.PunchDate
  ORDER BY p.Employee_Id, p.PunchDate;
END //

-- Fills tmp_ta_days: one row a day of the range for each active employee in the filter, with its
-- shift and when it starts and ends, holiday, approved leave, first IN, last OUT, minutes worked
-- in matched pairs and the minutes the day requires (the shift's minimum on a working day that is
-- no holiday or leave). A day's punches are those that belong to it (fn_TA_PunchDay).
CREATE PROCEDURE Proc_TA_FillDays(IN f DATE, IN t DATE, IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  CALL Proc_TA_FillPunchDays(f, t);
  DROP TEMPORARY TABLE IF EXISTS tmp_ta_days;
  CREATE TEMPORARY TABLE tmp_ta_days AS
  SELECT e.Employee_Id, d.Day, fn_TA_ShiftOn(e.Employee_Id, d.Day) AS Shift_Id, sd.StartAt, sd.EndAt,
         (SELECT Holiday_Name FROM TA_Tbl_Holiday h WHERE h.Holiday_Date = d.Day) AS Holiday,
         EXISTS (SELECT 1 FROM TA_Tbl_LeaveApplication a WHERE a.Employee_Id = e.Employee_Id AND a.Status = 'Approved'
                 AND d.Day BETWEEN a.Leave_FromDate AND a.Leave_ToDate) AS OnLeave,
         pd.FirstIn, pd.LastOut, IFNULL(pd.Punches, 0) AS Punches,
         (SELECT IFNULL(SUM(TIMESTAMPDIFF(MINUTE, InTime, OutTime)), 0) FROM vw_TA_PunchPairs w
          WHERE w.Employee_Id = e.Employee_Id AND w.PunchDate = d.Day AND w.Matched = 1) AS WorkMin,
         0 AS NeedMin
  FROM vw_TA_Emp e
  JOIN (WITH RECURSIVE r AS (SELECT f AS Day UNION ALL SELECT Day + INTERVAL 1 DAY FROM r WHERE Day < t)
        SELECT Day FROM r) d
  LEFT JOIN vw_TA_ShiftDay sd ON sd.Employee_Id = e.Employee_Id AND sd.WorkDate = d.Day
  LEFT JOIN tmp_ta_punchday pd ON pd.Employee_Id = e.Employee_Id AND pd.PunchDate = d.Day
  WHERE e.IsActive = 1 AND f <= t AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender);
  DROP TEMPORARY TABLE tmp_ta_punchday;
  UPDATE tmp_ta_days d JOIN TA_Tbl_Shift s ON s.Shift_Id = d.Shift_Id
  SET d.NeedMin = s.MinWorkMinutes WHERE d.Holiday IS NULL AND d.OnLeave = 0;
END //

-- Weekly Work Hours: table 0 the days (bound as WeekDayDetails), table 1 each employee's weeks
-- (Sunday to Saturday, cut to the range; bound as Weekly_Work_Hours): hours worked against the
-- minimum the week's working days require.
CREATE PROCEDURE Proc_TA_RptWeeklyWorkHours(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  CALL Proc_TA_FillDays(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, Gender);
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`,
         GREATEST(d.Day - INTERVAL (DAYOFWEEK(d.Day) - 1) DAY, fn_ToDate(fromDat)) AS `Week Start`, d.Day AS `Date`, DAYNAME(d.Day) AS `Day`,
         s.Shift_ShortName AS Shift, TIME(d.FirstIn) AS `First In`, TIME(d.LastOut) AS `Last Out`,
         fn_TA_Hours(d.WorkMin) AS `Worked Hours`, fn_TA_Hours(d.NeedMin) AS `Required Hours`
  FROM tmp_ta_days d
  JOIN vw_TA_Emp e ON e.Employee_Id = d.Employee_Id
  LEFT JOIN TA_Tbl_Shift s ON s.Shift_Id = d.Shift_Id
  WHERE d.Punches > 0 OR d.NeedMin > 0
  ORDER BY d.Employee_Id, d.Day;
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`,
         MIN(d.Day) AS `Week Start`, MAX(d.Day) AS `Week End`, fn_TA_Hours(SUM(d.WorkMin)) AS `Worked Hours`,
         fn_TA_Hours(SUM(d.NeedMin)) AS `Required Hours`, fn_TA_Hours(GREATEST(SUM(d.NeedMin) - SUM(d.WorkMin), 0)) AS Shortfall,
         IF(SUM(d.WorkMin) >= SUM(d.NeedMin), 'Met', 'Short') AS Status
  FROM tmp_ta_days d
  JOIN vw_TA_Emp e ON e.Employee_Id = d.Employee_Id
  WHERE d.Punches > 0 OR d.NeedMin > 0
  GROUP BY d.Employee_Id, d.Day - INTERVAL (DAYOFWEEK(d.Day) - 1) DAY
  ORDER BY d.Employee_Id, MIN(d.Day);
  DROP TEMPORARY TABLE tmp_ta_days;
END //

-- Detailed Attendance: a row a day per employee. After EmployeeCategory, EmpCategory and
-- EmployeeType (which LoadReport removes) 16 columns stand fixed; from there "In n" and "Out n"
-- for the pairs and lone punches of the day, as many as the busiest day has but at most two,
-- then "Others" holding the rest when some day has more.
CREATE PROCEDURE Proc_TA_RptDetailAttendanceDynamicNew(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  DECLARE n INT;
  DECLARE k INT DEFAULT 1;
  DECLARE cols TEXT DEFAULT '';
  CALL Proc_TA_FillDays(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, Gender);
  DROP TEMPORARY TABLE IF EXISTS tmp_ta_pairs;
  CREATE TEMPORARY TABLE tmp_ta_pairs AS
  SELECT p.Employee_Id, p.PunchDate, p.InTime, p.OutTime,
         ROW_NUMBER() OVER (PARTITION BY p.Employee_Id, p.PunchDate ORDER BY COALESCE(p.InTime, p.OutTime)) AS rn
  FROM vw_TA_PunchPairs p
  WHERE p.PunchDate BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND p.Employee_Id IN (SELECT DISTINCT Employee_Id FROM tmp_ta_days);
  SELECT IFNULL(MAX(rn), 1) INTO n FROM tmp_ta_pairs;
  WHILE k <= LEAST(n, 2) DO
    SET cols = CONCAT(cols, ', MAX(IF(p.rn = ', k, ', TIME(p.InTime), NULL)) AS `In ', k,
                      '`, MAX(IF(p.rn = ', k, ', TIME(p.OutTime), NULL)) AS `Out ', k, '`');
    SET k = k + 1;
  END WHILE;
  IF n > 2 THEN
    SET cols = CONCAT(cols, ', GROUP_CONCAT(IF(p.rn > 2, CONCAT(IFNULL(TIME_FORMAT(p.InTime, ''%H:%i''), ''?''), ''-'', ',
                      'IFNULL(TIME_FORMAT(p.OutTime, ''%H:%i''), ''?'')), NULL) ORDER BY p.rn SEPARATOR '', '') AS Others');
  END IF;
  SET @ta_sql = CONCAT(
    'SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender, ',
    'e.EmployeeCategory, CONCAT_WS('' / '', e.EmployeeCategory, e.EmployeeType) AS EmpCategory, e.EmployeeType, ',
    'd.Day AS `Date`, DAYNAME(d.Day) AS `Day`, s.Shift_ShortName AS Shift, s.Shift_StartTime AS `Shift Start`, ',
    's.Shift_EndTime AS `Shift End`, TIME(d.FirstIn) AS `First In`, TIME(d.LastOut) AS `Last Out`, ',
    'fn_TA_Hours(d.WorkMin) AS `Work Hours`, ',
    'IF(d.FirstIn > d.StartAt + INTERVAL s.GraceIn MINUTE, TIMESTAMPDIFF(MINUTE, d.StartAt, d.FirstIn), 0) AS `Late (min)`, ',
    'IF(d.LastOut < d.EndAt - INTERVAL s.GraceOut MINUTE, TIMESTAMPDIFF(MINUTE, d.LastOut, d.EndAt), 0) AS `Early (min)`, ',
    'CASE WHEN d.Punches > 0 THEN ''Present'' WHEN d.Holiday IS NOT NULL THEN ''Holiday'' WHEN d.Shift_Id = -1 THEN ''Off'' ',
    'WHEN d.OnLeave THEN ''Leave'' WHEN d.Shift_Id IS NULL THEN ''No Shift'' ELSE ''Absent'' END AS Status', cols,
    ' FROM tmp_ta_days d JOIN vw_TA_Emp e ON e.Employee_Id = d.Employee_Id',
    ' LEFT JOIN TA_Tbl_Shift s ON s.Shift_Id = d.Shift_Id',
    ' LEFT JOIN tmp_ta_pairs p ON p.Employee_Id = d.Employee_Id AND p.PunchDate = d.Day',
    ' GROUP BY d.Employee_Id, d.Day ORDER BY d.Employee_Id, d.Day');
  PREPARE ta_stmt FROM @ta_sql;
  EXECUTE ta_stmt;
  DEALLOCATE PREPARE ta_stmt;
  DROP TEMPORARY TABLE tmp_ta_pairs;
  DROP TEMPORARY TABLE tmp_ta_days;
END //

-- In Punch Deviation: each working day's first IN against the shift's start, late positive.
CREATE PROCEDURE Proc_TA_RptFirstInPunchDifference_email(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  CALL Proc_TA_FillDays(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, Gender);
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`, e.Gender,
         d.Day AS `Date`, s.Shift_ShortName AS Shift, s.Shift_StartTime AS `Shift Start`, TIME(d.FirstIn) AS `First In`,
         TIMESTAMPDIFF(MINUTE, d.StartAt, d.FirstIn) AS `Difference (min)`,
         fn_TA_Hours(TIMESTAMPDIFF(MINUTE, d.StartAt, d.FirstIn)) AS `Difference`
  FROM tmp_ta_days d
  JOIN vw_TA_Emp e ON e.Employee_Id = d.Employee_Id
  JOIN TA_Tbl_Shift s ON s.Shift_Id = d.Shift_Id
  WHERE d.FirstIn IS NOT NULL
  ORDER BY d.Employee_Id, d.Day;
  DROP TEMPORARY TABLE tmp_ta_days;
END //

DELIMITER ;
