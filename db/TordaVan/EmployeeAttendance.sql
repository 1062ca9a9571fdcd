-- An employee's attendance on a work order for a month. Locked and SalaryProcessed are set when the salary is made.
CREATE TABLE IF NOT EXISTS EmployeeAttendance (
    AttendanceId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    EmployeeId INT NOT NULL,
    PayType VARCHAR(50) NULL,
    AttendanceMonth INT NOT NULL,
    AttendanceYear INT NOT NULL,
    AttendedDays DECIMAL(6, 2) NOT NULL,
    PaidLeaveTaken DECIMAL(6, 2) NULL,
    SpecialLeaveTaken DECIMAL(6, 2) NULL,
    CasualLeaveTaken DECIMAL(6, 2) NULL,
    SickLeaveTaken DECIMAL(6, 2) NULL,
    FestivalLeaveAndHolidayTaken DECIMAL(6, 2) NULL,
    WeeklyOffDays DECIMAL(6, 2) NOT NULL,
    OvertimeHours DECIMAL(8, 2) NULL,
    AttendedDaysOnHoliday DECIMAL(6, 2) NULL,
    Locked BOOLEAN NOT NULL DEFAULT FALSE,
    SalaryProcessed BOOLEAN NOT NULL DEFAULT FALSE,
    UserId INT NULL
);

DELIMITER //

-- Attendances with their names; by company, by id, or all. AbsentDays are the days of the month
-- neither attended nor taken as leave, holiday or weekly off.
CREATE OR REPLACE PROCEDURE udspEmployeeAttendanceSelect(IN p_CompanyId INT, IN p_AttendanceId INT)
BEGIN
    SELECT a.AttendanceId, a.CompanyId, c.CompanyName, a.PartyId, p.PartyName, a.SiteId, s.SiteName,
        a.WorkOrderId, wo.WorkOrderNo, a.EmployeeId,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        dg.DesignationName, a.PayType, a.AttendanceMonth, a.AttendanceYear, a.AttendedDays, a.PaidLeaveTaken,
        a.SpecialLeaveTaken, a.CasualLeaveTaken, a.SickLeaveTaken, a.FestivalLeaveAndHolidayTaken, a.WeeklyOffDays,
        a.OvertimeHours, a.AttendedDaysOnHoliday,
        CAST(GREATEST(0, DAY(LAST_DAY(MAKEDATE(a.AttendanceYear, 1) + INTERVAL (a.AttendanceMonth - 1) MONTH))
            - a.AttendedDays - COALESCE(a.PaidLeaveTaken, 0) - COALESCE(a.SpecialLeaveTaken, 0)
            - COALESCE(a.CasualLeaveTaken, 0) - COALESCE(a.SickLeaveTaken, 0)
            - COALESCE(a.FestivalLeaveAndHolidayTaken, 0) - a.WeeklyOffDays) AS DECIMAL(6, 2)) AS AbsentDays,
        a.Locked, a.SalaryProcessed
    FROM EmployeeAttendance a
    LEFT JOIN Company c ON c.CompanyId = a.CompanyId
    LEFT JOIN Party p ON p.PartyId = a.PartyId
    LEFT JOIN Site s ON s.SiteId = a.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = a.WorkOrderId
    LEFT JOIN Employee e ON e.EmployeeId = a.EmployeeId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    WHERE (p_CompanyId IS NULL OR a.CompanyId = p_CompanyId)
      AND (p_AttendanceId IS NULL OR a.AttendanceId = p_AttendanceId)
    ORDER BY a.AttendanceYear DESC, a.AttendanceMonth DESC, EmployeeName;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAttendanceInsert(IN p_CompanyId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_EmployeeId INT, IN p_PayType VARCHAR(50), IN p_AttendanceMonth INT,
    IN p_AttendanceYear INT, IN p_AttendedDays DECIMAL(6, 2), IN p_PaidLeaveTaken DECIMAL(6, 2),
    IN p_SpecialLeaveTaken DECIMAL(6, 2), IN p_CasualLeaveTaken DECIMAL(6, 2), IN p_SickLeaveTaken DECIMAL(6, 2),
    IN p_FestivalLeaveAndHolidayTaken DECIMAL(6, 2), IN p_WeeklyOffDays DECIMAL(6, 2), IN p_OvertimeHours DECIMAL(8, 2),
    IN p_AttendedDaysOnHoliday DECIMAL(6, 2), IN p_UserId INT)
BEGIN
    INSERT INTO EmployeeAttendance (CompanyId, PartyId, SiteId, WorkOrderId, EmployeeId, PayType, AttendanceMonth,
        AttendanceYear, AttendedDays, PaidLeaveTaken, SpecialLeaveTaken, CasualLeaveTaken, SickLeaveTaken,
        FestivalLeaveAndHolidayTaken, WeeklyOffDays, OvertimeHours, AttendedDaysOnHoliday, UserId)
    VALUES (p_CompanyId, p_PartyId, p_SiteId, p_WorkOrderId, p_EmployeeId, p_PayType, p_AttendanceMonth,
        p_AttendanceYear, p_AttendedDays, p_PaidLeaveTaken, p_SpecialLeaveTaken, p_CasualLeaveTaken, p_SickLeaveTaken,
        p_FestivalLeaveAndHolidayTaken, p_WeeklyOffDays, p_OvertimeHours, p_AttendedDaysOnHoliday, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAttendanceUpdate(IN p_AttendanceId INT, IN p_CompanyId INT, IN p_PartyId INT,
    IN p_SiteId INT, IN p_WorkOrderId INT, IN p_EmployeeId INT, IN p_PayType VARCHAR(50), IN p_AttendanceMonth INT,
    IN p_AttendanceYear INT, IN p_AttendedDays DECIMAL(6, 2), IN p_PaidLeaveTaken DECIMAL(6, 2),
    IN p_SpecialLeaveTaken DECIMAL(6, 2), IN p_CasualLeaveTaken DECIMAL(6, 2), IN p_SickLeaveTaken DECIMAL(6, 2),
    IN p_FestivalLeaveAndHolidayTaken DECIMAL(6, 2), IN p_WeeklyOffDays DECIMAL(6, 2), IN p_OvertimeHours DECIMAL(8, 2),
    IN p_AttendedDaysOnHoliday DECIMAL(6, 2), IN p_UserId INT)
BEGIN
    UPDATE EmployeeAttendance
    SET CompanyId = p_CompanyId, PartyId = p_PartyId, SiteId = p_SiteId, WorkOrderId = p_WorkOrderId,
        EmployeeId = p_EmployeeId, PayType = p_PayType, AttendanceMonth = p_AttendanceMonth,
        AttendanceYear = p_AttendanceYear, AttendedDays = p_AttendedDays, PaidLeaveTaken = p_PaidLeaveTaken,
        SpecialLeaveTaken = p_SpecialLeaveTaken, CasualLeaveTaken = p_CasualLeaveTaken,
        SickLeaveTaken = p_SickLeaveTaken, FestivalLeaveAndHolidayTaken = p_FestivalLeaveAndHolidayTaken,
        WeeklyOffDays = p_WeeklyOffDays, OvertimeHours = p_OvertimeHours,
        AttendedDaysOnHoliday = p_AttendedDaysOnHoliday, UserId = p_UserId
    WHERE AttendanceId = p_AttendanceId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAttendanceDelete(IN p_AttendanceId INT)
BEGIN
    DELETE FROM EmployeeAttendance WHERE AttendanceId = p_AttendanceId;
END //

DELIMITER ;
