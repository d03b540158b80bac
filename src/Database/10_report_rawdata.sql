-- Report_RawData: every punch in the range, with the employee and the level it belongs to.
-- Optional filters: @LevelId and @EmployeeId (NULL or empty for all).
DELIMITER //

CREATE PROCEDURE Proc_TA_rptRawData(IN fromDat VARCHAR(50), IN ToDat VARCHAR(50), IN LevelId VARCHAR(20), IN EmployeeId VARCHAR(20))
BEGIN
  SELECT e.Employee_Id AS `Employee Id`,
         CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName) AS `Employee Name`,
         e.CardNo, l.Level_Name AS `Level Name`,
         DATE(p.Punch_DateTime) AS `Date`, TIME(p.Punch_DateTime) AS `Time`,
         p.Punch_Type AS `Type`, p.Device, p.IsManual
  FROM TA_Tbl_Punch p
  JOIN TA_Tbl_Employee e ON e.Employee_Id = p.Employee_Id
  LEFT JOIN TA_Tbl_Level l ON l.Level_Id = e.Level_Id
  WHERE DATE(p.Punch_DateTime) BETWEEN fn_ToDate(fromDat) AND fn_ToDate(ToDat)
    AND (NULLIF(TRIM(LevelId), '') IS NULL OR e.Level_Id = CAST(LevelId AS SIGNED))
    AND (NULLIF(TRIM(EmployeeId), '') IS NULL OR e.Employee_Id = CAST(EmployeeId AS SIGNED))
  ORDER BY e.Employee_Id, p.Punch_DateTime;
END //

DELIMITER ;
