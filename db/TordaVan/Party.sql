CREATE TABLE IF NOT EXISTS Party (
    PartyId INT AUTO_INCREMENT PRIMARY KEY,
    PartyCode VARCHAR(50) NULL,
    PartyName VARCHAR(200) NOT NULL,
    PartyType VARCHAR(50) NOT NULL,
    CompanyId INT NULL,
    SectorId INT NULL,
    ZoneId INT NULL,
    SubZoneId INT NULL,
    Address1 VARCHAR(500) NULL,
    Address2 VARCHAR(500) NULL,
    PostOffice VARCHAR(100) NULL,
    PoliceStation VARCHAR(100) NULL,
    DistrictId INT NOT NULL,
    CityId INT NOT NULL,
    AreaId INT NOT NULL,
    Pincode INT NOT NULL,
    GstiNumber VARCHAR(50) NULL,
    PanNumber VARCHAR(50) NULL,
    UdyogAadhaarNo VARCHAR(50) NULL,
    CinNumber VARCHAR(50) NULL,
    EmailId1 VARCHAR(200) NULL,
    EmailId2 VARCHAR(200) NULL,
    ContactNo1 VARCHAR(50) NULL,
    ContactNo2 VARCHAR(50) NULL,
    ContactPerson1 VARCHAR(200) NULL,
    ContactPerson2 VARCHAR(200) NULL,
    Designation1 VARCHAR(100) NULL,
    Designation2 VARCHAR(100) NULL,
    CreditLimit INT NULL,
    CreditDays INT NULL,
    Operational BOOLEAN NOT NULL DEFAULT TRUE,
    UserId INT NULL
);

DELIMITER //

-- All parties (no id), or the one party of p_PartyId.
CREATE OR REPLACE PROCEDURE udspPartySelect(IN p_PartyId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpPartyBankCount;
    CREATE TEMPORARY TABLE tmpPartyBankCount (PartyId INT PRIMARY KEY, BankCount INT NOT NULL);
    INSERT INTO tmpPartyBankCount (PartyId, BankCount)
    SELECT PartyId, COUNT(*) FROM PartyBank GROUP BY PartyId;

    SELECT p.PartyId, p.PartyCode, p.PartyName, p.PartyType, p.CompanyId, c.CompanyName,
        p.SectorId, se.SectorName, p.ZoneId, z.ZoneName, p.SubZoneId, sz.SubZoneName,
        p.Address1, p.Address2, p.PostOffice, p.PoliceStation,
        IFNULL(s.CountryId, 0) AS CountryId, IFNULL(d.StateId, 0) AS StateId,
        p.DistrictId, d.DistrictName, p.CityId, ci.CityName, p.AreaId, a.AreaName, p.Pincode,
        p.GstiNumber, p.PanNumber, p.UdyogAadhaarNo, p.CinNumber, p.EmailId1, p.EmailId2,
        p.ContactNo1, p.ContactNo2, p.ContactPerson1, p.ContactPerson2, p.Designation1, p.Designation2,
        p.CreditLimit, p.CreditDays, p.Operational, IFNULL(b.BankCount, 0) AS BankCount
    FROM Party p
    LEFT JOIN Company c ON c.CompanyId = p.CompanyId
    LEFT JOIN Sector se ON se.SectorId = p.SectorId
    LEFT JOIN Zone z ON z.ZoneId = p.ZoneId
    LEFT JOIN SubZone sz ON sz.SubZoneId = p.SubZoneId
    LEFT JOIN District d ON d.DistrictId = p.DistrictId
    LEFT JOIN State s ON s.StateId = d.StateId
    LEFT JOIN City ci ON ci.CityId = p.CityId
    LEFT JOIN Area a ON a.AreaId = p.AreaId
    LEFT JOIN tmpPartyBankCount b ON b.PartyId = p.PartyId
    WHERE p_PartyId IS NULL OR p.PartyId = p_PartyId
    ORDER BY p.PartyName;

    DROP TEMPORARY TABLE tmpPartyBankCount;
END //

CREATE OR REPLACE PROCEDURE udspPartyInsert(IN p_PartyCode VARCHAR(50), IN p_PartyName VARCHAR(200),
    IN p_PartyType VARCHAR(50), IN p_CompanyId INT, IN p_SectorId INT, IN p_ZoneId INT, IN p_SubZoneId INT,
    IN p_Address1 VARCHAR(500), IN p_Address2 VARCHAR(500), IN p_PostOffice VARCHAR(100),
    IN p_PoliceStation VARCHAR(100), IN p_DistrictId INT, IN p_CityId INT, IN p_AreaId INT, IN p_Pincode INT,
    IN p_GstiNumber VARCHAR(50), IN p_PanNumber VARCHAR(50), IN p_UdyogAadhaarNo VARCHAR(50),
    IN p_CinNumber VARCHAR(50), IN p_EmailId1 VARCHAR(200), IN p_EmailId2 VARCHAR(200),
    IN p_ContactNo1 VARCHAR(50), IN p_ContactNo2 VARCHAR(50), IN p_ContactPerson1 VARCHAR(200),
    IN p_ContactPerson2 VARCHAR(200), IN p_Designation1 VARCHAR(100), IN p_Designation2 VARCHAR(100),
    IN p_CreditLimit INT, IN p_CreditDays INT, IN p_UserId INT)
BEGIN
    INSERT INTO Party (PartyCode, PartyName, PartyType, CompanyId, SectorId, ZoneId, SubZoneId, Address1, Address2,
        PostOffice, PoliceStation, DistrictId, CityId, AreaId, Pincode, GstiNumber, PanNumber, UdyogAadhaarNo,
        CinNumber, EmailId1, EmailId2, ContactNo1, ContactNo2, ContactPerson1, ContactPerson2, Designation1,
        Designation2, CreditLimit, CreditDays, Operational, UserId)
    VALUES (p_PartyCode, p_PartyName, p_PartyType, p_CompanyId, p_SectorId, p_ZoneId, p_SubZoneId, p_Address1,
        p_Address2, p_PostOffice, p_PoliceStation, p_DistrictId, p_CityId, p_AreaId, p_Pincode, p_GstiNumber,
        p_PanNumber, p_UdyogAadhaarNo, p_CinNumber, p_EmailId1, p_EmailId2, p_ContactNo1, p_ContactNo2,
        p_ContactPerson1, p_ContactPerson2, p_Designation1, p_Designation2, p_CreditLimit, p_CreditDays, TRUE,
        p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspPartyUpdate(IN p_PartyId INT, IN p_PartyCode VARCHAR(50), IN p_PartyName VARCHAR(200),
    IN p_PartyType VARCHAR(50), IN p_CompanyId INT, IN p_SectorId INT, IN p_ZoneId INT, IN p_SubZoneId INT,
    IN p_Address1 VARCHAR(500), IN p_Address2 VARCHAR(500), IN p_PostOffice VARCHAR(100),
    IN p_PoliceStation VARCHAR(100), IN p_DistrictId INT, IN p_CityId INT, IN p_AreaId INT, IN p_Pincode INT,
    IN p_GstiNumber VARCHAR(50), IN p_PanNumber VARCHAR(50), IN p_UdyogAadhaarNo VARCHAR(50),
    IN p_CinNumber VARCHAR(50), IN p_EmailId1 VARCHAR(200), IN p_EmailId2 VARCHAR(200),
    IN p_ContactNo1 VARCHAR(50), IN p_ContactNo2 VARCHAR(50), IN p_ContactPerson1 VARCHAR(200),
    IN p_ContactPerson2 VARCHAR(200), IN p_Designation1 VARCHAR(100), IN p_Designation2 VARCHAR(100),
    IN p_CreditLimit INT, IN p_CreditDays INT, IN p_Operational BOOLEAN, IN p_UserId INT)
BEGIN
    UPDATE Party
    SET PartyCode = p_PartyCode, PartyName = p_PartyName, PartyType = p_PartyType, CompanyId = p_CompanyId,
        SectorId = p_SectorId, ZoneId = p_ZoneId, SubZoneId = p_SubZoneId, Address1 = p_Address1,
        Address2 = p_Address2, PostOffice = p_PostOffice, PoliceStation = p_PoliceStation,
        DistrictId = p_DistrictId, CityId = p_CityId, AreaId = p_AreaId, Pincode = p_Pincode,
        GstiNumber = p_GstiNumber, PanNumber = p_PanNumber, UdyogAadhaarNo = p_UdyogAadhaarNo,
        CinNumber = p_CinNumber, EmailId1 = p_EmailId1, EmailId2 = p_EmailId2, ContactNo1 = p_ContactNo1,
        ContactNo2 = p_ContactNo2, ContactPerson1 = p_ContactPerson1, ContactPerson2 = p_ContactPerson2,
        Designation1 = p_Designation1, Designation2 = p_Designation2, CreditLimit = p_CreditLimit,
        CreditDays = p_CreditDays, Operational = IFNULL(p_Operational, Operational), UserId = p_UserId
    WHERE PartyId = p_PartyId;
END //

CREATE OR REPLACE PROCEDURE udspPartyDelete(IN p_PartyId INT)
BEGIN
    DELETE FROM Party WHERE PartyId = p_PartyId;
END //

-- Operational parties of a type (all types without one) of a company (all companies with 0).
CREATE OR REPLACE PROCEDURE udspPartyDdlSelect(IN p_PartyType VARCHAR(50), IN p_CompanyId INT)
BEGIN
    SELECT PartyId, PartyName, PartyType
    FROM Party
    WHERE Operational
        AND (p_PartyType IS NULL OR p_PartyType = '' OR PartyType = p_PartyType)
        AND (IFNULL(p_CompanyId, 0) = 0 OR CompanyId = p_CompanyId)
    ORDER BY PartyName;
END //

-- Operational parties of a company (all companies with 0) whose district lies in the state (any state with 0).
CREATE OR REPLACE PROCEDURE udspPartyDdlSelectCountryWise(IN p_CompanyId INT, IN p_StateId INT)
BEGIN
    SELECT p.PartyId, p.PartyName, p.PartyType
    FROM Party p
    LEFT JOIN District d ON d.DistrictId = p.DistrictId
    WHERE p.Operational
        AND (IFNULL(p_CompanyId, 0) = 0 OR p.CompanyId = p_CompanyId)
        AND (IFNULL(p_StateId, 0) = 0 OR d.StateId = p_StateId)
    ORDER BY p.PartyName;
END //

CREATE OR REPLACE PROCEDURE udspRegisteredAddressSelect(IN p_PartyId INT)
BEGIN
    SELECT IFNULL(s.CountryId, 0) AS CountryId, IFNULL(d.StateId, 0) AS StateId, p.SectorId, p.ZoneId, p.SubZoneId,
        p.Address1, p.Address2, p.PostOffice, p.PoliceStation, p.DistrictId, p.Pincode, p.CityId, p.AreaId,
        ci.CityName, a.AreaName
    FROM Party p
    LEFT JOIN District d ON d.DistrictId = p.DistrictId
    LEFT JOIN State s ON s.StateId = d.StateId
    LEFT JOIN City ci ON ci.CityId = p.CityId
    LEFT JOIN Area a ON a.AreaId = p.AreaId
    WHERE p.PartyId = p_PartyId;
END //

DELIMITER ;
