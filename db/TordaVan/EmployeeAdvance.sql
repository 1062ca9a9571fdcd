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
