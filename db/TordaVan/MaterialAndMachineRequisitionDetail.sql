-- One item a requisition asks for; TotalIssuedQuantity counts what has been issued against it so far.
CREATE TABLE IF NOT EXISTS MaterialAndMachineRequisitionDetail (
    RequisitionDetailId INT AUTO_INCREMENT PRIMARY KEY,
    RequisitionId INT NOT NULL,
    ItemTypeId INT NULL,
    ConsumableId INT NULL,
    MachineId INT NULL,
    AccessoryId INT NULL,
    SparePartsId INT NULL,
    RequiredQuantity INT NULL,
    UnitOfMeasurementId INT NULL,
    UnitRate DECIMAL(18, 2) NULL,
    Amount DECIMAL(18, 2) NULL,
    TotalIssuedQuantity INT NOT NULL DEFAULT 0,
    RemainingQuantity INT AS (RequiredQuantity - TotalIssuedQuantity) VIRTUAL,
    UserId INT NULL
);

DELIMITER //

-- The details of a requisition (p_RequisitionId), or the one of p_RequisitionDetailId; with the requisition's
-- budgets and what its details add up to (machines are machinery, every other item goods).
CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDetailSelect(IN p_RequisitionId INT,
    IN p_RequisitionDetailId INT)
BEGIN
    SELECT d.RequisitionDetailId, d.RequisitionId, d.ItemTypeId, it.ItemTypeName, d.ConsumableId, d.MachineId,
        d.AccessoryId, d.SparePartsId, IFNULL(COALESCE(d.ConsumableId, d.MachineId, d.SparePartsId, d.AccessoryId), 0) AS ItemId,
        COALESCE(c.ConsumableName, CONCAT_WS(' - ', mmt.MachineTypeName, m.Manufacturer, m.MachineNo),
            sp.SparePartsName, a.AccessoryName) AS ItemName,
        d.RequiredQuantity, d.UnitOfMeasurementId, u.UnitName, d.UnitRate, d.Amount, d.TotalIssuedQuantity,
        d.RemainingQuantity,
        COALESCE(m.MachineGroupId, sp.MachineGroupId, a.MachineGroupId) AS MachineGroupId,
        COALESCE(m.MachineTypeId, sp.MachineTypeId, a.MachineTypeId) AS MachineTypeId, c.StockGroupId,
        ItemPurchaseRate(d.ConsumableId, d.MachineId, d.SparePartsId, d.AccessoryId, NULL) AS LatestRate,
        ItemPurchaseRate(d.ConsumableId, d.MachineId, d.SparePartsId, d.AccessoryId, r.RequisitionDate) AS PurchaseRate,
        r.CompanyId, r.GoodsBudget, r.MachineryBudget,
        (SELECT SUM(x.Amount) FROM MaterialAndMachineRequisitionDetail x
            WHERE x.RequisitionId = d.RequisitionId AND x.MachineId IS NULL) AS GoodsAmount,
        (SELECT SUM(x.Amount) FROM MaterialAndMachineRequisitionDetail x
            WHERE x.RequisitionId = d.RequisitionId AND x.MachineId IS NOT NULL) AS MachineryAmount
    FROM MaterialAndMachineRequisitionDetail d
    JOIN MaterialAndMachineRequisition r ON r.RequisitionId = d.RequisitionId
    LEFT JOIN ItemType it ON it.ItemTypeId = d.ItemTypeId
    LEFT JOIN Consumable c ON c.ConsumableId = d.ConsumableId
    LEFT JOIN Machine m ON m.MachineId = d.MachineId
    LEFT JOIN MachineType mmt ON mmt.MachineTypeId = m.MachineTypeId
    LEFT JOIN SpareParts sp ON sp.SparePartsId = d.SparePartsId
    LEFT JOIN Accessories a ON a.AccessoryId = d.AccessoryId
    LEFT JOIN UnitOfMeasurement u ON u.UnitId = d.UnitOfMeasurementId
    WHERE (p_RequisitionId IS NULL OR d.RequisitionId = p_RequisitionId)
        AND (p_RequisitionDetailId IS NULL OR d.RequisitionDetailId = p_RequisitionDetailId)
    ORDER BY d.RequisitionDetailId;
END //

-- The details of a requisition that still have something left to deliver.
CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDetailSelectForDeliveryChallan(IN p_ConsigneeRequisitionId INT)
BEGIN
    SELECT d.RequisitionDetailId, d.RequisitionId, d.ItemTypeId, it.ItemTypeName, d.ConsumableId, d.MachineId,
        d.AccessoryId, d.SparePartsId, IFNULL(COALESCE(d.ConsumableId, d.MachineId, d.SparePartsId, d.AccessoryId), 0) AS ItemId,
        COALESCE(c.ConsumableName, CONCAT_WS(' - ', mmt.MachineTypeName, m.Manufacturer, m.MachineNo),
            sp.SparePartsName, a.AccessoryName) AS ItemName,
        d.RequiredQuantity, d.UnitOfMeasurementId, u.UnitName, d.UnitRate, d.Amount, d.TotalIssuedQuantity,
        d.RemainingQuantity, r.CompanyId, r.GoodsBudget, r.MachineryBudget,
        (SELECT SUM(x.Amount) FROM MaterialAndMachineRequisitionDetail x
            WHERE x.RequisitionId = d.RequisitionId AND x.MachineId IS NULL) AS GoodsAmount,
        (SELECT SUM(x.Amount) FROM MaterialAndMachineRequisitionDetail x
            WHERE x.RequisitionId = d.RequisitionId AND x.MachineId IS NOT NULL) AS MachineryAmount
    FROM MaterialAndMachineRequisitionDetail d
    JOIN MaterialAndMachineRequisition r ON r.RequisitionId = d.RequisitionId
    LEFT JOIN ItemType it ON it.ItemTypeId = d.ItemTypeId
    LEFT JOIN Consumable c ON c.ConsumableId = d.ConsumableId
    LEFT JOIN Machine m ON m.MachineId = d.MachineId
    LEFT JOIN MachineType mmt ON mmt.MachineTypeId = m.MachineTypeId
    LEFT JOIN SpareParts sp ON sp.SparePartsId = d.SparePartsId
    LEFT JOIN Accessories a ON a.AccessoryId = d.AccessoryId
    LEFT JOIN UnitOfMeasurement u ON u.UnitId = d.UnitOfMeasurementId
    WHERE d.RequisitionId = p_ConsigneeRequisitionId AND d.RemainingQuantity > 0
    ORDER BY d.RequisitionDetailId;
END //

CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDetailInsert(IN p_RequisitionId INT, IN p_ItemTypeId INT,
    IN p_ConsumableId INT, IN p_MachineId INT, IN p_AccessoryId INT, IN p_SparePartsId INT, IN p_RequiredQuantity INT,
    IN p_UnitOfMeasurementId INT, IN p_UnitRate DECIMAL(18, 2), IN p_Amount DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    INSERT INTO MaterialAndMachineRequisitionDetail (RequisitionId, ItemTypeId, ConsumableId, MachineId, AccessoryId,
        SparePartsId, RequiredQuantity, UnitOfMeasurementId, UnitRate, Amount, UserId)
    VALUES (p_RequisitionId, p_ItemTypeId, p_ConsumableId, p_MachineId, p_AccessoryId, p_SparePartsId,
        p_RequiredQuantity, p_UnitOfMeasurementId, p_UnitRate, p_Amount, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDetailUpdate(IN p_RequisitionDetailId INT,
    IN p_RequisitionId INT, IN p_ItemTypeId INT, IN p_ConsumableId INT, IN p_MachineId INT, IN p_AccessoryId INT,
    IN p_SparePartsId INT, IN p_RequiredQuantity INT, IN p_UnitOfMeasurementId INT, IN p_UnitRate DECIMAL(18, 2),
    IN p_Amount DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    UPDATE MaterialAndMachineRequisitionDetail
    SET RequisitionId = p_RequisitionId, ItemTypeId = p_ItemTypeId, ConsumableId = p_ConsumableId,
        MachineId = p_MachineId, AccessoryId = p_AccessoryId, SparePartsId = p_SparePartsId,
        RequiredQuantity = p_RequiredQuantity, UnitOfMeasurementId = p_UnitOfMeasurementId, UnitRate = p_UnitRate,
        Amount = p_Amount, UserId = p_UserId
    WHERE RequisitionDetailId = p_RequisitionDetailId;
END //

CREATE OR REPLACE PROCEDURE udspMaterialAndMachineRequisitionDetailDelete(IN p_RequisitionDetailId INT)
BEGIN
    DELETE FROM MaterialAndMachineRequisitionDetail WHERE RequisitionDetailId = p_RequisitionDetailId;
END //

DELIMITER ;
