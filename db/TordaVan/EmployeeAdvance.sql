-- An advance paid to an employee, to be taken back from the salary in instalments.
CREATE TABLE IF NOT EXISTS EmployeeAdvance (
    EmployeeAdvanceId INT AUTO_INCREMENT PRIMARY KEY,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    EmployeeId INT NOT NULL,
    AdvanceAmount DECIMAL(18, 2) NOT NULL,
    NoOfInstallments INT NULL,
    IssueDate DATE NOT NULL,
    RemainingAmount DECIMAL(18, 2) NULL,
    PurposeOfAdvance VARCHAR(500) NULL,
    Remarks VARCHAR(500) NULL,
    MonthOfDeductions VARCHAR(100) NULL,
    YearOfDeduction INT NOT NULL,
    UserId INT NULL
);

DELIMITER //

-- Advances with their names; those on the company's work orders, one by id, or all.
CREATE OR REPLACE PROCEDURE udspEmployeeAdvanceSelect(IN p_CompanyId INT, IN p_EmployeeAdvanceId INT)
BEGIN
    SELECT ad.EmployeeAdvanceId, ad.PartyId, p.PartyName, ad.SiteId, s.SiteName, ad.WorkOrderId, wo.WorkOrderNo,
        c.CompanyName, ad.EmployeeId,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        ad.AdvanceAmount, ad.NoOfInstallments, ad.IssueDate, DATE_FORMAT(ad.IssueDate, '%Y-%m-%d') AS IssueDateString,
        ad.RemainingAmount, ad.PurposeOfAdvance, ad.Remarks, ad.MonthOfDeductions, ad.YearOfDeduction
    FROM EmployeeAdvance ad
    LEFT JOIN Party p ON p.PartyId = ad.PartyId
    LEFT JOIN Site s ON s.SiteId = ad.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = ad.WorkOrderId
    LEFT JOIN Company c ON c.CompanyId = wo.CompanyId
    LEFT JOIN Employee e ON e.EmployeeId = ad.EmployeeId
    WHERE (p_CompanyId IS NULL OR wo.CompanyId = p_CompanyId)
      AND (p_EmployeeAdvanceId IS NULL OR ad.EmployeeAdvanceId = p_EmployeeAdvanceId)
    ORDER BY ad.IssueDate DESC, ad.EmployeeAdvanceId DESC;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAdvanceInsert(IN p_PartyId INT, IN p_SiteId INT, IN p_WorkOrderId INT,
    IN p_EmployeeId INT, IN p_AdvanceAmount DECIMAL(18, 2), IN p_NoOfInstallments INT, IN p_IssueDate DATE,
    IN p_RemainingAmount DECIMAL(18, 2), IN p_PurposeOfAdvance VARCHAR(500), IN p_Remarks VARCHAR(500),
    IN p_MonthOfDeductions VARCHAR(100), IN p_YearOfDeduction INT, IN p_UserId INT)
BEGIN
    INSERT INTO EmployeeAdvance (PartyId, SiteId, WorkOrderId, EmployeeId, AdvanceAmount, NoOfInstallments, IssueDate,
        RemainingAmount, PurposeOfAdvance, Remarks, MonthOfDeductions, YearOfDeduction, UserId)
    VALUES (p_PartyId, p_SiteId, p_WorkOrderId, p_EmployeeId, p_AdvanceAmount, p_NoOfInstallments, p_IssueDate,
        p_RemainingAmount, p_PurposeOfAdvance, p_Remarks, p_MonthOfDeductions, p_YearOfDeduction, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAdvanceUpdate(IN p_EmployeeAdvanceId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_EmployeeId INT, IN p_AdvanceAmount DECIMAL(18, 2), IN p_NoOfInstallments INT,
    IN p_IssueDate DATE, IN p_RemainingAmount DECIMAL(18, 2), IN p_PurposeOfAdvance VARCHAR(500),
    IN p_Remarks VARCHAR(500), IN p_MonthOfDeductions VARCHAR(100), IN p_YearOfDeduction INT, IN p_UserId INT)
BEGIN
    UPDATE EmployeeAdvance
    SET PartyId = p_PartyId, SiteId = p_SiteId, WorkOrderId = p_WorkOrderId, EmployeeId = p_EmployeeId,
        AdvanceAmount = p_AdvanceAmount, NoOfInstallments = p_NoOfInstallments, IssueDate = p_IssueDate,
        RemainingAmount = p_RemainingAmount, PurposeOfAdvance = p_PurposeOfAdvance, Remarks = p_Remarks,
        MonthOfDeductions = p_MonthOfDeductions, YearOfDeduction = p_YearOfDeduction, UserId = p_UserId
    WHERE EmployeeAdvanceId = p_EmployeeAdvanceId;
END //

-- An advance goes with the instalments recorded against it.
CREATE OR REPLACE PROCEDURE udspEmployeeAdvanceDelete(IN p_EmployeeAdvanceId INT)
BEGIN
    DELETE FROM EmployeeAdvanceDetail WHERE EmployeeAdvanceId = p_EmployeeAdvanceId;
    DELETE FROM EmployeeAdvance WHERE EmployeeAdvanceId = p_EmployeeAdvanceId;
END //

DELIMITER ;
