CREATE TABLE IF NOT EXISTS MachineType (
    MachineTypeId INT AUTO_INCREMENT PRIMARY KEY,
    MachineGroupId INT NOT NULL,
    MachineTypeName VARCHAR(100) NOT NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspMachineTypeSelect(IN p_MachineTypeId INT)
BEGIN
    SELECT mt.MachineTypeId, mt.MachineGroupId, mt.MachineTypeName, mg.MachineGroupName, mg.MachineGroupDesc
    FROM MachineType mt
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = mt.MachineGroupId
    WHERE p_MachineTypeId IS NULL OR mt.MachineTypeId = p_MachineTypeId
    ORDER BY mt.MachineTypeId;
END //

CREATE OR REPLACE PROCEDURE udspMachineTypeInsert(IN p_MachineGroupId INT, IN p_MachineTypeName VARCHAR(100), IN p_UserId INT)
BEGIN
    INSERT INTO MachineType (MachineGroupId, MachineTypeName, UserId)
    VALUES (p_MachineGroupId, p_MachineTypeName, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspMachineTypeUpdate(IN p_MachineTypeId INT, IN p_MachineGroupId INT,
    IN p_MachineTypeName VARCHAR(100), IN p_UserId INT)
BEGIN
    UPDATE MachineType
    SET MachineGroupId = p_MachineGroupId, MachineTypeName = p_MachineTypeName, UserId = p_UserId
    WHERE MachineTypeId = p_MachineTypeId;
END //

CREATE OR REPLACE PROCEDURE udspMachineTypeDelete(IN p_MachineTypeId INT)
BEGIN
    DELETE FROM MachineType WHERE MachineTypeId = p_MachineTypeId;
END //

CREATE OR REPLACE PROCEDURE udspMachineTypeDdlSelect(IN p_MachineGroupId INT)
BEGIN
    SELECT MachineTypeId, MachineTypeName
    FROM MachineType
    WHERE MachineGroupId = p_MachineGroupId
    ORDER BY MachineTypeName;
END //

DELIMITER ;
