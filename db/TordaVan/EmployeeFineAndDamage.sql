-- A fine or a damage (Type) charged to an employee, to be taken back in instalments.
CREATE TABLE IF NOT EXISTS EmployeeFineAndDamage (
    FineAndDamageId INT AUTO_INCREMENT PRIMARY KEY,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    EmployeeId INT NOT NULL,
    Activity VARCHAR(200) NULL,
    ReasonGiven VARCHAR(500) NULL,
    Reason VARCHAR(500) NULL,
    PersonName VARCHAR(200) NULL,
    FineAndDamageAmount DECIMAL(18, 2) NOT NULL,
    NoOfInstallments INT NOT NULL,
    FineAndDamageRealisationDate DATE NOT NULL,
    Remarks VARCHAR(500) NULL,
    RemainingAmount DECIMAL(18, 2) NULL,
    Type VARCHAR(50) NULL
);

DELIMITER //

-- Fines and damages of a type with their names, or one by its id.
CREATE OR REPLACE PROCEDURE udspEmployeeFineAndDamageSelect(IN p_Type VARCHAR(50), IN p_FineAndDamageId INT)
BEGIN
    SELECT f.FineAndDamageId, f.PartyId, p.PartyName, f.SiteId, s.SiteName, f.WorkOrderId, wo.WorkOrderNo,
        f.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        f.Activity, f.ReasonGiven, f.Reason, f.PersonName, f.FineAndDamageAmount, f.NoOfInstallments,
        f.FineAndDamageRealisationDate,
        DATE_FORMAT(f.FineAndDamageRealisationDate, '%Y-%m-%d') AS FineAndDamageRealisationDateString,
        f.Remarks, f.RemainingAmount, f.Type
    FROM EmployeeFineAndDamage f
    LEFT JOIN Party p ON p.PartyId = f.PartyId
    LEFT JOIN Site s ON s.SiteId = f.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = f.WorkOrderId
    LEFT JOIN Employee e ON e.EmployeeId = f.EmployeeId
    WHERE (p_Type IS NULL OR f.Type = p_Type)
      AND (p_FineAndDamageId IS NULL OR f.FineAndDamageId = p_FineAndDamageId)
    ORDER BY f.FineAndDamageRealisationDate DESC, f.FineAndDamageId DESC;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeFineAndDamageInsert(IN p_PartyId INT, IN p_SiteId INT, IN p_WorkOrderId INT,
    IN p_EmployeeId INT, IN p_Activity VARCHAR(200), IN p_ReasonGiven VARCHAR(500), IN p_Reason VARCHAR(500),
    IN p_PersonName VARCHAR(200), IN p_FineAndDamageAmount DECIMAL(18, 2), IN p_NoOfInstallments INT,
    IN p_FineAndDamageRealisationDate DATE, IN p_Remarks VARCHAR(500), IN p_RemainingAmount DECIMAL(18, 2),
    IN p_Type VARCHAR(50))
BEGIN
    INSERT INTO EmployeeFineAndDamage (PartyId, SiteId, WorkOrderId, EmployeeId, Activity, ReasonGiven, Reason,
        PersonName, FineAndDamageAmount, NoOfInstallments, FineAndDamageRealisationDate, Remarks, RemainingAmount, Type)
    VALUES (p_PartyId, p_SiteId, p_WorkOrderId, p_EmployeeId, p_Activity, p_ReasonGiven, p_Reason, p_PersonName,
        p_FineAndDamageAmount, p_NoOfInstallments, p_FineAndDamageRealisationDate, p_Remarks, p_RemainingAmount, p_Type);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeFineAndDamageUpdate(IN p_FineAndDamageId INT, IN p_PartyId INT,
    IN p_SiteId INT, IN p_WorkOrderId INT, IN p_EmployeeId INT, IN p_Activity VARCHAR(200),
    IN p_ReasonGiven VARCHAR(500), IN p_Reason VARCHAR(500), IN p_PersonName VARCHAR(200),
    IN p_FineAndDamageAmount DECIMAL(18, 2), IN p_NoOfInstallments INT, IN p_FineAndDamageRealisationDate DATE,
    IN p_Remarks VARCHAR(500), IN p_RemainingAmount DECIMAL(18, 2), IN p_Type VARCHAR(50))
BEGIN
    UPDATE EmployeeFineAndDamage
    SET PartyId = p_PartyId, SiteId = p_SiteId, WorkOrderId = p_WorkOrderId, EmployeeId = p_EmployeeId,
        Activity = p_Activity, ReasonGiven = p_ReasonGiven, Reason = p_Reason, PersonName = p_PersonName,
        FineAndDamageAmount = p_FineAndDamageAmount, NoOfInstallments = p_NoOfInstallments,
        FineAndDamageRealisationDate = p_FineAndDamageRealisationDate, Remarks = p_Remarks,
        RemainingAmount = p_RemainingAmount, Type = p_Type
    WHERE FineAndDamageId = p_FineAndDamageId;
END //

-- A fine or damage goes with the instalments recorded against it.
CREATE OR REPLACE PROCEDURE udspEmployeeFineAndDamageDelete(IN p_FineAndDamageId INT)
BEGIN
    DELETE FROM EmployeeFineAndDamageDetail WHERE FineAndDamageId = p_FineAndDamageId;
    DELETE FROM EmployeeFineAndDamage WHERE FineAndDamageId = p_FineAndDamageId;
END //

DELIMITER ;
