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

DELIMITER //

CREATE OR REPLACE PROCEDURE udspMachinesSelect(IN p_MachineId INT)
BEGIN
    SELECT m.MachineId, m.MachineTypeId, m.MachineName, m.Manufacturer, m.ModelNo, m.MachineNo, m.ManufacturedDate,
        m.UnitPrice, m.PurchasedDate, m.InstallationDate, m.UnderWarrantyOrAmc, m.WarrantyOrAmcPeriod,
        m.WarrantyOrAmcStartDate, m.AssetCode, mt.MachineTypeName
    FROM Machines m
    LEFT JOIN MachineType mt ON mt.MachineTypeId = m.MachineTypeId
    WHERE p_MachineId IS NULL OR m.MachineId = p_MachineId
    ORDER BY m.MachineId;
END //

CREATE OR REPLACE PROCEDURE udspMachinesInsert(IN p_MachineTypeId INT, IN p_MachineName VARCHAR(200),
    IN p_Manufacturer VARCHAR(200), IN p_ModelNo VARCHAR(100), IN p_MachineNo VARCHAR(50), IN p_ManufacturedDate DATE,
    IN p_UnitPrice DECIMAL(18, 2), IN p_PurchasedDate DATE, IN p_InstallationDate DATE, IN p_UnderWarrantyOrAmc BOOLEAN,
    IN p_WarrantyOrAmcPeriod VARCHAR(100), IN p_WarrantyOrAmcStartDate DATE, IN p_AssetCode VARCHAR(50))
BEGIN
    INSERT INTO Machines (MachineTypeId, MachineName, Manufacturer, ModelNo, MachineNo, ManufacturedDate, UnitPrice,
        PurchasedDate, InstallationDate, UnderWarrantyOrAmc, WarrantyOrAmcPeriod, WarrantyOrAmcStartDate, AssetCode)
    VALUES (p_MachineTypeId, p_MachineName, p_Manufacturer, p_ModelNo, p_MachineNo, p_ManufacturedDate, p_UnitPrice,
        p_PurchasedDate, p_InstallationDate, p_UnderWarrantyOrAmc, p_WarrantyOrAmcPeriod, p_WarrantyOrAmcStartDate,
        p_AssetCode);
END //

CREATE OR REPLACE PROCEDURE udspMachinesUpdate(IN p_MachineTypeId INT, IN p_MachineId INT, IN p_MachineName VARCHAR(200),
    IN p_Manufacturer VARCHAR(200), IN p_ModelNo VARCHAR(100), IN p_MachineNo VARCHAR(50), IN p_ManufacturedDate DATE,
    IN p_UnitPrice DECIMAL(18, 2), IN p_PurchasedDate DATE, IN p_InstallationDate DATE, IN p_UnderWarrantyOrAmc BOOLEAN,
    IN p_WarrantyOrAmcPeriod VARCHAR(100), IN p_WarrantyOrAmcStartDate DATE, IN p_AssetCode VARCHAR(50))
BEGIN
    UPDATE Machines
    SET MachineTypeId = p_MachineTypeId, MachineName = p_MachineName, Manufacturer = p_Manufacturer,
        ModelNo = p_ModelNo, MachineNo = p_MachineNo, ManufacturedDate = p_ManufacturedDate, UnitPrice = p_UnitPrice,
        PurchasedDate = p_PurchasedDate, InstallationDate = p_InstallationDate,
        UnderWarrantyOrAmc = p_UnderWarrantyOrAmc, WarrantyOrAmcPeriod = p_WarrantyOrAmcPeriod,
        WarrantyOrAmcStartDate = p_WarrantyOrAmcStartDate, AssetCode = p_AssetCode
    WHERE MachineId = p_MachineId;
END //

CREATE OR REPLACE PROCEDURE udspMachinesDelete(IN p_MachineId INT)
BEGIN
    DELETE FROM Machines WHERE MachineId = p_MachineId;
END //

-- A machine without a unit price shows 0.
CREATE OR REPLACE PROCEDURE udspMachinesDdlSelect()
BEGIN
    SELECT MachineId, MachineName, COALESCE(UnitPrice, 0) AS UnitPrice FROM Machines ORDER BY MachineName;
END //

DELIMITER ;
