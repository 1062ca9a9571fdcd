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
