DELIMITER //

-- For each professional tax slab: how many of the company's employees earned, in a month from the month of
-- p_FromDate to the month of p_ToDate, a total within the slab (SalaryFrom..SalaryTo) on a work order in the slab's
-- state, and the professional tax deducted from those months' earnings. (A temporary table gives the count as INT.)
CREATE OR REPLACE PROCEDURE udspPTaxTotalEmployeeCountSlabReportSelect(IN p_CompanyId INT, IN p_FromDate DATE,
    IN p_ToDate DATE)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS PTaxSlabCount;
    CREATE TEMPORARY TABLE PTaxSlabCount (
        PtaxSlabId INT,
        SalaryFrom INT,
        SalaryTo INT,
        TaxAmount INT,
        EmployeeCount INT,
        TotalTaxAmount DECIMAL(18, 2)
    );
    INSERT INTO PTaxSlabCount
    SELECT t.PtaxSlabId, t.SalaryFrom, t.SalaryTo, t.TaxAmount,
        COUNT(DISTINCT m.EmployeeId), IFNULL(SUM(m.ProfessionalTaxAmount), 0)
    FROM ProfessionalTaxSlab t
    LEFT JOIN (
        SELECT ee.EmployeeId, s.StateId, IFNULL(d.TotalEarning, 0) AS TotalEarning,
            IFNULL(x.ProfessionalTaxAmount, 0) AS ProfessionalTaxAmount
        FROM EarningDetails d
        JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
        JOIN WorkOrder wo ON wo.WorkOrderId = d.WorkOrderId
        JOIN Site s ON s.SiteId = wo.SiteId
        LEFT JOIN EarningDeductionDetails x ON x.EarningDetailsId = d.EarningDetailsId
        WHERE ee.CompanyId = p_CompanyId
          AND d.EarningYear * 100 + d.EarningMonth
              BETWEEN YEAR(p_FromDate) * 100 + MONTH(p_FromDate) AND YEAR(p_ToDate) * 100 + MONTH(p_ToDate)
    ) m ON m.StateId = t.StateId AND m.TotalEarning BETWEEN t.SalaryFrom AND t.SalaryTo
    GROUP BY t.PtaxSlabId, t.SalaryFrom, t.SalaryTo, t.TaxAmount;
    SELECT PtaxSlabId, SalaryFrom, SalaryTo, TaxAmount, EmployeeCount, TotalTaxAmount
    FROM PTaxSlabCount
    ORDER BY PtaxSlabId;
    DROP TEMPORARY TABLE PTaxSlabCount;
END //

DELIMITER ;
