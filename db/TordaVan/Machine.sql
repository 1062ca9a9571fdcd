CREATE TABLE IF NOT EXISTS Machine (
    MachineId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    VendorId INT NOT NULL,
    UnitId INT NOT NULL,
    MachineGroupId INT NOT NULL,
    MachineTypeId INT NOT NULL,
    Manufacturer VARCHAR(200) NULL,
    MachineNo VARCHAR(50) NULL,
    MachineSrlNo VARCHAR(100) NULL,
    UserId INT NULL
);
