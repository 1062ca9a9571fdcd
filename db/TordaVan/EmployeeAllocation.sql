-- An employee's posting to a work order (at its site) from a date, until ToDate or for good.
CREATE TABLE IF NOT EXISTS EmployeeAllocation (
    AllocationId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    EmployeeId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    DesignationId INT NOT NULL,
    Shift VARCHAR(50) NULL,
    FromDate DATE NOT NULL,
    ToDate DATE NULL,
    EmployeeSelectionOption VARCHAR(50) NULL,
    UserId INT NULL
);

DELIMITER //

-- Allocations with their names; by company, by id, or all. NumberOfEmployees is the work order's requisition
-- for the designation; a transfer is a move from the employee's previous allocation at another site.
CREATE OR REPLACE PROCEDURE udspEmployeeAllocationSelect(IN p_CompanyId INT, IN p_AllocationId INT)
BEGIN
    SELECT ea.AllocationId, ea.CompanyId, c.CompanyName, ea.EmployeeId,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        e.EmployeeStatus, DATE_FORMAT(e.DateOfJoining, '%Y-%m-%d') AS DateOfJoiningString,
        ea.SiteId, s.SiteName, ea.DesignationId, dg.DesignationName, ea.WorkOrderId, wo.WorkOrderNo, p.PartyName,
        COALESCE((SELECT r.NumberOfEmployees FROM WorkOrderManpowerRequisition r
            WHERE r.WorkOrderId = ea.WorkOrderId AND r.DesignationId = ea.DesignationId LIMIT 1), 0) AS NumberOfEmployees,
        ea.Shift, ea.FromDate, ea.ToDate,
        DATE_FORMAT(ea.FromDate, '%Y-%m-%d') AS FromDateString, DATE_FORMAT(ea.ToDate, '%Y-%m-%d') AS ToDateString,
        fs.SiteName AS TransferFromSite, IF(pa.AllocationId IS NULL, NULL, s.SiteName) AS TransferToSite,
        IF(pa.AllocationId IS NULL, NULL, DATE_FORMAT(ea.FromDate, '%Y-%m-%d')) AS TransferDateString
    FROM EmployeeAllocation ea
    LEFT JOIN Employee e ON e.EmployeeId = ea.EmployeeId
    LEFT JOIN Company c ON c.CompanyId = ea.CompanyId
    LEFT JOIN Site s ON s.SiteId = ea.SiteId
    LEFT JOIN Designation dg ON dg.DesignationId = ea.DesignationId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = ea.WorkOrderId
    LEFT JOIN Party p ON p.PartyId = wo.PartyId
    LEFT JOIN EmployeeAllocation pa ON pa.AllocationId = (SELECT b.AllocationId FROM EmployeeAllocation b
            WHERE b.EmployeeId = ea.EmployeeId AND b.FromDate < ea.FromDate
            ORDER BY b.FromDate DESC, b.AllocationId DESC LIMIT 1)
        AND pa.SiteId <> ea.SiteId
    LEFT JOIN Site fs ON fs.SiteId = pa.SiteId
    WHERE (p_CompanyId IS NULL OR ea.CompanyId = p_CompanyId)
      AND (p_AllocationId IS NULL OR ea.AllocationId = p_AllocationId)
    ORDER BY ea.FromDate DESC, ea.AllocationId DESC;
END //

-- The allocations at a site that hold today.
CREATE OR REPLACE PROCEDURE udspAllocatedEmployeesSelect(IN p_SiteId INT)
BEGIN
    SELECT ea.AllocationId, ea.CompanyId, c.CompanyName, ea.EmployeeId,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        ea.SiteId, s.SiteName, ea.DesignationId, ea.WorkOrderId, wo.WorkOrderNo, p.PartyName,
        COALESCE((SELECT r.NumberOfEmployees FROM WorkOrderManpowerRequisition r
            WHERE r.WorkOrderId = ea.WorkOrderId AND r.DesignationId = ea.DesignationId LIMIT 1), 0) AS NumberOfEmployees,
        ea.Shift, ea.FromDate, ea.ToDate
    FROM EmployeeAllocation ea
    LEFT JOIN Employee e ON e.EmployeeId = ea.EmployeeId
    LEFT JOIN Company c ON c.CompanyId = ea.CompanyId
    LEFT JOIN Site s ON s.SiteId = ea.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = ea.WorkOrderId
    LEFT JOIN Party p ON p.PartyId = wo.PartyId
    WHERE ea.SiteId = p_SiteId
      AND ea.FromDate <= CURDATE() AND (ea.ToDate IS NULL OR ea.ToDate >= CURDATE())
    ORDER BY EmployeeName;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAllocationInsert(IN p_CompanyId INT, IN p_EmployeeId INT, IN p_SiteId INT,
    IN p_WorkOrderId INT, IN p_DesignationId INT, IN p_Shift VARCHAR(50), IN p_FromDate DATE, IN p_ToDate DATE,
    IN p_EmployeeSelectionOption VARCHAR(50), IN p_UserId INT)
BEGIN
    INSERT INTO EmployeeAllocation (CompanyId, EmployeeId, SiteId, WorkOrderId, DesignationId, Shift, FromDate, ToDate,
        EmployeeSelectionOption, UserId)
    VALUES (p_CompanyId, p_EmployeeId, p_SiteId, p_WorkOrderId, p_DesignationId, p_Shift, p_FromDate, p_ToDate,
        p_EmployeeSelectionOption, p_UserId);
END //

-- The edit form does not carry the designation: it stays as allocated.
CREATE OR REPLACE PROCEDURE udspEmployeeAllocationUpdate(IN p_AllocationId INT, IN p_CompanyId INT,
    IN p_EmployeeId INT, IN p_SiteId INT, IN p_WorkOrderId INT, IN p_Shift VARCHAR(50), IN p_FromDate DATE,
    IN p_ToDate DATE, IN p_EmployeeSelectionOption VARCHAR(50), IN p_UserId INT)
BEGIN
    UPDATE EmployeeAllocation
    SET CompanyId = p_CompanyId, EmployeeId = p_EmployeeId, SiteId = p_SiteId, WorkOrderId = p_WorkOrderId,
        Shift = p_Shift, FromDate = p_FromDate, ToDate = p_ToDate, EmployeeSelectionOption = p_EmployeeSelectionOption,
        UserId = p_UserId
    WHERE AllocationId = p_AllocationId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeAllocationDelete(IN p_AllocationId INT)
BEGIN
    DELETE FROM EmployeeAllocation WHERE AllocationId = p_AllocationId;
END //

DELIMITER ;
