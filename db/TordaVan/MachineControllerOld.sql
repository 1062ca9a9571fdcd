CREATE TABLE IF NOT EXISTS Machines (
    MachineId INT AUTO_INCREMENT PRIMARY KEY,
    MachineTypeId INT NOT NULL,
    MachineName VARCHAR(200) NOT NULL,
    Manufacturer VARCHAR(200) NULL,
    ModelNo VARCHAR(100) NULL,
    MachineNo VARCHAR(50) NULL,
    ManufacturedDate DATE NULL,
    UnitPrice DECIMAL(18, 2) NULL,
    PurchasedDate DATE NULL,
    InstallationDate DATE NULL,
    UnderWarrantyOrAmc BOOLEAN NOT NULL DEFAULT FALSE,
    WarrantyOrAmcPeriod VARCHAR(100) NULL,
    WarrantyOrAmcStartDate DATE NULL,
    AssetCode VARCHAR(50) NULL
);
