-- Shift allocation, leave, permission and on-duty reports. Optional filters everywhere:
-- @LevelId and @EmployeeId (as the punch reports take them, through fn_TA_EmpInFilter).

-- On-duty entries: time spent working away from the site. Status as for leave.
CREATE TABLE TA_Tbl_OnDutyEntry (
  OnDuty_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  OnDuty_Date DATE NOT NULL,
  OnDuty_FromTime TIME NOT NULL,
  OnDuty_ToTime TIME NOT NULL,
  Place VARCHAR(200) NULL,
  Reason VARCHAR(200) NULL,
  Status VARCHAR(20) NOT NULL DEFAULT 'Pending'
);

DELIMITER //

CREATE FUNCTION fn_SLFilterId(p VARCHAR(20)) RETURNS INT DETERMINISTIC
  RETURN CAST(NULLIF(TRIM(p), '') AS SIGNED) //

-- Days of a leave that fall inside f..t: a leave starting in 'Session 2' loses its first
-- morning, one ending in 'Session 1' its last afternoon (when those days lie inside the range).
CREATE FUNCTION fn_LeaveDays(lf DATE, lt DATE, sf VARCHAR(20), st VARCHAR(20), f DATE, t DATE) RETURNS DECIMAL(6,1) DETERMINISTIC
  RETURN DATEDIFF(LEAST(lt, t), GREATEST(lf, f)) + 1
    - IF(sf = 'Session 2' AND lf >= f, 0.5, 0) - IF(st = 'Session 1' AND lt <= t, 0.5, 0) //

-- The month grid both allocation reports share: one row per employee and month with an
-- allocation in the range; columns name, id, Year, Month, days 1 to 31 (Shift_Id, -1 a day off,
-- NULL outside the range or unallocated), Gender, then four columns the grid does not copy.
CREATE PROCEDURE Proc_TA_ShiftAllocationGrid(IN src VARCHAR(64), IN f DATE, IN t DATE, IN lvl VARCHAR(200), IN emp VARCHAR(2000), IN rel VARCHAR(50))
BEGIN
  DECLARE d INT DEFAULT 1;
  DECLARE agg, cols TEXT DEFAULT '';
  WHILE d <= 31 DO
    SET agg = CONCAT(agg, ', MAX(CASE WHEN DAY(a.Allocation_Date) = ', d, ' THEN a.Shift_Id END) AS `', d, '`');
    SET cols = CONCAT(cols, 'g.`', d, '`, ');
    SET d = d + 1;
  END WHILE;
  SET @grid = CONCAT('SELECT CONCAT(e.Employee_FirstName, '' '', e.Employee_LastName) AS `Employee Name`, ',
    'e.Employee_Id AS `Employee Id`, g.Yr AS `Year`, g.Mo AS `Month`, ', cols,
    'e.Gender, e.CardNo, l.Level_Name AS `Level Name`, e.EmployeeCategory, e.EmployeeType ',
    'FROM (SELECT a.Employee_Id, YEAR(a.Allocation_Date) AS Yr, MONTH(a.Allocation_Date) AS Mo', agg,
    ' FROM ', src, ' a WHERE a.Allocation_Date BETWEEN ? AND ? GROUP BY a.Employee_Id, Yr, Mo) g ',
    'JOIN TA_Tbl_Employee e ON e.Employee_Id = g.Employee_Id LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id ',
    'WHERE fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, ?, ?, NULL) AND (? IS NULL OR e.Religion = ?) ',
    'ORDER BY e.Employee_Id, g.Yr, g.Mo');
  PREPARE grid FROM @grid;
  EXECUTE grid USING f, t, lvl, emp, rel, rel;
  DEALLOCATE PREPARE grid;
END //

CREATE PROCEDURE Proc_TA_RptShiftAllocation(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN Religion VARCHAR(50))
  CALL Proc_TA_ShiftAllocationGrid('TA_Tbl_ShiftAllocation', fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, NULLIF(TRIM(Religion), '')) //

CREATE PROCEDURE Proc_TA_RptTempShiftAllocation(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN Religion VARCHAR(50))
  CALL Proc_TA_ShiftAllocationGrid('TA_Tbl_TempShiftAllocation', fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, NULLIF(TRIM(Religion), '')) //

-- Row 0 the from date, row 1 the to date, each as year, month, day.
CREATE PROCEDURE GetDateMonthYear(IN `From` VARCHAR(50), IN `To` VARCHAR(50))
BEGIN
  SELECT YEAR(d) AS `Year`, MONTH(d) AS `Month`, DAY(d) AS `Day`
  FROM (SELECT 0 AS k, fn_ToDate(`From`) AS d UNION ALL SELECT 1, fn_ToDate(`To`)) x ORDER BY k;
END //

CREATE PROCEDURE Proc_TA_GetShiftShortName()
BEGIN
  SELECT Shift_Id, Shift_ShortName FROM TA_Tbl_Shift ORDER BY Shift_Id;
END //

-- Every day of the range on which an active employee (from joining on) has neither a regular
-- nor a temporary shift.
CREATE PROCEDURE Proc_TA_RptShiftNotAllocated(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
BEGIN
  WITH RECURSIVE days AS (
    SELECT fn_ToDate(fromDat) AS dt UNION ALL SELECT dt + INTERVAL 1 DAY FROM days WHERE dt < fn_ToDate(ToDat))
  SELECT e.Employee_Id AS `Employee Id`, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`, days.dt AS `Date`
  FROM TA_Tbl_Employee e
  JOIN days ON e.DateOfJoining IS NULL OR days.dt >= e.DateOfJoining
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE e.IsActive = 1
    AND NOT EXISTS (SELECT 1 FROM TA_Tbl_ShiftAllocation a WHERE a.Employee_Id = e.Employee_Id AND a.Allocation_Date = days.dt)
    AND NOT EXISTS (SELECT 1 FROM TA_Tbl_TempShiftAllocation a WHERE a.Employee_Id = e.Employee_Id AND a.Allocation_Date = days.dt)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, NULL)
  ORDER BY e.Employee_Id, days.dt;
END //

-- Leave applications overlapping the range; Days counts only the part inside it.
-- Filters: @LeaveTypeId, @Status; @IntimationType 'P' or 'U'; live = 1 drops rejected and
-- cancelled applications.
CREATE PROCEDURE Proc_TA_LeaveRows(IN f DATE, IN t DATE, IN lvl VARCHAR(200), IN emp VARCHAR(2000), IN typ INT, IN st VARCHAR(20), IN it CHAR(1), IN live INT)
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`, lt.LeaveType_Name AS `Leave Type`,
         a.Leave_FromDate AS `From Date`, a.Leave_ToDate AS `To Date`, a.Leave_SessionFrom AS `Session From`,
         a.Leave_SessionTo AS `Session To`, fn_LeaveDays(a.Leave_FromDate, a.Leave_ToDate, a.Leave_SessionFrom, a.Leave_SessionTo, f, t) AS `Days`,
         IF(a.IntimationType = 'U', 'Unplanned', 'Planned') AS `Intimation`, a.Status, a.Reason
  FROM TA_Tbl_LeaveApplication a
  JOIN TA_Tbl_Employee e ON e.Employee_Id = a.Employee_Id
  JOIN TA_Tbl_LeaveType lt ON lt.LeaveType_Id = a.LeaveType_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE a.Leave_FromDate <= t AND a.Leave_ToDate >= f
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, lvl, emp, NULL)
    AND (typ IS NULL OR a.LeaveType_Id = typ) AND (st IS NULL OR a.Status = st)
    AND (it IS NULL OR a.IntimationType = it)
    AND (live = 0 OR a.Status NOT IN ('Rejected', 'Cancelled'))
  ORDER BY e.Employee_Id, a.Leave_FromDate;
END //

CREATE PROCEDURE Proc_TA_RptLeave(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN LeaveTypeId VARCHAR(20), IN Status VARCHAR(20))
  CALL Proc_TA_LeaveRows(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, fn_SLFilterId(LeaveTypeId), NULLIF(TRIM(Status), ''), NULL, 0) //

CREATE PROCEDURE Proc_TA_RptDailyLeaves_email(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN IntimationType CHAR(1), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
  CALL Proc_TA_LeaveRows(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, NULL, NULL, IntimationType, 1) //

-- Per employee and leave type: applications in the range, their days inside it by status.
CREATE PROCEDURE Proc_TA_Rpt_LeaveSummaryDetails(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN LeaveTypeId VARCHAR(20))
BEGIN
  DECLARE f DATE DEFAULT fn_ToDate(fromDat);
  DECLARE t DATE DEFAULT fn_ToDate(ToDat);
  SELECT e.Employee_Id AS `Employee Id`, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`, lt.LeaveType_Name AS `Leave Type`, COUNT(*) AS `Applications`,
         SUM(IF(a.Status = 'Approved', fn_LeaveDays(a.Leave_FromDate, a.Leave_ToDate, a.Leave_SessionFrom, a.Leave_SessionTo, f, t), 0)) AS `Approved Days`,
         SUM(IF(a.Status = 'Pending', fn_LeaveDays(a.Leave_FromDate, a.Leave_ToDate, a.Leave_SessionFrom, a.Leave_SessionTo, f, t), 0)) AS `Pending Days`
  FROM TA_Tbl_LeaveApplication a
  JOIN TA_Tbl_Employee e ON e.Employee_Id = a.Employee_Id
  JOIN TA_Tbl_LeaveType lt ON lt.LeaveType_Id = a.LeaveType_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE a.Leave_FromDate <= t AND a.Leave_ToDate >= f
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, NULL)
    AND (fn_SLFilterId(LeaveTypeId) IS NULL OR a.LeaveType_Id = fn_SLFilterId(LeaveTypeId))
  GROUP BY e.Employee_Id, lt.LeaveType_Id
  ORDER BY e.Employee_Id, lt.LeaveType_Name;
END //

-- Permissions in the range. Filters: @Status; type 'P' or 'U'; live as for leave.
CREATE PROCEDURE Proc_TA_PermissionRows(IN f DATE, IN t DATE, IN lvl VARCHAR(200), IN emp VARCHAR(2000), IN st VARCHAR(20), IN it CHAR(1), IN live INT)
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`, p.Permission_Date AS `Date`, p.Permission_FromTime AS `From Time`,
         p.Permission_ToTime AS `To Time`, TIMESTAMPDIFF(MINUTE, p.Permission_FromTime, p.Permission_ToTime) AS `Minutes`,
         IF(p.IntimationType = 'U', 'Unplanned', 'Planned') AS `Intimation`, p.Permission_Status AS `Status`, p.Reason
  FROM TA_Tbl_Permission p
  JOIN TA_Tbl_Employee e ON e.Employee_Id = p.Employee_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE p.Permission_Date BETWEEN f AND t
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, lvl, emp, NULL)
    AND (st IS NULL OR p.Permission_Status = st) AND (it IS NULL OR p.IntimationType = it)
    AND (live = 0 OR p.Permission_Status NOT IN ('Rejected', 'Cancelled'))
  ORDER BY e.Employee_Id, p.Permission_Date, p.Permission_FromTime;
END //

CREATE PROCEDURE Proc_TA_RptPermission(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN Status VARCHAR(20))
  CALL Proc_TA_PermissionRows(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, NULLIF(TRIM(Status), ''), NULL, 0) //

CREATE PROCEDURE Proc_TA_RptDailyPermission_email(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN `Type` CHAR(1), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000))
  CALL Proc_TA_PermissionRows(fn_ToDate(fromDat), fn_ToDate(ToDat), LevelId, EmployeeId, NULL, `Type`, 1) //

-- On-duty entries in the range. Filter: @Status.
CREATE PROCEDURE Proc_TA_RptOnDutyEntry(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(200), IN EmployeeId VARCHAR(2000), IN Status VARCHAR(20))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`, CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`, o.OnDuty_Date AS `Date`, o.OnDuty_FromTime AS `From Time`,
         o.OnDuty_ToTime AS `To Time`, o.Place, o.Reason, o.Status
  FROM TA_Tbl_OnDutyEntry o
  JOIN TA_Tbl_Employee e ON e.Employee_Id = o.Employee_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE o.OnDuty_Date BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND fn_TA_EmpInFilter(e.Employee_Id, e.Level_Id, e.Gender, LevelId, EmployeeId, NULL)
    AND (NULLIF(TRIM(Status), '') IS NULL OR o.Status = TRIM(Status))
  ORDER BY e.Employee_Id, o.OnDuty_Date, o.OnDuty_FromTime;
END //

DELIMITER ;
