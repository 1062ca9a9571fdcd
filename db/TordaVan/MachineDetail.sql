CREATE TABLE IF NOT EXISTS MachineDetail (
    MachineDetailId INT AUTO_INCREMENT PRIMARY KEY,
    MachineId INT NOT NULL,
    DateOfInstallation DATE NULL,
    Quantity INT NULL,
    Mrp DECIMAL(18, 2) NOT NULL,
    PurchaseRate DECIMAL(18, 2) NOT NULL,
    RateActiveDate DATE NULL,
    LatestUpdatedDate DATETIME NOT NULL,
    UnderAmcOrWarranty VARCHAR(20) NULL,
    AmcFromDate DATE NULL,
    AmcToDate DATE NULL,
    WarrantyFromDate DATE NULL,
    WarrantyToDate DATE NULL,
    UserId INT NULL
);
