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
