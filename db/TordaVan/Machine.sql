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

DELIMITER //

-- List (by company) and details (by machine). A machine's number and serial number are set with its details
-- (udspMachineDetailUpdate); DetailCount is the number of its detail rows (FLOOR of a DECIMAL gives an INT column).
CREATE OR REPLACE PROCEDURE udspMachineSelect(IN p_CompanyId INT, IN p_MachineId INT)
BEGIN
    SELECT m.MachineId, m.CompanyId, m.VendorId, m.UnitId, m.MachineGroupId, m.MachineTypeId, m.Manufacturer,
        m.MachineNo, m.MachineSrlNo, mg.MachineGroupName, mt.MachineTypeName, c.CompanyName, u.UnitName,
        FLOOR(CAST((SELECT COUNT(*) FROM MachineDetail md WHERE md.MachineId = m.MachineId) AS DECIMAL(9, 0))) AS DetailCount,
        p.PartyName AS VendorName
    FROM Machine m
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = m.MachineGroupId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = m.MachineTypeId
    LEFT JOIN Company c ON c.CompanyId = m.CompanyId
    LEFT JOIN UnitOfMeasurement u ON u.UnitId = m.UnitId
    LEFT JOIN Party p ON p.PartyId = m.VendorId
    WHERE (p_CompanyId IS NULL OR m.CompanyId = p_CompanyId)
        AND (p_MachineId IS NULL OR m.MachineId = p_MachineId)
    ORDER BY m.MachineId;
END //

CREATE OR REPLACE PROCEDURE udspMachineInsert(IN p_CompanyId INT, IN p_VendorId INT, IN p_UnitId INT,
    IN p_MachineGroupId INT, IN p_MachineTypeId INT, IN p_Manufacturer VARCHAR(200), IN p_UserId INT)
BEGIN
    INSERT INTO Machine (CompanyId, VendorId, UnitId, MachineGroupId, MachineTypeId, Manufacturer, UserId)
    VALUES (p_CompanyId, p_VendorId, p_UnitId, p_MachineGroupId, p_MachineTypeId, p_Manufacturer, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspMachineUpdate(IN p_MachineId INT, IN p_CompanyId INT, IN p_VendorId INT, IN p_UnitId INT,
    IN p_MachineGroupId INT, IN p_MachineTypeId INT, IN p_Manufacturer VARCHAR(200), IN p_UserId INT)
BEGIN
    UPDATE Machine
    SET CompanyId = p_CompanyId, VendorId = p_VendorId, UnitId = p_UnitId, MachineGroupId = p_MachineGroupId,
        MachineTypeId = p_MachineTypeId, Manufacturer = p_Manufacturer, UserId = p_UserId
    WHERE MachineId = p_MachineId;
END //

CREATE OR REPLACE PROCEDURE udspMachineDelete(IN p_MachineId INT)
BEGIN
    DELETE FROM Machine WHERE MachineId = p_MachineId;
END //

-- The machines of a company and type, named by type, manufacturer and number, with the rates of their latest
-- detail (latest rate-active date, then latest entered); a machine without details has no MRP and a rate of 0.
CREATE OR REPLACE PROCEDURE udspMachineDdlSelect(IN p_CompanyId INT, IN p_MachineTypeId INT)
BEGIN
    SELECT m.MachineId, CONCAT_WS(' - ', mt.MachineTypeName, m.Manufacturer, m.MachineNo) AS MachineName,
        md.Mrp, COALESCE(md.PurchaseRate, 0) AS PurchaseRate, u.UnitName, m.UnitId
    FROM Machine m
    LEFT JOIN MachineType mt ON mt.MachineTypeId = m.MachineTypeId
    LEFT JOIN UnitOfMeasurement u ON u.UnitId = m.UnitId
    LEFT JOIN MachineDetail md ON md.MachineDetailId = (
        SELECT d.MachineDetailId FROM MachineDetail d
        WHERE d.MachineId = m.MachineId
        ORDER BY d.RateActiveDate DESC, d.MachineDetailId DESC
        LIMIT 1)
    WHERE m.CompanyId = p_CompanyId AND m.MachineTypeId = p_MachineTypeId
    ORDER BY MachineName;
END //

DELIMITER ;
