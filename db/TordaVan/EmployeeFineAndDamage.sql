CREATE TABLE IF NOT EXISTS EmployeeFineAndDamage (
    FineAndDamageId INT AUTO_INCREMENT PRIMARY KEY,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    EmployeeId INT NOT NULL,
    Activity VARCHAR(200) NULL,
    ReasonGiven VARCHAR(500) NULL,
    Reason VARCHAR(500) NULL,
    PersonName VARCHAR(200) NULL,
    FineAndDamageAmount DECIMAL(18, 2) NOT NULL,
    NoOfInstallments INT NOT NULL,
    FineAndDamageRealisationDate DATE NOT NULL,
    Remarks VARCHAR(500) NULL,
    RemainingAmount DECIMAL(18, 2) NULL,
    Type VARCHAR(50) NULL
);
