DELIMITER //

-- The allocations to a work order (designation 0 means any), with the same names as the allocation list.
CREATE OR REPLACE PROCEDURE udspEmployeeAllocationReportSelect(IN p_WorkOrderId INT, IN p_DesignationId INT)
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
    WHERE ea.WorkOrderId = p_WorkOrderId
      AND (p_DesignationId IS NULL OR p_DesignationId = 0 OR ea.DesignationId = p_DesignationId)
    ORDER BY dg.DesignationName, EmployeeName, ea.FromDate;
END //

DELIMITER ;
