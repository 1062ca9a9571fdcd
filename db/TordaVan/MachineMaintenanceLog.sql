-- One checking point of a machine's maintenance in a month, at a work order's site.
CREATE TABLE IF NOT EXISTS MachineMaintenanceLog (
    MaintenanceLogId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    MachineGroupId INT NOT NULL,
    MachineTypeId INT NOT NULL,
    MachineId INT NOT NULL,
    MaintenanceMonth INT NOT NULL,
    MaintenanceYear INT NOT NULL,
    CheckingPointId INT NOT NULL,
    BreakdownDetails VARCHAR(1000) NULL,
    FrequencyOfVisit VARCHAR(100) NULL,
    Status VARCHAR(100) NULL,
    UserId INT NOT NULL
);

DELIMITER //

-- Every maintenance log (no id), or the one of p_MaintenanceLogId.
CREATE OR REPLACE PROCEDURE udspM_MachineMaintenanceLogSelect(IN p_MaintenanceLogId INT)
BEGIN
    SELECT l.MaintenanceLogId, l.CompanyId, l.PartyId, p.PartyName, l.SiteId, s.SiteName, l.WorkOrderId, w.WorkOrderNo,
        l.MachineGroupId, mg.MachineGroupName, mg.MachineGroupDesc, l.MachineTypeId, mt.MachineTypeName, l.MachineId,
        m.MachineNo, l.FrequencyOfVisit, cp.CheckingPoint, l.Status, l.UserId, u.UserName, l.CheckingPointId,
        l.MaintenanceMonth, l.MaintenanceYear, l.BreakdownDetails
    FROM MachineMaintenanceLog l
    LEFT JOIN Party p ON p.PartyId = l.PartyId
    LEFT JOIN Site s ON s.SiteId = l.SiteId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = l.WorkOrderId
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = l.MachineGroupId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = l.MachineTypeId
    LEFT JOIN Machine m ON m.MachineId = l.MachineId
    LEFT JOIN CheckingPoint cp ON cp.CheckingPointId = l.CheckingPointId
    LEFT JOIN Users u ON u.UserId = l.UserId
    WHERE p_MaintenanceLogId IS NULL OR l.MaintenanceLogId = p_MaintenanceLogId
    ORDER BY l.MaintenanceYear DESC, l.MaintenanceMonth DESC, l.MaintenanceLogId DESC;
END //

-- The maintenance logs of a company (all companies with 0), newest month first.
CREATE OR REPLACE PROCEDURE udspMachineMaintenanceLogListSelect(IN p_CompanyId INT)
BEGIN
    SELECT l.MaintenanceLogId, l.CompanyId, c.CompanyName, l.PartyId, p.PartyName, l.SiteId, s.SiteName,
        l.WorkOrderId, w.WorkOrderNo, l.MachineTypeId, mt.MachineTypeName, l.MachineGroupId, mg.MachineGroupName,
        l.MachineId, CONCAT_WS(' - ', mmt.MachineTypeName, m.Manufacturer, m.MachineNo) AS MachineName,
        l.MaintenanceMonth, l.MaintenanceYear, l.FrequencyOfVisit, l.CheckingPointId, cp.CheckingPoint,
        cp.CheckingPointFor, l.Status, l.BreakdownDetails, l.UserId, u.UserName
    FROM MachineMaintenanceLog l
    LEFT JOIN Company c ON c.CompanyId = l.CompanyId
    LEFT JOIN Party p ON p.PartyId = l.PartyId
    LEFT JOIN Site s ON s.SiteId = l.SiteId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = l.WorkOrderId
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = l.MachineGroupId
    LEFT JOIN MachineType mt ON mt.MachineTypeId = l.MachineTypeId
    LEFT JOIN Machine m ON m.MachineId = l.MachineId
    LEFT JOIN MachineType mmt ON mmt.MachineTypeId = m.MachineTypeId
    LEFT JOIN CheckingPoint cp ON cp.CheckingPointId = l.CheckingPointId
    LEFT JOIN Users u ON u.UserId = l.UserId
    WHERE IFNULL(p_CompanyId, 0) = 0 OR l.CompanyId = p_CompanyId
    ORDER BY l.MaintenanceYear DESC, l.MaintenanceMonth DESC, l.MaintenanceLogId DESC;
END //

CREATE OR REPLACE PROCEDURE udspM_MachineMaintenanceLogInsert(IN p_CompanyId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_MachineGroupId INT, IN p_MachineTypeId INT, IN p_MachineId INT, IN p_MaintenanceMonth INT,
    IN p_MaintenanceYear INT, IN p_CheckingPointId INT, IN p_BreakdownDetails VARCHAR(1000),
    IN p_FrequencyOfVisit VARCHAR(100), IN p_Status VARCHAR(100), IN p_UserId INT)
BEGIN
    INSERT INTO MachineMaintenanceLog (CompanyId, PartyId, SiteId, WorkOrderId, MachineGroupId, MachineTypeId, MachineId,
        MaintenanceMonth, MaintenanceYear, CheckingPointId, BreakdownDetails, FrequencyOfVisit, Status, UserId)
    VALUES (p_CompanyId, p_PartyId, p_SiteId, p_WorkOrderId, p_MachineGroupId, p_MachineTypeId, p_MachineId,
        p_MaintenanceMonth, p_MaintenanceYear, p_CheckingPointId, p_BreakdownDetails, p_FrequencyOfVisit, p_Status,
        p_UserId);
END //

DELIMITER ;
