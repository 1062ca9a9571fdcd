-- An employee's deductions for a month.
CREATE TABLE IF NOT EXISTS EmployeeDeduction (
    DeductionDetailId INT AUTO_INCREMENT PRIMARY KEY,
    DeductionId INT NOT NULL,
    EmployeeId INT NOT NULL,
    DeductionMonth INT NOT NULL,
    DeductionYear INT NOT NULL,
    ProvidentFundAmount DECIMAL(18, 2) NULL,
    ProfessionalTaxAmount DECIMAL(18, 2) NULL,
    EsiAmount DECIMAL(18, 2) NULL,
    IncomeTaxAmount DECIMAL(18, 2) NULL,
    LabourWelfareFundAmount DECIMAL(18, 2) NULL,
    AdvanceAmount DECIMAL(18, 2) NULL,
    LoanAmount DECIMAL(18, 2) NULL,
    InstallmentAmount DECIMAL(18, 2) NULL,
    FineAmount DECIMAL(18, 2) NULL,
    OtherDeduction1 DECIMAL(18, 2) NULL,
    OtherDeduction2 DECIMAL(18, 2) NULL,
    OtherDeduction3 DECIMAL(18, 2) NULL,
    TotalDeduction DECIMAL(18, 2) NULL
);

DELIMITER //

-- An employee's deductions, or one by its id.
CREATE OR REPLACE PROCEDURE udspEmployeeDeductionSelect(IN p_EmployeeId INT, IN p_DeductionDetailId INT)
BEGIN
    SELECT DeductionDetailId, DeductionId, EmployeeId, DeductionMonth, DeductionYear, ProvidentFundAmount,
        ProfessionalTaxAmount, EsiAmount, IncomeTaxAmount, LabourWelfareFundAmount, AdvanceAmount, LoanAmount,
        InstallmentAmount, FineAmount, OtherDeduction1, OtherDeduction2, OtherDeduction3, TotalDeduction
    FROM EmployeeDeduction
    WHERE (p_EmployeeId IS NULL OR EmployeeId = p_EmployeeId)
      AND (p_DeductionDetailId IS NULL OR DeductionDetailId = p_DeductionDetailId)
    ORDER BY DeductionYear DESC, DeductionMonth DESC, DeductionDetailId DESC;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDeductionInsert(IN p_DeductionId INT, IN p_EmployeeId INT,
    IN p_DeductionMonth INT, IN p_DeductionYear INT, IN p_ProvidentFundAmount DECIMAL(18, 2),
    IN p_ProfessionalTaxAmount DECIMAL(18, 2), IN p_EsiAmount DECIMAL(18, 2), IN p_IncomeTaxAmount DECIMAL(18, 2),
    IN p_LabourWelfareFundAmount DECIMAL(18, 2), IN p_AdvanceAmount DECIMAL(18, 2), IN p_LoanAmount DECIMAL(18, 2),
    IN p_InstallmentAmount DECIMAL(18, 2), IN p_FineAmount DECIMAL(18, 2), IN p_OtherDeduction1 DECIMAL(18, 2),
    IN p_OtherDeduction2 DECIMAL(18, 2), IN p_OtherDeduction3 DECIMAL(18, 2), IN p_TotalDeduction DECIMAL(18, 2))
BEGIN
    INSERT INTO EmployeeDeduction (DeductionId, EmployeeId, DeductionMonth, DeductionYear, ProvidentFundAmount,
        ProfessionalTaxAmount, EsiAmount, IncomeTaxAmount, LabourWelfareFundAmount, AdvanceAmount, LoanAmount,
        InstallmentAmount, FineAmount, OtherDeduction1, OtherDeduction2, OtherDeduction3, TotalDeduction)
    VALUES (p_DeductionId, p_EmployeeId, p_DeductionMonth, p_DeductionYear, p_ProvidentFundAmount,
        p_ProfessionalTaxAmount, p_EsiAmount, p_IncomeTaxAmount, p_LabourWelfareFundAmount, p_AdvanceAmount,
        p_LoanAmount, p_InstallmentAmount, p_FineAmount, p_OtherDeduction1, p_OtherDeduction2, p_OtherDeduction3,
        p_TotalDeduction);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDeductionUpdate(IN p_DeductionDetailId INT, IN p_DeductionId INT,
    IN p_EmployeeId INT, IN p_DeductionMonth INT, IN p_DeductionYear INT, IN p_ProvidentFundAmount DECIMAL(18, 2),
    IN p_ProfessionalTaxAmount DECIMAL(18, 2), IN p_EsiAmount DECIMAL(18, 2), IN p_IncomeTaxAmount DECIMAL(18, 2),
    IN p_LabourWelfareFundAmount DECIMAL(18, 2), IN p_AdvanceAmount DECIMAL(18, 2), IN p_LoanAmount DECIMAL(18, 2),
    IN p_InstallmentAmount DECIMAL(18, 2), IN p_FineAmount DECIMAL(18, 2), IN p_OtherDeduction1 DECIMAL(18, 2),
    IN p_OtherDeduction2 DECIMAL(18, 2), IN p_OtherDeduction3 DECIMAL(18, 2), IN p_TotalDeduction DECIMAL(18, 2))
BEGIN
    UPDATE EmployeeDeduction
    SET DeductionId = p_DeductionId, EmployeeId = p_EmployeeId, DeductionMonth = p_DeductionMonth,
        DeductionYear = p_DeductionYear, ProvidentFundAmount = p_ProvidentFundAmount,
        ProfessionalTaxAmount = p_ProfessionalTaxAmount, EsiAmount = p_EsiAmount, IncomeTaxAmount = p_IncomeTaxAmount,
        LabourWelfareFundAmount = p_LabourWelfareFundAmount, AdvanceAmount = p_AdvanceAmount, LoanAmount = p_LoanAmount,
        InstallmentAmount = p_InstallmentAmount, FineAmount = p_FineAmount, OtherDeduction1 = p_OtherDeduction1,
        OtherDeduction2 = p_OtherDeduction2, OtherDeduction3 = p_OtherDeduction3, TotalDeduction = p_TotalDeduction
    WHERE DeductionDetailId = p_DeductionDetailId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDeductionDelete(IN p_DeductionDetailId INT)
BEGIN
    DELETE FROM EmployeeDeduction WHERE DeductionDetailId = p_DeductionDetailId;
END //

DELIMITER ;
