CREATE TABLE IF NOT EXISTS ProfessionalTaxSlab (
    PtaxSlabId INT AUTO_INCREMENT PRIMARY KEY,
    FinancialYearId INT NOT NULL,
    FinancialMonth VARCHAR(20) NULL,
    StateId INT NOT NULL,
    SalaryFrom INT NOT NULL,
    SalaryTo INT NOT NULL,
    TaxAmount INT NOT NULL,
    UserId INT NULL
);

DELIMITER //

-- All slabs or one, with the financial year, state and country names; SalaryFroms, SalaryTos and TaxAmounts are
-- the amounts as text for display, grouped the Indian way (12,34,567).
CREATE OR REPLACE PROCEDURE udspProfessionalTaxSlabSelect(IN p_PtaxSlabId INT)
BEGIN
    SELECT pt.PtaxSlabId, pt.FinancialYearId, fy.FinancialYear, pt.FinancialMonth, pt.StateId, s.StateName,
        COALESCE(s.CountryId, 0) AS CountryId, c.CountryName, pt.SalaryFrom, pt.SalaryTo, pt.TaxAmount,
        FORMAT(pt.SalaryFrom, 0, 'en_IN') AS SalaryFroms, FORMAT(pt.SalaryTo, 0, 'en_IN') AS SalaryTos,
        FORMAT(pt.TaxAmount, 0, 'en_IN') AS TaxAmounts
    FROM ProfessionalTaxSlab pt
    LEFT JOIN FinancialYear fy ON fy.FinancialYearId = pt.FinancialYearId
    LEFT JOIN State s ON s.StateId = pt.StateId
    LEFT JOIN Country c ON c.CountryId = s.CountryId
    WHERE p_PtaxSlabId IS NULL OR pt.PtaxSlabId = p_PtaxSlabId
    ORDER BY pt.StateId, pt.FinancialYearId, pt.SalaryFrom, pt.PtaxSlabId;
END //

CREATE OR REPLACE PROCEDURE udspProfessionalTaxSlabInsert(IN p_FinancialYearId INT, IN p_FinancialMonth VARCHAR(20),
    IN p_StateId INT, IN p_SalaryFrom INT, IN p_SalaryTo INT, IN p_TaxAmount INT, IN p_UserId INT)
BEGIN
    INSERT INTO ProfessionalTaxSlab (FinancialYearId, FinancialMonth, StateId, SalaryFrom, SalaryTo, TaxAmount, UserId)
    VALUES (p_FinancialYearId, p_FinancialMonth, p_StateId, p_SalaryFrom, p_SalaryTo, p_TaxAmount, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspProfessionalTaxSlabUpdate(IN p_PtaxSlabId INT, IN p_FinancialYearId INT,
    IN p_FinancialMonth VARCHAR(20), IN p_StateId INT, IN p_SalaryFrom INT, IN p_SalaryTo INT, IN p_TaxAmount INT,
    IN p_UserId INT)
BEGIN
    UPDATE ProfessionalTaxSlab
    SET FinancialYearId = p_FinancialYearId, FinancialMonth = p_FinancialMonth, StateId = p_StateId,
        SalaryFrom = p_SalaryFrom, SalaryTo = p_SalaryTo, TaxAmount = p_TaxAmount, UserId = p_UserId
    WHERE PtaxSlabId = p_PtaxSlabId;
END //

CREATE OR REPLACE PROCEDURE udspProfessionalTaxSlabDelete(IN p_PtaxSlabId INT)
BEGIN
    DELETE FROM ProfessionalTaxSlab WHERE PtaxSlabId = p_PtaxSlabId;
END //

-- The slabs of a state, shown as "from - to : tax".
CREATE OR REPLACE PROCEDURE udspProfessionalTaxSlabDdlSelect(IN p_StateId INT)
BEGIN
    SELECT PtaxSlabId, CONCAT(SalaryFrom, ' - ', SalaryTo, ' : ', TaxAmount) AS PtaxSlab
    FROM ProfessionalTaxSlab
    WHERE StateId = p_StateId
    ORDER BY SalaryFrom, PtaxSlabId;
END //

DELIMITER ;
