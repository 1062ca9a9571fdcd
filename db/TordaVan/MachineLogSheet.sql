-- A machine's working on a day at a work order's site, as its operator logs it.
CREATE TABLE IF NOT EXISTS MachineLogSheet (
    LogId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    AreaName VARCHAR(200) NULL,
    MachineGroupId INT NOT NULL,
    MachineTypeId INT NOT NULL,
    MachineId INT NOT NULL,
    LogDate DATE NOT NULL,
    MachineStartTime DATETIME NOT NULL,
    MachineEndTime DATETIME NOT NULL,
    OperatingHours DECIMAL(18, 2) NOT NULL,
    OperatedBy VARCHAR(200) NOT NULL,
    Status VARCHAR(100) NULL,
    Remarks VARCHAR(500) NULL,
    HandedOverTo VARCHAR(200) NULL,
    UserId INT NOT NULL
);

DELIMITER //

-- Every log sheet, newest first.
CREATE OR REPLACE PROCEDURE udspMachineLogSheetSelect()
BEGIN
    SELECT l.LogId, l.CompanyId, l.PartyId, p.PartyName, l.SiteId, s.SiteName, l.WorkOrderId, w.WorkOrderNo,
        l.MachineGroupId, mg.MachineGroupName, mg.MachineGroupDesc, l.MachineTypeId, mt.MachineTypeName, l.MachineId,
        m.MachineNo, l.OperatingHours, l.OperatedBy, l.Status, l.UserId, u.UserName, l.Remarks, l.HandedOverTo,
        l.LogDate, l.MachineStartTime, l.MachineEndTime, l.AreaName
    FROM MachineLogSheet l
    LEFT JOIN Party p ON p.PartyId = l.PartyId
    LEFT JOIN Site s ON s.SiteId = l.SiteId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = l.WorkOrderId
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = l.MachineGroupId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = l.MachineTypeId
    LEFT JOIN Machine m ON m.MachineId = l.MachineId
    LEFT JOIN Users u ON u.UserId = l.UserId
    ORDER BY l.LogDate DESC, l.MachineStartTime DESC, l.LogId DESC;
END //

-- The log sheets of a company (all companies with 0), newest first.
CREATE OR REPLACE PROCEDURE udspMachineLogSheetListSelect(IN p_CompanyId INT)
BEGIN
    SELECT l.LogId, l.CompanyId, c.CompanyName, l.PartyId, p.PartyName, l.SiteId, s.SiteName, l.AreaName,
        l.WorkOrderId, w.WorkOrderNo, l.MachineGroupId, mg.MachineGroupName, l.MachineTypeId, mt.MachineTypeName,
        l.MachineId, CONCAT_WS(' - ', mmt.MachineTypeName, m.Manufacturer, m.MachineNo) AS MachineName,
        l.LogDate, l.MachineStartTime, l.MachineEndTime, l.OperatingHours, l.OperatedBy, l.Status, l.Remarks,
        l.HandedOverTo, l.UserId, u.UserName,
        DATE_FORMAT(l.LogDate, '%d/%m/%Y') AS LogDateString,
        DATE_FORMAT(l.MachineStartTime, '%d/%m/%Y %H:%i') AS MachineStartTimeString,
        DATE_FORMAT(l.MachineEndTime, '%d/%m/%Y %H:%i') AS MachineEndTimeString
    FROM MachineLogSheet l
    LEFT JOIN Company c ON c.CompanyId = l.CompanyId
    LEFT JOIN Party p ON p.PartyId = l.PartyId
    LEFT JOIN Site s ON s.SiteId = l.SiteId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = l.WorkOrderId
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = l.MachineGroupId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = l.MachineTypeId
    LEFT JOIN Machine m ON m.MachineId = l.MachineId
    LEFT JOIN MachineType mmt ON mmt.MachineTypeId = m.MachineTypeId
    LEFT JOIN Users u ON u.UserId = l.UserId
    WHERE IFNULL(p_CompanyId, 0) = 0 OR l.CompanyId = p_CompanyId
    ORDER BY l.LogDate DESC, l.MachineStartTime DESC, l.LogId DESC;
END //

CREATE OR REPLACE PROCEDURE udspMachineLogSheetInsert(IN p_CompanyId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_MachineGroupId INT, IN p_MachineTypeId INT, IN p_MachineId INT, IN p_LogDate DATE,
    IN p_MachineStartTime DATETIME, IN p_MachineEndTime DATETIME, IN p_OperatingHours DECIMAL(18, 2),
    IN p_OperatedBy VARCHAR(200), IN p_Status VARCHAR(100), IN p_Remarks VARCHAR(500), IN p_HandedOverTo VARCHAR(200),
    IN p_AreaName VARCHAR(200), IN p_UserId INT)
BEGIN
    INSERT INTO MachineLogSheet (CompanyId, PartyId, SiteId, WorkOrderId, AreaName, MachineGroupId, MachineTypeId,
        MachineId, LogDate, MachineStartTime, MachineEndTime, OperatingHours, OperatedBy, Status, Remarks, HandedOverTo,
        UserId)
    VALUES (p_CompanyId, p_PartyId, p_SiteId, p_WorkOrderId, p_AreaName, p_MachineGroupId, p_MachineTypeId, p_MachineId,
        p_LogDate, p_MachineStartTime, p_MachineEndTime, p_OperatingHours, p_OperatedBy, p_Status, p_Remarks,
        p_HandedOverTo, p_UserId);
END //

DELIMITER ;
