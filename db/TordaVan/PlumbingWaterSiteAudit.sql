-- A plumber's audit of the water and drainage of a work order's site, and its observations.
CREATE TABLE IF NOT EXISTS PlumberWaterDrainageSiteAudit (
    PlumbingWaterSiteAuditId INT AUTO_INCREMENT PRIMARY KEY,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    UserId INT NOT NULL,
    AuditDate DATE NOT NULL,
    Checkin DATETIME NOT NULL,
    Checkout DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS PlumberWaterDrainageSiteAuditDetail (
    PlumbingWaterDetailSiteAuditId INT AUTO_INCREMENT PRIMARY KEY,
    PlumbingWaterSiteAuditId INT NOT NULL,
    StatementTextId INT NOT NULL,
    StatementText VARCHAR(500) NULL,
    Observation VARCHAR(500) NULL,
    Remaks VARCHAR(500) NULL
);

DELIMITER //

-- The audits of a site, work order, auditor and day; each one left out (NULL) takes them all.
CREATE OR REPLACE PROCEDURE udspPlumberWaterDrainageSiteAuditSelect(IN p_SiteId INT, IN p_UserId INT,
    IN p_WorkOrderId INT, IN p_AuditDate DATE)
BEGIN
    SELECT a.PlumbingWaterSiteAuditId, a.UserId, a.SiteId, a.WorkOrderId, a.Checkin, a.Checkout, a.AuditDate,
        s.SiteName, u.UserName, w.WorkOrderNo,
        DATE_FORMAT(a.Checkin, '%d/%m/%Y %H:%i') AS CheckinString,
        DATE_FORMAT(a.Checkout, '%d/%m/%Y %H:%i') AS CheckoutString,
        DATE_FORMAT(a.AuditDate, '%d/%m/%Y') AS AuditDateString,
        p.PartyName, c.CompanyName
    FROM PlumberWaterDrainageSiteAudit a
    LEFT JOIN Site s ON s.SiteId = a.SiteId
    LEFT JOIN Users u ON u.UserId = a.UserId
    LEFT JOIN WorkOrder w ON w.WorkOrderId = a.WorkOrderId
    LEFT JOIN Party p ON p.PartyId = w.PartyId
    LEFT JOIN Company c ON c.CompanyId = w.CompanyId
    WHERE (p_SiteId IS NULL OR a.SiteId = p_SiteId)
        AND (p_UserId IS NULL OR a.UserId = p_UserId)
        AND (p_WorkOrderId IS NULL OR a.WorkOrderId = p_WorkOrderId)
        AND (p_AuditDate IS NULL OR a.AuditDate = p_AuditDate)
    ORDER BY a.AuditDate DESC, a.Checkin DESC, a.PlumbingWaterSiteAuditId DESC;
END //

-- Gives the new audit's id (the controller then adds its observations).
CREATE OR REPLACE PROCEDURE udspPlumberWaterDrainageSiteAuditInsert(IN p_SiteId INT, IN p_AuditDate DATE,
    IN p_WorkOrderId INT, IN p_Checkin DATETIME, IN p_UserId INT, IN p_Checkout DATETIME)
BEGIN
    INSERT INTO PlumberWaterDrainageSiteAudit (SiteId, WorkOrderId, UserId, AuditDate, Checkin, Checkout)
    VALUES (p_SiteId, p_WorkOrderId, p_UserId, p_AuditDate, p_Checkin, p_Checkout);
    SELECT LAST_INSERT_ID() AS PlumbingWaterSiteAuditId;
END //

CREATE OR REPLACE PROCEDURE udspPlumberWaterDrainageSiteAuditDetailSelect(IN p_PlumbingWaterSiteAuditId INT)
BEGIN
    SELECT PlumbingWaterDetailSiteAuditId, PlumbingWaterSiteAuditId, StatementTextId, StatementText, Observation, Remaks
    FROM PlumberWaterDrainageSiteAuditDetail
    WHERE PlumbingWaterSiteAuditId = p_PlumbingWaterSiteAuditId
    ORDER BY StatementTextId, PlumbingWaterDetailSiteAuditId;
END //

CREATE OR REPLACE PROCEDURE udspPlumberWaterDrainageSiteAuditDetailInsert(IN p_PlumbingWaterSiteAuditId INT,
    IN p_StatementTextId INT, IN p_StatementText VARCHAR(500), IN p_Observation VARCHAR(500), IN p_Remaks VARCHAR(500))
BEGIN
    INSERT INTO PlumberWaterDrainageSiteAuditDetail (PlumbingWaterSiteAuditId, StatementTextId, StatementText,
        Observation, Remaks)
    VALUES (p_PlumbingWaterSiteAuditId, p_StatementTextId, p_StatementText, p_Observation, p_Remaks);
END //

DELIMITER ;
