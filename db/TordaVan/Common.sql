-- Tables that the jobs read (for names and filters) but that no job of this program writes.
-- Their rows come from outside the jobs (the tests put in their own).

CREATE TABLE IF NOT EXISTS Company (
    CompanyId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyName VARCHAR(200) NOT NULL
);

CREATE TABLE IF NOT EXISTS Country (
    CountryId INT AUTO_INCREMENT PRIMARY KEY,
    CountryName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS State (
    StateId INT AUTO_INCREMENT PRIMARY KEY,
    StateName VARCHAR(100) NOT NULL,
    CountryId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS Site (
    SiteId INT AUTO_INCREMENT PRIMARY KEY,
    SiteName VARCHAR(200) NOT NULL,
    SiteCode VARCHAR(50) NULL,
    CompanyId INT NULL,
    PartyId INT NULL,
    StateId INT NULL
);

CREATE TABLE IF NOT EXISTS FinancialYear (
    FinancialYearId INT AUTO_INCREMENT PRIMARY KEY,
    FinancialYear VARCHAR(20) NOT NULL
);

CREATE TABLE IF NOT EXISTS Department (
    DepartmentId INT AUTO_INCREMENT PRIMARY KEY,
    DepartmentName VARCHAR(100) NOT NULL,
    NatureOfWorkId INT NULL
);

CREATE TABLE IF NOT EXISTS Designation (
    DesignationId INT AUTO_INCREMENT PRIMARY KEY,
    DesignationName VARCHAR(100) NOT NULL,
    DepartmentId INT NULL
);

CREATE TABLE IF NOT EXISTS NatureOfWork (
    NatureOfWorkId INT AUTO_INCREMENT PRIMARY KEY,
    NatureOfWork VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS District (
    DistrictId INT AUTO_INCREMENT PRIMARY KEY,
    DistrictName VARCHAR(100) NOT NULL,
    StateId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS City (
    CityId INT AUTO_INCREMENT PRIMARY KEY,
    CityName VARCHAR(100) NOT NULL,
    StateId INT NULL
);

CREATE TABLE IF NOT EXISTS Area (
    AreaId INT AUTO_INCREMENT PRIMARY KEY,
    AreaName VARCHAR(100) NOT NULL,
    CityId INT NULL
);

CREATE TABLE IF NOT EXISTS Sector (
    SectorId INT AUTO_INCREMENT PRIMARY KEY,
    SectorName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Zone (
    ZoneId INT AUTO_INCREMENT PRIMARY KEY,
    ZoneName VARCHAR(100) NOT NULL,
    SectorId INT NULL
);

CREATE TABLE IF NOT EXISTS SubZone (
    SubZoneId INT AUTO_INCREMENT PRIMARY KEY,
    SubZoneName VARCHAR(100) NOT NULL,
    ZoneId INT NULL
);

CREATE TABLE IF NOT EXISTS WorkOrderType (
    WorkOrderTypeId INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderTypeName VARCHAR(100) NOT NULL
);

-- The terms of service of a work order (one row a work-order type); only what the jobs read.
CREATE TABLE IF NOT EXISTS WorkOrderService (
    ServiceId INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderId INT NOT NULL,
    WorkOrderTypeId INT NULL,
    PayType VARCHAR(50) NULL,
    PaidLeave INT NULL,
    FestivalLeaveAndHoliday INT NULL
);

-- Daily attendance of an employee on a work order; AttendanceStatus is one of
-- 'Present', 'Absent', 'Leave', 'Holiday', 'WeeklyOff'.
CREATE TABLE IF NOT EXISTS MusterRoll (
    MusterRollId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    WorkOrderId INT NOT NULL,
    EmployeeId INT NOT NULL,
    AttendanceStatus VARCHAR(20) NOT NULL,
    OvertimeHours DECIMAL(6, 2) NULL,
    AttendanceDate DATE NOT NULL,
    NoOfDaysOnHoliday DECIMAL(6, 2) NULL,
    Remarks VARCHAR(500) NULL,
    Approved BOOLEAN NULL,
    ApprovedBy INT NULL,
    ApprovedDate DATETIME NULL,
    Verified BOOLEAN NULL,
    VerifiedBy INT NULL,
    VerifiedDate DATETIME NULL,
    UserId INT NULL
);

CREATE TABLE IF NOT EXISTS ItemType (
    ItemTypeId INT AUTO_INCREMENT PRIMARY KEY,
    ItemTypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS StockGroup (
    StockGroupId INT AUTO_INCREMENT PRIMARY KEY,
    StockGroupName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Consumable (
    ConsumableId INT AUTO_INCREMENT PRIMARY KEY,
    ConsumableName VARCHAR(200) NOT NULL,
    StockGroupId INT NULL,
    CompanyId INT NULL,
    UnitId INT NULL
);

CREATE TABLE IF NOT EXISTS ConsumableDetail (
    ConsumableDetailId INT AUTO_INCREMENT PRIMARY KEY,
    ConsumableId INT NOT NULL,
    PurchaseRate DECIMAL(18, 2) NOT NULL,
    RateActiveDate DATE NULL
);

CREATE TABLE IF NOT EXISTS SpareParts (
    SparePartsId INT AUTO_INCREMENT PRIMARY KEY,
    SparePartsName VARCHAR(200) NOT NULL,
    MachineGroupId INT NULL,
    MachineTypeId INT NULL,
    MachineId INT NULL,
    CompanyId INT NULL,
    UnitId INT NULL
);

CREATE TABLE IF NOT EXISTS SparePartsDetail (
    SparePartsDetailId INT AUTO_INCREMENT PRIMARY KEY,
    SparePartsId INT NOT NULL,
    PurchaseRate DECIMAL(18, 2) NOT NULL,
    RateActiveDate DATE NULL
);

CREATE TABLE IF NOT EXISTS Accessories (
    AccessoryId INT AUTO_INCREMENT PRIMARY KEY,
    AccessoryName VARCHAR(200) NOT NULL,
    MachineGroupId INT NULL,
    MachineTypeId INT NULL,
    MachineId INT NULL,
    CompanyId INT NULL,
    UnitId INT NULL
);

CREATE TABLE IF NOT EXISTS AccessoriesDetail (
    AccessoryDetailId INT AUTO_INCREMENT PRIMARY KEY,
    AccessoryId INT NOT NULL,
    PurchaseRate DECIMAL(18, 2) NOT NULL,
    RateActiveDate DATE NULL
);

CREATE TABLE IF NOT EXISTS CheckingPoint (
    CheckingPointId INT AUTO_INCREMENT PRIMARY KEY,
    CheckingPointFor VARCHAR(100) NULL,
    CheckingPoint VARCHAR(200) NOT NULL
);
