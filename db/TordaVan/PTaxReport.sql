DELIMITER //

-- Each employee's total earning and professional tax deducted, on the company's work orders, narrowed (where not 0)
-- to a state (of the work order's site), a site and a work order: of the month p_ReportMonth of p_ReportYear, or,
-- with p_ReportType 'Yearly', of all the months of p_ReportYear. One row per employee and site.
CREATE OR REPLACE PROCEDURE udspPTaxReportSelect(IN p_CompanyId INT, IN p_StateId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_ReportType VARCHAR(50), IN p_ReportMonth INT, IN p_ReportYear INT)
BEGIN
    SELECT ROW_NUMBER() OVER (ORDER BY EmployeeName, r.EmployeeId, r.SiteName) AS SlNo, r.*
    FROM (
        SELECT ee.EmployeeId, e.EmployeeCode,
            CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
            c.CompanyName, s.SiteName,
            SUM(IFNULL(d.TotalEarning, 0)) AS TotalEarning,
            SUM(IFNULL(x.ProfessionalTaxAmount, 0)) AS ProfessionalTaxAmount
        FROM EarningDetails d
        JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
        JOIN WorkOrder wo ON wo.WorkOrderId = d.WorkOrderId
        LEFT JOIN EarningDeductionDetails x ON x.EarningDetailsId = d.EarningDetailsId
        LEFT JOIN Employee e ON e.EmployeeId = ee.EmployeeId
        LEFT JOIN Company c ON c.CompanyId = wo.CompanyId
        LEFT JOIN Site s ON s.SiteId = wo.SiteId
        WHERE wo.CompanyId = p_CompanyId
          AND (IFNULL(p_StateId, 0) = 0 OR s.StateId = p_StateId)
          AND (IFNULL(p_SiteId, 0) = 0 OR wo.SiteId = p_SiteId)
          AND (IFNULL(p_WorkOrderId, 0) = 0 OR d.WorkOrderId = p_WorkOrderId)
          AND d.EarningYear = p_ReportYear
          AND (p_ReportType = 'Yearly' OR d.EarningMonth = p_ReportMonth)
        GROUP BY ee.EmployeeId, e.EmployeeCode, EmployeeName, c.CompanyName, wo.SiteId, s.SiteName
    ) r
    ORDER BY SlNo;
END //

DELIMITER ;
