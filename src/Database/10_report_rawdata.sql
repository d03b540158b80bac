-- Report_RawData, and the helpers that the punch and attendance reports share.
-- Optional filters of these reports: @LevelId (a level and the levels under it), @EmployeeId
-- and @Gender; NULL or empty for all, a list ("3,5") for several.
DELIMITER //

-- 1 when the level is root or lies under it.
CREATE FUNCTION fn_TA_LevelUnder(lvl INT, root INT) RETURNS TINYINT READS SQL DATA
BEGIN
  DECLARE hops INT DEFAULT 0;
  WHILE lvl IS NOT NULL AND hops < 20 DO
    IF lvl = root THEN
      RETURN 1;
    END IF;
    SET lvl = (SELECT Parent_Level_Id FROM TA_Tbl_Level WHERE Level_Id = lvl);
    SET hops = hops + 1;
  END WHILE;
  RETURN 0;
END //

CREATE FUNCTION fn_TA_EmpInFilter(empId INT, lvl INT, gender VARCHAR(10), LevelId VARCHAR(200),
  EmployeeId VARCHAR(2000), fGender VARCHAR(10)) RETURNS TINYINT READS SQL DATA
BEGIN
  DECLARE l VARCHAR(200) DEFAULT REPLACE(IFNULL(TRIM(LevelId), ''), ' ', '');
  DECLARE e VARCHAR(2000) DEFAULT REPLACE(IFNULL(TRIM(EmployeeId), ''), ' ', '');
  IF e NOT IN ('', '0') AND FIND_IN_SET(empId, e) = 0 THEN
    RETURN 0;
  END IF;
  IF NULLIF(TRIM(fGender), '') IS NOT NULL AND NOT (gender <=> TRIM(fGender)) THEN
    RETURN 0;
  END IF;
  IF l IN ('', '0') THEN
    RETURN 1;
  END IF;
  WHILE l <> '' DO
    IF fn_TA_LevelUnder(lvl, CAST(SUBSTRING_INDEX(l, ',', 1) AS SIGNED)) THEN
      RETURN 1;
    END IF;
    SET l = IF(LOCATE(',', l) > 0, SUBSTRING(l, LOCATE(',', l) + 1), '');
  END WHILE;
  RETURN 0;
END //

-- Minutes as H:MM, negative with a leading '-'.
CREATE FUNCTION fn_TA_Hours(m INT) RETURNS VARCHAR(20) DETERMINISTIC
  RETURN IF(m IS NULL, NULL, CONCAT(IF(m < 0, '-', ''), FLOOR(ABS(m) / 60), ':', LPAD(ABS(m) % 60, 2, '0'))) //

-- Minutes as HH:MM (none as 00:00).
CREATE FUNCTION fn_TA_HoursText(m INT) RETURNS VARCHAR(12) DETERMINISTIC
  RETURN CONCAT(LPAD(IFNULL(m, 0) DIV 60, 2, '0'), ':', LPAD(IFNULL(m, 0) MOD 60, 2, '0')) //

-- The shift of a day: a temporary allocation overrides the regular one; -1 is a day off.
CREATE FUNCTION fn_TA_ShiftOn(emp INT, d DATE) RETURNS INT READS SQL DATA
  RETURN COALESCE((SELECT Shift_Id FROM TA_Tbl_TempShiftAllocation WHERE Employee_Id = emp AND Allocation_Date = d),
                  (SELECT Shift_Id FROM TA_Tbl_ShiftAllocation WHERE Employee_Id = emp AND Allocation_Date = d)) //

DELIMITER ;

CREATE VIEW vw_TA_Emp AS
SELECT e.Employee_Id, TRIM(CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName)) AS EmpName, e.CardNo,
       e.Level_Id, l.Level_Name, e.Gender, e.EmployeeCategory, e.EmployeeType, e.IsActive
FROM TA_Tbl_Employee e
LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id;

-- Each day allocated a shift (a temporary allocation overriding the regular one; a day off has
-- none): when the shift starts and ends (a shift ending at or before its start ends the next day)
-- and its window, from six hours before the start to six hours after the end.
CREATE VIEW vw_TA_ShiftDay AS
SELECT t.*, t.StartAt - INTERVAL 6 HOUR AS WindowFrom, t.EndAt + INTERVAL 6 HOUR AS WindowTo
FROM (SELECT a.Employee_Id, a.Allocation_Date AS WorkDate, s.Shift_Id, s.Shift_Name, s.Shift_StartTime, s.Shift_EndTime,
             s.GraceIn, s.GraceOut, s.MinWorkMinutes, TIMESTAMP(a.Allocation_Date, s.Shift_StartTime) AS StartAt,
             TIMESTAMP(a.Allocation_Date, s.Shift_EndTime) + INTERVAL (s.Shift_EndTime <= s.Shift_StartTime) DAY AS EndAt
      FROM (SELECT Employee_Id, Allocation_Date, Shift_Id FROM TA_Tbl_TempShiftAllocation
            UNION ALL
            SELECT r.Employee_Id, r.Allocation_Date, r.Shift_Id FROM TA_Tbl_ShiftAllocation r
            WHERE NOT EXISTS (SELECT 1 FROM TA_Tbl_TempShiftAllocation t
                              WHERE t.Employee_Id = r.Employee_Id AND t.Allocation_Date = r.Allocation_Date)) a
      JOIN TA_Tbl_Shift s ON s.Shift_Id = a.Shift_Id) t;

DELIMITER //

-- The working day a punch belongs to: the day whose shift window holds it; where two windows do,
-- the day whose shift lies nearer, an IN going to the later and an OUT to the earlier of two as
-- near. A punch inside no window keeps its calendar day.
CREATE FUNCTION fn_TA_PunchDay(emp INT, at DATETIME, typ VARCHAR(3)) RETURNS DATE READS SQL DATA
  RETURN IFNULL((SELECT w.WorkDate FROM vw_TA_ShiftDay w
                 WHERE w.Employee_Id = emp AND w.WorkDate BETWEEN DATE(at) - INTERVAL 2 DAY AND DATE(at) + INTERVAL 1 DAY
                   AND at >= w.WindowFrom AND at < w.WindowTo
                 ORDER BY GREATEST(TIMESTAMPDIFF(SECOND, at, w.StartAt), TIMESTAMPDIFF(SECOND, w.EndAt, at), 0),
                          IF(typ = 'IN', -TO_DAYS(w.WorkDate), TO_DAYS(w.WorkDate))
                 LIMIT 1), DATE(at)) //

DELIMITER ;

-- Every punch with the working day it belongs to.
CREATE VIEW vw_TA_Punch AS
SELECT p.*, fn_TA_PunchDay(p.Employee_Id, p.Punch_DateTime, p.Punch_Type) AS PunchDate FROM TA_Tbl_Punch p;

-- Each punch with its neighbours of the same employee and working day.
CREATE VIEW vw_TA_PunchSeq AS
SELECT Punch_Id, Employee_Id, Punch_DateTime, Punch_Type, Device, IsManual, Reason, PunchDate,
       LAG(Punch_Type) OVER w AS PrevType, LEAD(Punch_Type) OVER w AS NextType, LEAD(Punch_DateTime) OVER w AS NextTime
FROM vw_TA_Punch
WINDOW w AS (PARTITION BY Employee_Id, PunchDate ORDER BY Punch_DateTime, Punch_Id);

-- Matching: an IN followed directly by an OUT of the same working day is a pair; any other IN has no OUT
-- and any other OUT no IN. One row a pair or lone punch.
CREATE VIEW vw_TA_PunchPairs AS
SELECT Employee_Id, PunchDate, Punch_DateTime AS InTime, NextTime AS OutTime, 1 AS Matched
FROM vw_TA_PunchSeq WHERE Punch_Type = 'IN' AND NextType = 'OUT'
UNION ALL
SELECT Employee_Id, PunchDate, Punch_DateTime, NULL, 0
FROM vw_TA_PunchSeq WHERE Punch_Type = 'IN' AND NOT (NextType <=> 'OUT')
UNION ALL
SELECT Employee_Id, PunchDate, NULL, Punch_DateTime, 0
FROM vw_TA_PunchSeq WHERE Punch_Type = 'OUT' AND NOT (PrevType <=> 'IN');

DELIMITER //

-- Every punch in the range. Latest Punch is the employee's last punch in the range, which the
-- latest-punch layout (any ReportType but 0) shows.
CREATE PROCEDURE Proc_TA_rptRawData(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200),
  IN EmployeeId VARCHAR(2000), IN Gender VARCHAR(10))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, e.EmpName AS `Employee Name`, e.CardNo, e.Level_Name AS `Level Name`,
         DATE(p.Punch_DateTime) AS `Date`, TIME(p.Punch_DateTime) AS `Time`,
         p.Punch_Type AS `Type`, p.Device, p.IsManual,
         MAX(p.Punch_DateTime) OVER (PARTITION BY e.Employee_Id) AS `Latest Punch`
  FROM TA_Tbl_Punch p
  JOIN vw_TA_Emp e ON e.Employee_Id = p.Employee_Id
  WHERE DATE(p.Punch_DateTime) BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, Gender)
  ORDER BY e.Employee_Id, p.Punch_DateTime;
END //

-- tmp_ta_punchday: each employee's days from f to t that have punches, with the first IN, the last
-- OUT and the count of the punches that belong to the day; those punches lie between the day
-- before f and two days after t.
CREATE PROCEDURE Proc_TA_FillPunchDays(IN f DATE, IN t DATE)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_ta_punchday;
  CREATE TEMPORARY TABLE tmp_ta_punchday AS
  SELECT Employee_Id, PunchDate, MIN(IF(Punch_Type = 'IN', Punch_DateTime, NULL)) AS FirstIn,
         MAX(IF(Punch_Type = 'OUT', Punch_DateTime, NULL)) AS LastOut, COUNT(*) AS Punches
  FROM vw_TA_Punch
  WHERE Punch_DateTime >= f - INTERVAL 1 DAY AND Punch_DateTime < t + INTERVAL 3 DAY
  GROUP BY Employee_Id, PunchDate
  HAVING PunchDate BETWEEN f AND t;
END //

DELIMITER ;
