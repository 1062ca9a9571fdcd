CREATE TABLE IF NOT EXISTS MachineType (
    MachineTypeId INT AUTO_INCREMENT PRIMARY KEY,
    MachineGroupId INT NOT NULL,
    MachineTypeName VARCHAR(100) NOT NULL,
    UserId INT NULL
);
