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
