-- The goods and machinery budgeted for a work order, one row an item (a consumable, machine, spare part or
-- accessory); TotalBudget is the budget of all the rows of the work order's type.
CREATE TABLE IF NOT EXISTS WorkOrderGoodsAndMachinery (
    GoodsMachineryId INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderId INT NOT NULL,
    WorkOrderTypeId INT NOT NULL,
    ItemTypeId INT NULL,
    ConsumableId INT NULL,
    MachineId INT NULL,
    SparePartsId INT NULL,
    AccessoryId INT NULL,
    UnitRate DECIMAL(18, 2) NULL,
    Quantity INT NULL,
    UnitOfMeasurementId INT NULL,
    Amount DECIMAL(18, 2) NULL,
    TotalBudget DECIMAL(18, 2) NULL,
    IsAmendment BOOLEAN NOT NULL DEFAULT FALSE,
    Remarks VARCHAR(500) NULL,
    UserId INT NULL
);

DELIMITER //

-- The purchase rate of an item in force on a day (the latest one when the day is NULL), from its rate history.
CREATE OR REPLACE FUNCTION ItemPurchaseRate(p_ConsumableId INT, p_MachineId INT, p_SparePartsId INT,
    p_AccessoryId INT, p_OnDate DATE) RETURNS DECIMAL(18, 2)
    READS SQL DATA
BEGIN
    IF p_MachineId IS NOT NULL THEN
        RETURN (SELECT PurchaseRate FROM MachineDetail
            WHERE MachineId = p_MachineId AND (p_OnDate IS NULL OR IFNULL(RateActiveDate, p_OnDate) <= p_OnDate)
            ORDER BY RateActiveDate DESC, MachineDetailId DESC LIMIT 1);
    ELSEIF p_ConsumableId IS NOT NULL THEN
        RETURN (SELECT PurchaseRate FROM ConsumableDetail
            WHERE ConsumableId = p_ConsumableId AND (p_OnDate IS NULL OR IFNULL(RateActiveDate, p_OnDate) <= p_OnDate)
            ORDER BY RateActiveDate DESC, ConsumableDetailId DESC LIMIT 1);
    ELSEIF p_SparePartsId IS NOT NULL THEN
        RETURN (SELECT PurchaseRate FROM SparePartsDetail
            WHERE SparePartsId = p_SparePartsId AND (p_OnDate IS NULL OR IFNULL(RateActiveDate, p_OnDate) <= p_OnDate)
            ORDER BY RateActiveDate DESC, SparePartsDetailId DESC LIMIT 1);
    ELSEIF p_AccessoryId IS NOT NULL THEN
        RETURN (SELECT PurchaseRate FROM AccessoriesDetail
            WHERE AccessoryId = p_AccessoryId AND (p_OnDate IS NULL OR IFNULL(RateActiveDate, p_OnDate) <= p_OnDate)
            ORDER BY RateActiveDate DESC, AccessoryDetailId DESC LIMIT 1);
    END IF;
    RETURN NULL;
END //

-- One procedure, three readers (columns for all of them):
--   p_GoodsMachineryId: that row;
--   p_WorkOrderId and p_WorkOrderTypeId: the budget of that type of the work order (every type with 0);
--   p_WorkOrderId and p_RequisitionDate: every row of the work order, to requisition on that day: the purchase rate
--     in force that day, the goods and machinery budgets, and the work order's requisition of that day, if any.
CREATE OR REPLACE PROCEDURE udspWorkOrderGoodsAndMachineriesSelect(IN p_GoodsMachineryId INT, IN p_WorkOrderId INT,
    IN p_WorkOrderTypeId INT, IN p_RequisitionDate DATE)
BEGIN
    DECLARE v_RequisitionId INT;
    DECLARE v_RequisitionNo VARCHAR(100);
    DECLARE v_DetailsCount INT DEFAULT 0;
    DECLARE v_GoodsTotalBudget DECIMAL(18, 2);
    DECLARE v_MachineriesTotalBudget DECIMAL(18, 2);

    IF p_RequisitionDate IS NOT NULL THEN
        SELECT RequisitionId, RequisitionNo INTO v_RequisitionId, v_RequisitionNo
        FROM MaterialAndMachineRequisition
        WHERE WorkOrderId = p_WorkOrderId AND RequisitionDate = p_RequisitionDate
        ORDER BY RequisitionId DESC LIMIT 1;
        SELECT COUNT(*) INTO v_DetailsCount FROM MaterialAndMachineRequisitionDetail WHERE RequisitionId = v_RequisitionId;
    END IF;
    SELECT MAX(CASE WHEN MachineId IS NULL THEN TotalBudget END), MAX(CASE WHEN MachineId IS NOT NULL THEN TotalBudget END)
    INTO v_GoodsTotalBudget, v_MachineriesTotalBudget
    FROM WorkOrderGoodsAndMachinery
    WHERE WorkOrderId = p_WorkOrderId;

    SELECT g.GoodsMachineryId, g.WorkOrderId, g.WorkOrderTypeId, wt.WorkOrderTypeName, w.WorkOrderNo, s.SiteName,
        ws.PayType, g.ItemTypeId, it.ItemTypeName, g.ConsumableId, g.MachineId, g.SparePartsId, g.AccessoryId,
        COALESCE(g.ConsumableId, g.MachineId, g.SparePartsId, g.AccessoryId) AS ItemId,
        COALESCE(c.ConsumableName, CONCAT_WS(' - ', mmt.MachineTypeName, m.Manufacturer, m.MachineNo),
            sp.SparePartsName, a.AccessoryName) AS ItemName,
        g.UnitRate, g.Quantity, g.Quantity AS RequiredQuantity, g.UnitOfMeasurementId, u.UnitName, g.Amount,
        g.TotalBudget, g.IsAmendment, g.Remarks,
        ItemPurchaseRate(g.ConsumableId, g.MachineId, g.SparePartsId, g.AccessoryId, NULL) AS LatestRate,
        ItemPurchaseRate(g.ConsumableId, g.MachineId, g.SparePartsId, g.AccessoryId, p_RequisitionDate) AS PurchaseRate,
        COALESCE(m.MachineGroupId, sp.MachineGroupId, a.MachineGroupId) AS MachineGroupId, mg.MachineGroupName AS MachineGroup,
        COALESCE(m.MachineTypeId, sp.MachineTypeId, a.MachineTypeId) AS MachineTypeId, mt.MachineTypeName AS MachineType,
        c.StockGroupId, sg.StockGroupName AS StockGroup,
        v_GoodsTotalBudget AS GoodsTotalBudget, v_MachineriesTotalBudget AS MachineriesTotalBudget,
        v_RequisitionNo AS RequisitionNo, v_DetailsCount AS DetailsCount
    FROM WorkOrderGoodsAndMachinery g
    LEFT JOIN WorkOrder w ON w.WorkOrderId = g.WorkOrderId
    LEFT JOIN Site s ON s.SiteId = w.SiteId
    LEFT JOIN WorkOrderType wt ON wt.WorkOrderTypeId = g.WorkOrderTypeId
    LEFT JOIN WorkOrderService ws ON ws.ServiceId = (SELECT MIN(x.ServiceId) FROM WorkOrderService x
        WHERE x.WorkOrderId = g.WorkOrderId AND x.WorkOrderTypeId = g.WorkOrderTypeId)
    LEFT JOIN ItemType it ON it.ItemTypeId = g.ItemTypeId
    LEFT JOIN Consumable c ON c.ConsumableId = g.ConsumableId
    LEFT JOIN StockGroup sg ON sg.StockGroupId = c.StockGroupId
    LEFT JOIN Machine m ON m.MachineId = g.MachineId
    LEFT JOIN MachineType mmt ON mmt.MachineTypeId = m.MachineTypeId
    LEFT JOIN SpareParts sp ON sp.SparePartsId = g.SparePartsId
    LEFT JOIN Accessories a ON a.AccessoryId = g.AccessoryId
    LEFT JOIN MachineGroup mg ON mg.MachineGroupId = COALESCE(m.MachineGroupId, sp.MachineGroupId, a.MachineGroupId)
    LEFT JOIN MachineType mt ON mt.MachineTypeId = COALESCE(m.MachineTypeId, sp.MachineTypeId, a.MachineTypeId)
    LEFT JOIN UnitOfMeasurement u ON u.UnitId = g.UnitOfMeasurementId
    WHERE (p_GoodsMachineryId IS NULL OR g.GoodsMachineryId = p_GoodsMachineryId)
        AND (p_WorkOrderId IS NULL OR g.WorkOrderId = p_WorkOrderId)
        AND (IFNULL(p_WorkOrderTypeId, 0) = 0 OR g.WorkOrderTypeId = p_WorkOrderTypeId)
    ORDER BY g.WorkOrderTypeId, g.GoodsMachineryId;
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderGoodsAndMachineriesInsert(IN p_WorkOrderId INT, IN p_WorkOrderTypeId INT,
    IN p_ItemTypeId INT, IN p_ConsumableId INT, IN p_MachineId INT, IN p_SparePartsId INT, IN p_AccessoryId INT,
    IN p_UnitRate DECIMAL(18, 2), IN p_Quantity INT, IN p_UnitOfMeasurementId INT, IN p_Amount DECIMAL(18, 2),
    IN p_TotalBudget DECIMAL(18, 2), IN p_IsAmendment BOOLEAN, IN p_Remarks VARCHAR(500), IN p_UserId INT)
BEGIN
    INSERT INTO WorkOrderGoodsAndMachinery (WorkOrderId, WorkOrderTypeId, ItemTypeId, ConsumableId, MachineId,
        SparePartsId, AccessoryId, UnitRate, Quantity, UnitOfMeasurementId, Amount, TotalBudget, IsAmendment, Remarks,
        UserId)
    VALUES (p_WorkOrderId, p_WorkOrderTypeId, p_ItemTypeId, p_ConsumableId, p_MachineId, p_SparePartsId, p_AccessoryId,
        p_UnitRate, p_Quantity, p_UnitOfMeasurementId, p_Amount, p_TotalBudget, IFNULL(p_IsAmendment, FALSE), p_Remarks,
        p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderGoodsAndMachineriesUpdate(IN p_GoodsMachineryId INT, IN p_WorkOrderId INT,
    IN p_WorkOrderTypeId INT, IN p_ItemTypeId INT, IN p_ConsumableId INT, IN p_MachineId INT, IN p_SparePartsId INT,
    IN p_AccessoryId INT, IN p_UnitRate DECIMAL(18, 2), IN p_Quantity INT, IN p_UnitOfMeasurementId INT,
    IN p_Amount DECIMAL(18, 2), IN p_TotalBudget DECIMAL(18, 2), IN p_IsAmendment BOOLEAN, IN p_Remarks VARCHAR(500),
    IN p_UserId INT)
BEGIN
    UPDATE WorkOrderGoodsAndMachinery
    SET WorkOrderId = p_WorkOrderId, WorkOrderTypeId = p_WorkOrderTypeId, ItemTypeId = p_ItemTypeId,
        ConsumableId = p_ConsumableId, MachineId = p_MachineId, SparePartsId = p_SparePartsId,
        AccessoryId = p_AccessoryId, UnitRate = p_UnitRate, Quantity = p_Quantity,
        UnitOfMeasurementId = p_UnitOfMeasurementId, Amount = p_Amount, TotalBudget = p_TotalBudget,
        IsAmendment = IFNULL(p_IsAmendment, FALSE), Remarks = p_Remarks, UserId = p_UserId
    WHERE GoodsMachineryId = p_GoodsMachineryId;
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderGoodsAndMachineriesDelete(IN p_GoodsMachineryId INT)
BEGIN
    DELETE FROM WorkOrderGoodsAndMachinery WHERE GoodsMachineryId = p_GoodsMachineryId;
END //

-- Amends the total budget of a type of a work order: every row of that type takes the new budget.
CREATE OR REPLACE PROCEDURE udspWorkOrderGoodsAndMachineriesBudgetUpdate(IN p_WorkOrderId INT, IN p_WorkOrderTypeId INT,
    IN p_AmendmentTotalBudget DECIMAL(18, 2), IN p_IsAmendment BOOLEAN, IN p_Remarks VARCHAR(500))
BEGIN
    UPDATE WorkOrderGoodsAndMachinery
    SET TotalBudget = p_AmendmentTotalBudget, IsAmendment = IFNULL(p_IsAmendment, FALSE), Remarks = p_Remarks
    WHERE WorkOrderId = p_WorkOrderId AND WorkOrderTypeId = p_WorkOrderTypeId;
END //

DELIMITER ;
