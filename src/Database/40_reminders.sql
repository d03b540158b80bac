-- Reminder mails of the service (GetLeaveReminder): who is reminded of what, and what was sent.
--   L  pending leaves not yet begun (from tomorrow on): get them approved before going.
--   LP pending leaves already begun or past: availed without approval, to be treated as LOP.
--   P  pending permissions not yet availed (later today or after).
--   PP pending permissions already availed without approval.
--   D  yesterday's allocated shift (not a day off, holiday or approved leave) short of an IN
--      punch (body 1), an OUT punch (2) or both (3) among the punches that belong to the day
--      (fn_TA_PunchDay); an overnight shift's OUT may fall today, and such a shift is judged only
--      once it has ended.
-- The C# records LP as L and PP as P; a leave, permission or discrepancy recorded today is not
-- returned again until tomorrow.
CREATE TABLE TA_Tbl_Remainder (
  Remainder_Type VARCHAR(2) NOT NULL,
  App_Id INT NOT NULL,
  Employee_Id INT NOT NULL,
  Cc_Mail VARCHAR(200) NOT NULL DEFAULT '',
  Sent_Count INT NOT NULL DEFAULT 1,
  Last_Sent DATETIME NOT NULL,
  PRIMARY KEY (Remainder_Type, App_Id, Employee_Id)
);

DELIMITER //

CREATE PROCEDURE Proc_TA_EmployeeDetailsForRemainder()
BEGIN
  SELECT Employee_Id FROM TA_Tbl_Employee
  WHERE IsActive = 1 AND IFNULL(EmailId, '') <> '' ORDER BY Employee_Id;
END //

CREATE PROCEDURE Proc_Ta_GetFutureLeaveRecordsEmployees_ForEmailTriggering(IN EmployeeId INT, IN `Type` VARCHAR(2))
BEGIN
  DECLARE y DATE DEFAULT CURDATE() - INTERVAL 1 DAY;
  DECLARE body INT;
  DECLARE tf VARCHAR(10) DEFAULT IF((SELECT TimeFormat FROM TA_Tbl_DateTimeFormat LIMIT 1) LIKE '%tt%', '%h:%i %p', '%H:%i');
  IF `Type` IN ('L', 'LP') THEN
    SELECT e.EmailId, IFNULL(m.EmailId, '') AS reportingToEmail,
           TRIM(CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName)) AS employeeName, e.Employee_Id,
           a.LeaveApplication_Id, t.LeaveType_Name AS LeaveType, fn_FormatDate(a.Leave_FromDate) AS Leave_FromDate,
           fn_FormatDate(a.Leave_ToDate) AS Leave_ToDate, a.Leave_SessionFrom, a.Leave_SessionTo, a.Status
    FROM TA_Tbl_LeaveApplication a
    JOIN TA_Tbl_Employee e ON e.Employee_Id = a.Employee_Id
    JOIN TA_Tbl_LeaveType t ON t.LeaveType_Id = a.LeaveType_Id
    LEFT JOIN TA_Tbl_Employee m ON m.Employee_Id = e.ReportingTo
    WHERE a.Employee_Id = EmployeeId AND a.Status = 'Pending'
      AND (a.Leave_FromDate > CURDATE()) = (`Type` = 'L')
      AND NOT EXISTS (SELECT 1 FROM TA_Tbl_Remainder r WHERE r.Remainder_Type = 'L' AND r.App_Id = a.LeaveApplication_Id
                        AND r.Employee_Id = a.Employee_Id AND DATE(r.Last_Sent) = CURDATE())
    ORDER BY a.Leave_FromDate, a.LeaveApplication_Id;
  ELSEIF `Type` IN ('P', 'PP') THEN
    SELECT e.EmailId, IFNULL(m.EmailId, '') AS reportingToEmail,
           TRIM(CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName)) AS employeeName, e.Employee_Id,
           p.Permission_Id, fn_FormatDate(p.Permission_Date) AS Permission_Date,
           TIME_FORMAT(p.Permission_FromTime, tf) AS Permission_FromTime,
           TIME_FORMAT(p.Permission_ToTime, tf) AS Permission_ToTime, p.Permission_Status
    FROM TA_Tbl_Permission p
    JOIN TA_Tbl_Employee e ON e.Employee_Id = p.Employee_Id
    LEFT JOIN TA_Tbl_Employee m ON m.Employee_Id = e.ReportingTo
    WHERE p.Employee_Id = EmployeeId AND p.Permission_Status = 'Pending'
      AND (TIMESTAMP(p.Permission_Date, p.Permission_FromTime) > NOW()) = (`Type` = 'P')
      AND NOT EXISTS (SELECT 1 FROM TA_Tbl_Remainder r WHERE r.Remainder_Type = 'P' AND r.App_Id = p.Permission_Id
                        AND r.Employee_Id = p.Employee_Id AND DATE(r.Last_Sent) = CURDATE())
    ORDER BY p.Permission_Date, p.Permission_FromTime, p.Permission_Id;
  ELSEIF `Type` = 'D' THEN
    SET body = (SELECT IF(EXISTS (SELECT 1 FROM vw_TA_Punch u WHERE u.Employee_Id = EmployeeId AND u.Punch_Type = 'IN'
                                    AND u.Punch_DateTime >= y - INTERVAL 1 DAY AND u.PunchDate = y), 0, 1)
                     + IF(EXISTS (SELECT 1 FROM vw_TA_Punch u WHERE u.Employee_Id = EmployeeId AND u.Punch_Type = 'OUT'
                                    AND u.Punch_DateTime >= y - INTERVAL 1 DAY AND u.PunchDate = y), 0, 2)
                FROM vw_TA_ShiftDay h
                WHERE h.Employee_Id = EmployeeId AND h.WorkDate = y AND NOW() >= h.EndAt
                  AND NOT EXISTS (SELECT 1 FROM TA_Tbl_Holiday d WHERE d.Holiday_Date = y)
                  AND NOT EXISTS (SELECT 1 FROM TA_Tbl_LeaveApplication l WHERE l.Employee_Id = EmployeeId
                                    AND l.Status = 'Approved' AND y BETWEEN l.Leave_FromDate AND l.Leave_ToDate)
                  AND NOT EXISTS (SELECT 1 FROM TA_Tbl_Remainder r WHERE r.Remainder_Type = 'D' AND r.Employee_Id = EmployeeId
                                    AND DATE(r.Last_Sent) = CURDATE()));
    SELECT e.EmailId, IFNULL(m.EmailId, '') AS reportingToEmail,
           TRIM(CONCAT(e.Employee_FirstName, ' ', e.Employee_LastName)) AS employeeName, e.Employee_Id,
           fn_FormatDate(y) AS `date`, body
    FROM TA_Tbl_Employee e LEFT JOIN TA_Tbl_Employee m ON m.Employee_Id = e.ReportingTo
    WHERE e.Employee_Id = EmployeeId AND body > 0;
  END IF;
END //

-- Appid is one id or a comma list of them (0 for a discrepancy).
CREATE PROCEDURE Proc_TA_InsertAndUpdateRemainder(IN Appid VARCHAR(4000), IN `Type` VARCHAR(2), IN Employeeid INT,
  IN ccMailID VARCHAR(200))
BEGIN
  DECLARE rest VARCHAR(4000) DEFAULT CONCAT(IFNULL(Appid, '0'), ',');
  DECLARE id VARCHAR(20);
  WHILE rest <> '' DO
    SET id = TRIM(SUBSTRING_INDEX(rest, ',', 1));
    SET rest = SUBSTRING(rest, LOCATE(',', rest) + 1);
    IF id <> '' THEN
      INSERT INTO TA_Tbl_Remainder (Remainder_Type, App_Id, Employee_Id, Cc_Mail, Last_Sent)
      VALUES (`Type`, CAST(id AS SIGNED), Employeeid, IFNULL(ccMailID, ''), NOW())
      ON DUPLICATE KEY UPDATE Cc_Mail = VALUES(Cc_Mail), Last_Sent = VALUES(Last_Sent), Sent_Count = Sent_Count + 1;
    END IF;
  END WHILE;
END //

DELIMITER ;
