DELIMITER //

-- The attendances kept on a work order for the months from FromDate's month to ToDate's month, numbered.
CREATE OR REPLACE PROCEDURE udspEmployeeAttendanceReportSelect(IN p_WorkOrderId INT, IN p_FromDate DATE,
    IN p_ToDate DATE)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpEmployeeAttendanceReport;
    CREATE TEMPORARY TABLE tmpEmployeeAttendanceReport (
        SrlNo INT AUTO_INCREMENT PRIMARY KEY,
        AttendanceId INT NOT NULL
    );
    INSERT INTO tmpEmployeeAttendanceReport (AttendanceId)
    SELECT a.AttendanceId
    FROM EmployeeAttendance a
    LEFT JOIN Employee e ON e.EmployeeId = a.EmployeeId
    WHERE a.WorkOrderId = p_WorkOrderId
      AND a.AttendanceYear * 100 + a.AttendanceMonth
          BETWEEN YEAR(p_FromDate) * 100 + MONTH(p_FromDate) AND YEAR(p_ToDate) * 100 + MONTH(p_ToDate)
    ORDER BY a.AttendanceYear, a.AttendanceMonth, e.EmployeeCode, a.AttendanceId;

    SELECT t.SrlNo, a.AttendanceId, a.EmployeeId, e.EmployeeCode,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        dg.DesignationName, a.CompanyId, c.CompanyName, a.PartyId, p.PartyName, a.SiteId, s.SiteName,
        a.WorkOrderId, wo.WorkOrderNo, a.SalaryProcessed, a.Locked, a.PayType, a.AttendanceMonth, a.AttendanceYear,
        a.AttendedDays, COALESCE(a.PaidLeaveTaken, 0) AS PaidLeaveTaken,
        COALESCE(a.SpecialLeaveTaken, 0) AS SpecialLeaveTaken, COALESCE(a.CasualLeaveTaken, 0) AS CasualLeaveTaken,
        COALESCE(a.SickLeaveTaken, 0) AS SickLeaveTaken,
        COALESCE(a.FestivalLeaveAndHolidayTaken, 0) AS FestivalLeaveAndHolidayTaken, a.WeeklyOffDays,
        COALESCE(a.OvertimeHours, 0) AS OvertimeHours, COALESCE(a.AttendedDaysOnHoliday, 0) AS AttendedDaysOnHoliday,
        CAST(GREATEST(0, DAY(LAST_DAY(MAKEDATE(a.AttendanceYear, 1) + INTERVAL (a.AttendanceMonth - 1) MONTH))
            - a.AttendedDays - COALESCE(a.PaidLeaveTaken, 0) - COALESCE(a.SpecialLeaveTaken, 0)
            - COALESCE(a.CasualLeaveTaken, 0) - COALESCE(a.SickLeaveTaken, 0)
            - COALESCE(a.FestivalLeaveAndHolidayTaken, 0) - a.WeeklyOffDays) AS DECIMAL(6, 2)) AS AbsentDays
    FROM tmpEmployeeAttendanceReport t
    JOIN EmployeeAttendance a ON a.AttendanceId = t.AttendanceId
    LEFT JOIN Employee e ON e.EmployeeId = a.EmployeeId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN Company c ON c.CompanyId = a.CompanyId
    LEFT JOIN Party p ON p.PartyId = a.PartyId
    LEFT JOIN Site s ON s.SiteId = a.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = a.WorkOrderId
    ORDER BY t.SrlNo;

    DROP TEMPORARY TABLE tmpEmployeeAttendanceReport;
END //

DELIMITER ;
