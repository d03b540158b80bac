-- The scheduler's database, written for MariaDB (standing in for the product's SQL Server
-- database). Tables first; the procedures follow in the files after this one.

CREATE TABLE TA_Tbl_DateTimeFormat (
  DateFormat VARCHAR(20) NOT NULL,
  TimeFormat VARCHAR(20) NOT NULL
);

CREATE TABLE TA_Tbl_Language (
  Language_Id INT AUTO_INCREMENT PRIMARY KEY,
  Language_Name VARCHAR(50) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE TA_Tbl_MailConfiguration (
  FromEmailId VARCHAR(200) NOT NULL,
  SMTPClientHost VARCHAR(200) NOT NULL,
  SMTPPort INT NOT NULL,
  SSLEnable TINYINT(1) NOT NULL DEFAULT 0,
  MailAuthentication TINYINT(1) NOT NULL DEFAULT 0,
  MailAuthenticateUser VARCHAR(200) NULL,
  -- Kept encrypted (Encryption's scheme); SendMail decrypts it.
  MailAuthenticatePassword VARCHAR(500) NULL
);

-- The licence: the encrypted expiry date (MM/dd/yyyy) and the pages it holds. No row ships.
CREATE TABLE TA_Tbl_LIC_Details (
  LIC_ExpiryDate VARCHAR(500) NOT NULL
);

CREATE TABLE TA_Tbl_LIC_Pages (
  Page_Id INT NOT NULL PRIMARY KEY
);

-- Companies, branches and departments, as a tree of levels.
CREATE TABLE TA_Tbl_Level (
  Level_Id INT AUTO_INCREMENT PRIMARY KEY,
  Level_Name VARCHAR(200) NOT NULL,
  Parent_Level_Id INT NULL,
  Address1 VARCHAR(200) NULL,
  Address2 VARCHAR(200) NULL,
  Phone VARCHAR(50) NULL
);

CREATE TABLE TA_Tbl_Employee (
  Employee_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_FirstName VARCHAR(100) NOT NULL,
  Employee_LastName VARCHAR(100) NOT NULL DEFAULT '',
  CardNo VARCHAR(50) NULL,
  Level_Id INT NULL,
  Gender VARCHAR(10) NULL,
  Religion VARCHAR(50) NULL,
  EmployeeCategory VARCHAR(50) NULL,
  EmployeeType VARCHAR(50) NULL,
  EmailId VARCHAR(200) NULL,
  ReportingTo INT NULL,
  DateOfJoining DATE NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE TA_Tbl_Shift (
  Shift_Id INT AUTO_INCREMENT PRIMARY KEY,
  Shift_Name VARCHAR(100) NOT NULL,
  Shift_ShortName VARCHAR(20) NOT NULL,
  Shift_StartTime TIME NOT NULL,
  Shift_EndTime TIME NOT NULL,
  -- Minutes of grace after the start (late entry) and before the end (early exit).
  GraceIn INT NOT NULL DEFAULT 0,
  GraceOut INT NOT NULL DEFAULT 0,
  MinWorkMinutes INT NOT NULL DEFAULT 480
);

-- One row a day an employee is allocated; Shift_Id -1 is a day off.
CREATE TABLE TA_Tbl_ShiftAllocation (
  Employee_Id INT NOT NULL,
  Allocation_Date DATE NOT NULL,
  Shift_Id INT NOT NULL,
  PRIMARY KEY (Employee_Id, Allocation_Date)
);

-- Temporary allocations, which override the regular one for the days they cover.
CREATE TABLE TA_Tbl_TempShiftAllocation (
  Employee_Id INT NOT NULL,
  Allocation_Date DATE NOT NULL,
  Shift_Id INT NOT NULL,
  PRIMARY KEY (Employee_Id, Allocation_Date)
);

-- Every swipe of a card; IsManual marks entries keyed in by hand.
CREATE TABLE TA_Tbl_Punch (
  Punch_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  Punch_DateTime DATETIME NOT NULL,
  Punch_Type VARCHAR(3) NOT NULL, -- 'IN' or 'OUT'
  Device VARCHAR(50) NULL,
  IsManual TINYINT(1) NOT NULL DEFAULT 0,
  Reason VARCHAR(200) NULL
);

CREATE TABLE TA_Tbl_Holiday (
  Holiday_Date DATE NOT NULL PRIMARY KEY,
  Holiday_Name VARCHAR(100) NOT NULL
);

CREATE TABLE TA_Tbl_LeaveType (
  LeaveType_Id INT AUTO_INCREMENT PRIMARY KEY,
  LeaveType_Name VARCHAR(100) NOT NULL
);

-- Status: 'Pending', 'Approved', 'Rejected' or 'Cancelled'. IntimationType: 'P' planned, 'U' unplanned.
CREATE TABLE TA_Tbl_LeaveApplication (
  LeaveApplication_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  LeaveType_Id INT NOT NULL,
  Leave_FromDate DATE NOT NULL,
  Leave_ToDate DATE NOT NULL,
  Leave_SessionFrom VARCHAR(20) NOT NULL DEFAULT 'Session 1',
  Leave_SessionTo VARCHAR(20) NOT NULL DEFAULT 'Session 2',
  Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
  IntimationType CHAR(1) NOT NULL DEFAULT 'P',
  Reason VARCHAR(200) NULL,
  AppliedOn DATE NULL
);

CREATE TABLE TA_Tbl_Permission (
  Permission_Id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  Permission_Date DATE NOT NULL,
  Permission_FromTime TIME NOT NULL,
  Permission_ToTime TIME NOT NULL,
  Permission_Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
  IntimationType CHAR(1) NOT NULL DEFAULT 'P',
  Reason VARCHAR(200) NULL,
  AppliedOn DATE NULL
);

-- Frequency: 'Daily', 'Weekly' or 'Monthly'. DayFrom and DayTo are day names (weekly);
-- DateFrom and DateTo days of the month (monthly). Filters: "@Name=value,..." with the tokens
-- " Duration_From " and " Duration_To " standing for the range.
CREATE TABLE TA_Tbl_EmailSchedule (
  ScheduleId INT AUTO_INCREMENT PRIMARY KEY,
  ScheduleName VARCHAR(200) NOT NULL,
  displayName VARCHAR(100) NOT NULL,
  Frequency VARCHAR(10) NOT NULL,
  Filters VARCHAR(2000) NOT NULL DEFAULT '',
  ToEmailList VARCHAR(2000) NOT NULL DEFAULT '',
  CCEmailList VARCHAR(2000) NOT NULL DEFAULT '',
  Subject VARCHAR(500) NOT NULL DEFAULT '',
  EmailContent TEXT NOT NULL,
  CompanyId INT NOT NULL DEFAULT 0,
  ReportType VARCHAR(50) NOT NULL DEFAULT '0',
  EmailSendType INT NOT NULL DEFAULT 1,
  Authentication INT NOT NULL DEFAULT 0,
  FileType VARCHAR(20) NOT NULL DEFAULT 'PDF',
  DayFrom VARCHAR(20) NULL,
  DayTo VARCHAR(20) NULL,
  DateFrom INT NOT NULL DEFAULT 1,
  DateTo INT NOT NULL DEFAULT 31,
  CreatedBy INT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE TA_Tbl_EmailScheduleStatus (
  Status_Id INT AUTO_INCREMENT PRIMARY KEY,
  ScheduleId INT NOT NULL,
  DurationFrom DATE NULL,
  DurationTo DATE NULL,
  SentDate DATE NOT NULL,
  Status INT NOT NULL,
  CreatedOn DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Default settings: one date and time format, one active language, one mail configuration
-- pointing at the SMTP server on this machine. Mail authentication is on, since Mono's SmtpClient
-- refuses the Windows default credentials that the service uses when it is off; the password is
-- stored encrypted as SendMail decrypts it.
INSERT INTO TA_Tbl_DateTimeFormat (DateFormat, TimeFormat) VALUES ('dd/MM/yyyy', 'hh:mm tt');
INSERT INTO TA_Tbl_Language (Language_Name, IsActive) VALUES ('English', 1), ('Arabic', 0);
INSERT INTO TA_Tbl_MailConfiguration (FromEmailId, SMTPClientHost, SMTPPort, SSLEnable, MailAuthentication,
  MailAuthenticateUser, MailAuthenticatePassword)
VALUES ('timecheck@localhost', '127.0.0.1', 2525, 0, 1, 'timecheck', 'Vodws1GPozcnEknn29+pusULgFIs5bYyX3Dhy8IWO3E=');
