DELIMITER //

-- The company's total earning and professional tax deducted in each month (of its employees' earnings) from the
-- month of p_FromDate to the month of p_ToDate.
CREATE OR REPLACE PROCEDURE udspPTaxTotalAmountDeductedReportSelect(IN p_CompanyId INT, IN p_FromDate DATE,
    IN p_ToDate DATE)
BEGIN
    SELECT d.EarningMonth, d.EarningYear,
        SUM(IFNULL(d.TotalEarning, 0)) AS TotalEarning,
        SUM(IFNULL(x.ProfessionalTaxAmount, 0)) AS ProfessionalTaxAmount
    FROM EarningDetails d
    JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
    LEFT JOIN EarningDeductionDetails x ON x.EarningDetailsId = d.EarningDetailsId
    WHERE ee.CompanyId = p_CompanyId
      AND d.EarningYear * 100 + d.EarningMonth
          BETWEEN YEAR(p_FromDate) * 100 + MONTH(p_FromDate) AND YEAR(p_ToDate) * 100 + MONTH(p_ToDate)
    GROUP BY d.EarningYear, d.EarningMonth
    ORDER BY d.EarningYear, d.EarningMonth;
END //

DELIMITER ;
