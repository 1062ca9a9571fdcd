-- WorkOrderTypeId holds the work order's type ids separated by commas (e.g. '1,3').
CREATE TABLE IF NOT EXISTS WorkOrder (
    WorkOrderId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyType VARCHAR(50) NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderTypeId VARCHAR(100) NULL,
    WorkOrderNo VARCHAR(100) NULL,
    TemporaryWorkOrderNo VARCHAR(100) NULL,
    WorkOrderDate DATE NOT NULL,
    WorkOrderFromDate DATE NOT NULL,
    WorkOrderToDate DATE NOT NULL,
    TotalValue DECIMAL(18, 2) NULL,
    LicenseNo VARCHAR(100) NULL,
    LicenseExpiryDate DATE NULL,
    LicenseApplicableFrom DATE NULL,
    LicenseUploadUrl VARCHAR(500) NULL,
    UserId INT NULL
);

-- The manpower a work order asks for, by designation.
CREATE TABLE IF NOT EXISTS WorkOrderManpowerRequisition (
    ManpowerRequisitionId INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderId INT NOT NULL,
    DesignationId INT NOT NULL,
    NumberOfEmployees INT NOT NULL
);

DELIMITER //

-- The work orders of a company (p_CompanyId; all companies with 0), or the one work order of p_WorkOrderId.
-- RemainingDaysToExpire counts the days from today to the work order's last day.
CREATE OR REPLACE PROCEDURE udspWorkOrderSelect(IN p_CompanyId INT, IN p_WorkOrderId INT)
BEGIN
    SELECT w.WorkOrderId, w.CompanyId, w.PartyType, w.PartyId, w.SiteId, w.WorkOrderTypeId, w.WorkOrderNo,
        w.TemporaryWorkOrderNo, w.WorkOrderDate, w.WorkOrderFromDate, w.WorkOrderToDate,
        DATE_FORMAT(w.WorkOrderDate, '%d/%m/%Y') AS WorkOrderDateString,
        DATE_FORMAT(w.WorkOrderFromDate, '%d/%m/%Y') AS WorkOrderFromDateString,
        DATE_FORMAT(w.WorkOrderToDate, '%d/%m/%Y') AS WorkOrderToDateString,
        DATEDIFF(w.WorkOrderToDate, CURDATE()) AS RemainingDaysToExpire,
        w.TotalValue, w.LicenseNo, w.LicenseExpiryDate, w.LicenseApplicableFrom, w.LicenseUploadUrl,
        (SELECT GROUP_CONCAT(t.WorkOrderTypeName ORDER BY t.WorkOrderTypeId SEPARATOR ', ')
            FROM WorkOrderType t
            WHERE FIND_IN_SET(t.WorkOrderTypeId, REPLACE(w.WorkOrderTypeId, ' ', ''))) AS WorkOrderTypeName,
        s.SiteName, p.PartyName, c.CompanyName,
        DATE_FORMAT(w.LicenseExpiryDate, '%d/%m/%Y') AS LicenseExpiryDateString,
        DATE_FORMAT(w.LicenseApplicableFrom, '%d/%m/%Y') AS LicenseApplicableFromString
    FROM WorkOrder w
    LEFT JOIN Site s ON s.SiteId = w.SiteId
    LEFT JOIN Party p ON p.PartyId = w.PartyId
    LEFT JOIN Company c ON c.CompanyId = w.CompanyId
    WHERE (IFNULL(p_CompanyId, 0) = 0 OR w.CompanyId = p_CompanyId)
        AND (p_WorkOrderId IS NULL OR w.WorkOrderId = p_WorkOrderId)
    ORDER BY w.WorkOrderDate DESC, w.WorkOrderId DESC;
END //

-- Gives the new work order's id, or 0 (and adds nothing) when the company already has a work order of that number.
CREATE OR REPLACE PROCEDURE udspWorkOrderInsert(IN p_CompanyId INT, IN p_PartyType VARCHAR(50), IN p_PartyId INT,
    IN p_SiteId INT, IN p_WorkOrderTypeId VARCHAR(100), IN p_WorkOrderNo VARCHAR(100), IN p_WorkOrderDate DATE,
    IN p_WorkOrderFromDate DATE, IN p_WorkOrderToDate DATE, IN p_TotalValue DECIMAL(18, 2), IN p_LicenseNo VARCHAR(100),
    IN p_LicenseExpiryDate DATE, IN p_LicenseApplicableFrom DATE, IN p_LicenseUploadUrl VARCHAR(500), IN p_UserId INT)
BEGIN
    DECLARE v_WorkOrderId INT DEFAULT 0;
    IF IFNULL(p_WorkOrderNo, '') = ''
        OR NOT EXISTS (SELECT 1 FROM WorkOrder WHERE CompanyId = p_CompanyId AND WorkOrderNo = p_WorkOrderNo) THEN
        INSERT INTO WorkOrder (CompanyId, PartyType, PartyId, SiteId, WorkOrderTypeId, WorkOrderNo, WorkOrderDate,
            WorkOrderFromDate, WorkOrderToDate, TotalValue, LicenseNo, LicenseExpiryDate, LicenseApplicableFrom,
            LicenseUploadUrl, UserId)
        VALUES (p_CompanyId, p_PartyType, p_PartyId, p_SiteId, p_WorkOrderTypeId, p_WorkOrderNo, p_WorkOrderDate,
            p_WorkOrderFromDate, p_WorkOrderToDate, p_TotalValue, p_LicenseNo, p_LicenseExpiryDate,
            p_LicenseApplicableFrom, p_LicenseUploadUrl, p_UserId);
        SET v_WorkOrderId = LAST_INSERT_ID();
        UPDATE WorkOrder SET TemporaryWorkOrderNo = CONCAT('TWO/', LPAD(v_WorkOrderId, 5, '0'))
        WHERE WorkOrderId = v_WorkOrderId;
    END IF;
    SELECT v_WorkOrderId AS WorkOrderId;
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderUpdate(IN p_WorkOrderId INT, IN p_WorkOrderTypeId VARCHAR(100),
    IN p_WorkOrderNo VARCHAR(100), IN p_WorkOrderDate DATE, IN p_WorkOrderFromDate DATE, IN p_WorkOrderToDate DATE,
    IN p_TotalValue DECIMAL(18, 2), IN p_LicenseNo VARCHAR(100), IN p_LicenseExpiryDate DATE,
    IN p_LicenseApplicableFrom DATE, IN p_LicenseUploadUrl VARCHAR(500), IN p_UserId INT)
BEGIN
    UPDATE WorkOrder
    SET WorkOrderTypeId = p_WorkOrderTypeId, WorkOrderNo = p_WorkOrderNo, WorkOrderDate = p_WorkOrderDate,
        WorkOrderFromDate = p_WorkOrderFromDate, WorkOrderToDate = p_WorkOrderToDate, TotalValue = p_TotalValue,
        LicenseNo = p_LicenseNo, LicenseExpiryDate = p_LicenseExpiryDate, LicenseApplicableFrom = p_LicenseApplicableFrom,
        LicenseUploadUrl = p_LicenseUploadUrl, UserId = p_UserId
    WHERE WorkOrderId = p_WorkOrderId;
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderDelete(IN p_WorkOrderId INT)
BEGIN
    DELETE FROM WorkOrderManpowerRequisition WHERE WorkOrderId = p_WorkOrderId;
    DELETE FROM WorkOrder WHERE WorkOrderId = p_WorkOrderId;
END //

-- The work orders of a site, with the pay terms of their service (the first one where there are several).
CREATE OR REPLACE PROCEDURE udspWorkOrderDdlSelect(IN p_SiteId INT)
BEGIN
    SELECT w.WorkOrderId, w.WorkOrderNo,
        ws.PayType, ws.PaidLeave, ws.FestivalLeaveAndHoliday
    FROM WorkOrder w
    LEFT JOIN WorkOrderService ws ON ws.ServiceId =
        (SELECT MIN(x.ServiceId) FROM WorkOrderService x WHERE x.WorkOrderId = w.WorkOrderId)
    WHERE w.SiteId = p_SiteId
    ORDER BY w.WorkOrderId;
END //

CREATE OR REPLACE PROCEDURE udspWorkOrderWiseManpowerRequisitionSelect(IN p_WorkOrderId INT)
BEGIN
    SELECT m.DesignationId, d.DesignationName, m.NumberOfEmployees, w.WorkOrderFromDate, w.WorkOrderToDate
    FROM WorkOrderManpowerRequisition m
    JOIN WorkOrder w ON w.WorkOrderId = m.WorkOrderId
    LEFT JOIN Designation d ON d.DesignationId = m.DesignationId
    WHERE m.WorkOrderId = p_WorkOrderId
    ORDER BY d.DesignationName;
END //

DELIMITER ;
