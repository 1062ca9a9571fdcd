CREATE TABLE IF NOT EXISTS MachineGroup (
    MachineGroupId INT AUTO_INCREMENT PRIMARY KEY,
    MachineGroupName VARCHAR(100) NOT NULL,
    MachineGroupDesc VARCHAR(500) NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspMachineGroupSelect(IN p_MachineGroupId INT)
BEGIN
    SELECT MachineGroupId, MachineGroupName, MachineGroupDesc
    FROM MachineGroup
    WHERE p_MachineGroupId IS NULL OR MachineGroupId = p_MachineGroupId
    ORDER BY MachineGroupId;
END //

CREATE OR REPLACE PROCEDURE udspMachineGroupInsert(IN p_MachineGroupName VARCHAR(100), IN p_MachineGroupDesc VARCHAR(500),
    IN p_UserId INT)
BEGIN
    INSERT INTO MachineGroup (MachineGroupName, MachineGroupDesc, UserId)
    VALUES (p_MachineGroupName, p_MachineGroupDesc, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspMachineGroupUpdate(IN p_MachineGroupId INT, IN p_MachineGroupName VARCHAR(100),
    IN p_MachineGroupDesc VARCHAR(500), IN p_UserId INT)
BEGIN
    UPDATE MachineGroup
    SET MachineGroupName = p_MachineGroupName, MachineGroupDesc = p_MachineGroupDesc, UserId = p_UserId
    WHERE MachineGroupId = p_MachineGroupId;
END //

CREATE OR REPLACE PROCEDURE udspMachineGroupDelete(IN p_MachineGroupId INT)
BEGIN
    DELETE FROM MachineGroup WHERE MachineGroupId = p_MachineGroupId;
END //

-- The drop-down shows each group by its description.
CREATE OR REPLACE PROCEDURE udspMachineGroupDdlSelect()
BEGIN
    SELECT MachineGroupId, MachineGroupDesc FROM MachineGroup ORDER BY MachineGroupDesc;
END //

DELIMITER ;
