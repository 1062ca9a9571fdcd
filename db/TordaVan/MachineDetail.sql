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

DELIMITER //

-- The details of a machine (by machine) or one detail (by id), with the dates also as dd/mm/yyyy text, the machine's
-- name (as in udspMachineDdlSelect), number and serial number.
CREATE OR REPLACE PROCEDURE udspMachineDetailSelect(IN p_MachineId INT, IN p_MachineDetailId INT)
BEGIN
    SELECT md.MachineDetailId, md.MachineId, md.DateOfInstallation, md.Quantity, md.Mrp, md.PurchaseRate,
        md.RateActiveDate, md.LatestUpdatedDate, md.UnderAmcOrWarranty, md.AmcFromDate, md.AmcToDate,
        md.WarrantyFromDate, md.WarrantyToDate,
        DATE_FORMAT(md.DateOfInstallation, '%d/%m/%Y') AS DateOfInstallationString,
        DATE_FORMAT(md.RateActiveDate, '%d/%m/%Y') AS RateActiveDateString,
        DATE_FORMAT(md.LatestUpdatedDate, '%d/%m/%Y') AS LatestUpdatedDateString,
        DATE_FORMAT(md.AmcFromDate, '%d/%m/%Y') AS AmcFromDateString,
        DATE_FORMAT(md.AmcToDate, '%d/%m/%Y') AS AmcToDateString,
        DATE_FORMAT(md.WarrantyFromDate, '%d/%m/%Y') AS WarrantyFromDateString,
        DATE_FORMAT(md.WarrantyToDate, '%d/%m/%Y') AS WarrantyToDateString,
        CONCAT_WS(' - ', mt.MachineTypeName, m.Manufacturer, m.MachineNo) AS MachineName,
        m.MachineNo, m.MachineSrlNo
    FROM MachineDetail md
    LEFT JOIN Machine m ON m.MachineId = md.MachineId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = m.MachineTypeId
    WHERE (p_MachineId IS NULL OR md.MachineId = p_MachineId)
        AND (p_MachineDetailId IS NULL OR md.MachineDetailId = p_MachineDetailId)
    ORDER BY md.MachineDetailId;
END //

CREATE OR REPLACE PROCEDURE udspMachineDetailInsert(IN p_MachineId INT, IN p_Quantity INT, IN p_Mrp DECIMAL(18, 2),
    IN p_PurchaseRate DECIMAL(18, 2), IN p_RateActiveDate DATE, IN p_UserId INT)
BEGIN
    INSERT INTO MachineDetail (MachineId, Quantity, Mrp, PurchaseRate, RateActiveDate, LatestUpdatedDate, UserId)
    VALUES (p_MachineId, p_Quantity, p_Mrp, p_PurchaseRate, p_RateActiveDate, NOW(), p_UserId);
END //

-- Quantity, MRP and rates of a detail.
CREATE OR REPLACE PROCEDURE udspMachineDetailMPRUpdate(IN p_MachineDetailId INT, IN p_MachineId INT, IN p_Quantity INT,
    IN p_Mrp DECIMAL(18, 2), IN p_PurchaseRate DECIMAL(18, 2), IN p_RateActiveDate DATE, IN p_UserId INT)
BEGIN
    UPDATE MachineDetail
    SET MachineId = p_MachineId, Quantity = p_Quantity, Mrp = p_Mrp, PurchaseRate = p_PurchaseRate,
        RateActiveDate = p_RateActiveDate, LatestUpdatedDate = NOW(), UserId = p_UserId
    WHERE MachineDetailId = p_MachineDetailId;
END //

-- Installation, AMC and warranty of a detail; the number and serial number go to its machine.
CREATE OR REPLACE PROCEDURE udspMachineDetailUpdate(IN p_MachineDetailId INT, IN p_MachineId INT,
    IN p_MachineNo VARCHAR(50), IN p_MachineSrlNo VARCHAR(100), IN p_DateOfInstallation DATE,
    IN p_UnderAmcOrWarranty VARCHAR(20), IN p_AmcFromDate DATE, IN p_AmcToDate DATE, IN p_WarrantyFromDate DATE,
    IN p_WarrantyToDate DATE, IN p_UserId INT)
BEGIN
    UPDATE MachineDetail
    SET MachineId = p_MachineId, DateOfInstallation = p_DateOfInstallation, UnderAmcOrWarranty = p_UnderAmcOrWarranty,
        AmcFromDate = p_AmcFromDate, AmcToDate = p_AmcToDate, WarrantyFromDate = p_WarrantyFromDate,
        WarrantyToDate = p_WarrantyToDate, LatestUpdatedDate = NOW(), UserId = p_UserId
    WHERE MachineDetailId = p_MachineDetailId;
    UPDATE Machine
    SET MachineNo = p_MachineNo, MachineSrlNo = p_MachineSrlNo, UserId = p_UserId
    WHERE MachineId = p_MachineId;
END //

CREATE OR REPLACE PROCEDURE udspMachineDetailDelete(IN p_MachineDetailId INT)
BEGIN
    DELETE FROM MachineDetail WHERE MachineDetailId = p_MachineDetailId;
END //

DELIMITER ;
