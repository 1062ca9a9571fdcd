CREATE TABLE IF NOT EXISTS MaterialAndMachineRequisition (
    RequisitionId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    RequisitionNo VARCHAR(100) NOT NULL,
    RequisitionDate DATE NOT NULL,
    TotalBudget DECIMAL(18, 2) NULL,
    GoodsBudget DECIMAL(18, 2) NULL,
    MachineryBudget DECIMAL(18, 2) NULL,
    RequisitionClose BOOLEAN NULL,
    UserId INT NULL
);

DELIMITER //

-- The requisitions of a company (p_CompanyId; all companies with 0), or the one of p_RequisitionId;
-- GoodsAmount and MachineryAmount add up its details (machines are machinery, every other item goods).
CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionSelect(IN p_CompanyId INT, IN p_RequisitionId INT)
BEGIN
    SELECT r.RequisitionId, r.CompanyId, r.PartyId, r.SiteId, r.WorkOrderId, r.RequisitionNo, r.RequisitionDate,
        DATE_FORMAT(r.RequisitionDate, '%d/%m/%Y') AS RequisitionDateString, r.TotalBudget, r.GoodsBudget,
        r.MachineryBudget, r.RequisitionClose, c.CompanyName, p.PartyName, s.SiteName, w.WorkOrderNo,
        (SELECT SUM(d.Amount) FROM MaterialAndMachineRequisitionDetail d
            WHERE d.RequisitionId = r.RequisitionId AND d.MachineId IS NULL) AS GoodsAmount,
        (SELECT SUM(d.Amount) FROM MaterialAndMachineRequisitionDetail d
            WHERE d.RequisitionId = r.RequisitionId AND d.MachineId IS NOT NULL) AS MachineryAmount
    FROM MaterialAndMachineRequisition r
    LEFT JOIN Company c ON c.CompanyId = r.CompanyId
    LEFT JOIN Party p ON p.PartyId = r.PartyId
    LEFT JOIN Site s ON s.SiteId = r.SiteId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = r.WorkOrderId
    WHERE (IFNULL(p_CompanyId, 0) = 0 OR r.CompanyId = p_CompanyId)
        AND (p_RequisitionId IS NULL OR r.RequisitionId = p_RequisitionId)
    ORDER BY r.RequisitionDate DESC, r.RequisitionId DESC;
END //

-- Gives the new requisition's id (the controller then adds its details).
CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionInsert(IN p_CompanyId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_RequisitionNo VARCHAR(100), IN p_RequisitionDate DATE, IN p_TotalBudget DECIMAL(18, 2),
    IN p_GoodsBudget DECIMAL(18, 2), IN p_MachineryBudget DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    INSERT INTO MaterialAndMachineRequisition (CompanyId, PartyId, SiteId, WorkOrderId, RequisitionNo, RequisitionDate,
        TotalBudget, GoodsBudget, MachineryBudget, RequisitionClose, UserId)
    VALUES (p_CompanyId, p_PartyId, p_SiteId, p_WorkOrderId, p_RequisitionNo, p_RequisitionDate, p_TotalBudget,
        p_GoodsBudget, p_MachineryBudget, FALSE, p_UserId);
    SELECT LAST_INSERT_ID() AS RequisitionId;
END //

CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionUpdate(IN p_RequisitionId INT, IN p_CompanyId INT,
    IN p_PartyId INT, IN p_SiteId INT, IN p_WorkOrderId INT, IN p_RequisitionNo VARCHAR(100), IN p_RequisitionDate DATE,
    IN p_TotalBudget DECIMAL(18, 2), IN p_GoodsBudget DECIMAL(18, 2), IN p_MachineryBudget DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    UPDATE MaterialAndMachineRequisition
    SET CompanyId = p_CompanyId, PartyId = p_PartyId, SiteId = p_SiteId, WorkOrderId = p_WorkOrderId,
        RequisitionNo = p_RequisitionNo, RequisitionDate = p_RequisitionDate, TotalBudget = p_TotalBudget,
        GoodsBudget = p_GoodsBudget, MachineryBudget = p_MachineryBudget, UserId = p_UserId
    WHERE RequisitionId = p_RequisitionId;
END //

CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDelete(IN p_RequisitionId INT)
BEGIN
    DELETE FROM MaterialAndMachineRequisitionDetail WHERE RequisitionId = p_RequisitionId;
    DELETE FROM MaterialAndMachineRequisition WHERE RequisitionId = p_RequisitionId;
END //

-- The open requisitions of a work order.
CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDdlSelect(IN p_WorkOrderId INT)
BEGIN
    SELECT RequisitionId, RequisitionNo
    FROM MaterialAndMachineRequisition
    WHERE WorkOrderId = p_WorkOrderId AND NOT IFNULL(RequisitionClose, FALSE)
    ORDER BY RequisitionDate, RequisitionId;
END //

DELIMITER ;
