CREATE TABLE IF NOT EXISTS MachineGroup (
    MachineGroupId INT AUTO_INCREMENT PRIMARY KEY,
    MachineGroupName VARCHAR(100) NOT NULL,
    MachineGroupDesc VARCHAR(500) NULL,
    UserId INT NULL
);
