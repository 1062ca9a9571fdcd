DELIMITER //

-- The pay slips of a work order's month: each employee's earnings and deductions of the month (EarningDetails and
-- EarningDeductionDetails), the rates they were worked out from (the employee's earning) and the attendance
-- (absent days: the days of the month neither attended nor paid as leave, holiday or weekly off).
-- p_EmployeeIds (employee ids, comma separated) narrows them to those employees; empty or NULL: all.
-- TotalPaybleAmount is the total earning less the total deduction.
CREATE OR REPLACE PROCEDURE udspPaySlipListSelect(IN p_WorkOrderId INT, IN p_Month INT, IN p_Year INT,
    IN p_EmployeeIds VARCHAR(4000))
BEGIN
    DECLARE v_Days INT DEFAULT DAY(LAST_DAY(MAKEDATE(p_Year, 1) + INTERVAL (p_Month - 1) MONTH));
    SELECT p.PartyName, s.SiteName, c.CompanyName,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        e.DesignationId, dg.DesignationName, e.DepartmentId, dp.DepartmentName, e.EpfNumber, e.EsiNumber,
        e.UniversalAccountNumber,
        IFNULL(a.AttendedDays, 0) AS AttendedDays,
        IFNULL(a.PaidLeaveTaken, 0) AS PaidLeaveTaken,
        IFNULL(a.CasualLeaveTaken, 0) AS CasualLeaveTaken,
        IFNULL(a.SickLeaveTaken, 0) AS SickLeaveTaken,
        IFNULL(a.FestivalLeaveAndHolidayTaken, 0) AS FestivalLeaveAndHolidayTaken,
        IFNULL(a.WeeklyOffDays, 0) AS WeeklyOffDays,
        a.AttendedDaysOnHoliday,
        IFNULL(a.OvertimeHours, 0) AS OvertimeHours,
        IFNULL(a.AttendedDays + IFNULL(a.PaidLeaveTaken, 0) + IFNULL(a.SpecialLeaveTaken, 0)
            + IFNULL(a.CasualLeaveTaken, 0) + IFNULL(a.SickLeaveTaken, 0) + IFNULL(a.FestivalLeaveAndHolidayTaken, 0)
            + a.WeeklyOffDays, 0) AS TotalPaidDays,
        GREATEST(v_Days - IFNULL(a.AttendedDays + IFNULL(a.PaidLeaveTaken, 0) + IFNULL(a.SpecialLeaveTaken, 0)
            + IFNULL(a.CasualLeaveTaken, 0) + IFNULL(a.SickLeaveTaken, 0) + IFNULL(a.FestivalLeaveAndHolidayTaken, 0)
            + a.WeeklyOffDays, 0), 0.00) AS AbsentDays,
        a.PayType,
        d.BasicAmount, IFNULL(d.BonusAmount, 0) AS BonusAmount, IFNULL(d.ConveyanceAmount, 0) AS ConveyanceAmount,
        d.DaAmount, IFNULL(d.EducationAllowanceAmount, 0) AS EducationAllowanceAmount,
        IFNULL(d.GroomingAllowanceAmount, 0) AS GroomingAllowanceAmount, d.HraAmount,
        IFNULL(d.LeaveAmount, 0) AS LeaveAmount, IFNULL(d.OverTimeAmount, 0) AS OverTimeAmount,
        IFNULL(d.SpecialAllowance, 0) AS SpecialAllowance,
        IFNULL(d.WelfareAllowanceAmount, 0) AS WelfareAllowanceAmount,
        IFNULL(d.OtherAllowance, 0) AS OtherAllowance,
        IFNULL(d.OtherAllowance1, 0) AS OtherAllowance1, IFNULL(d.OtherAllowance2, 0) AS OtherAllowance2,
        IFNULL(d.OtherAllowance3, 0) AS OtherAllowance3,
        IFNULL(d.Roundoff, 0) AS RoundOff, IFNULL(d.TotalEarning, 0) AS TotalEarning,
        IFNULL(x.AdvanceAmount, 0) AS AdvanceAmount, IFNULL(x.EsiAmount, 0) AS EsiAmount,
        IFNULL(x.FineAmount, 0) AS FineAmount, IFNULL(x.IncomeTaxAmount, 0) AS IncomeTaxAmount,
        IFNULL(x.LwfAmount, 0) AS EmployeeLwfAmount, 0.00 AS EmployerLwfAmount,
        IFNULL(x.OtherDeduction1, 0) AS OtherDeduction1, IFNULL(x.OtherDeduction2, 0) AS OtherDeduction2,
        IFNULL(x.OtherDeduction3, 0) AS OtherDeduction3,
        IFNULL(x.ProfessionalTaxAmount, 0) AS ProfessionalTaxAmount, IFNULL(x.PfAmount, 0) AS ProvidentFundAmount,
        IFNULL(x.DeductionRoundoff, 0) AS DeductionRoundoff, IFNULL(x.TotalDeduction, 0) AS TotalDeduction,
        IFNULL(d.TotalEarning, 0) - IFNULL(x.TotalDeduction, 0) AS TotalPaybleAmount,
        ee.BasicRate AS BasicPay, IFNULL(ee.HraRate, 0) AS HraRate,
        IFNULL(ee.ConveyanceAllowanceRate, 0) AS ConveyanceAllowanceRate,
        IFNULL(ee.GroomingAllowanceRate, 0) AS GroomingAllowanceRate, IFNULL(ee.LeaveRate, 0) AS LeaveRate,
        IFNULL(ee.OvertimeRate, 0) AS OvertimeRate, IFNULL(ee.BonusRate, 0) AS BonusRate,
        IFNULL(ee.OtherAllowanceRate, 0) AS OtherAllowanceRate
    FROM EarningDetails d
    JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
    JOIN Employee e ON e.EmployeeId = ee.EmployeeId
    LEFT JOIN EarningDeductionDetails x ON x.EarningDetailsId = d.EarningDetailsId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = d.WorkOrderId
    LEFT JOIN Party p ON p.PartyId = wo.PartyId
    LEFT JOIN Site s ON s.SiteId = wo.SiteId
    LEFT JOIN Company c ON c.CompanyId = wo.CompanyId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN Department dp ON dp.DepartmentId = e.DepartmentId
    LEFT JOIN EmployeeAttendance a ON a.AttendanceId = (SELECT MIN(at.AttendanceId) FROM EmployeeAttendance at
        WHERE at.EmployeeId = ee.EmployeeId AND at.WorkOrderId = d.WorkOrderId
          AND at.AttendanceMonth = d.EarningMonth AND at.AttendanceYear = d.EarningYear)
    WHERE d.WorkOrderId = p_WorkOrderId AND d.EarningMonth = p_Month AND d.EarningYear = p_Year
      AND (IFNULL(p_EmployeeIds, '') = '' OR FIND_IN_SET(e.EmployeeId, REPLACE(p_EmployeeIds, ' ', '')) > 0)
    ORDER BY EmployeeName, e.EmployeeId;
END //

DELIMITER ;
