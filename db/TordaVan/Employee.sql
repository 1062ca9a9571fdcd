-- An employee's record. CompanyId stays NULL while the employee is only a temporary entry (see TempStatusUpdate).
CREATE TABLE IF NOT EXISTS Employee (
    EmployeeId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeCode VARCHAR(50) NOT NULL,
    FirstName VARCHAR(100) NOT NULL,
    MiddleName VARCHAR(100) NULL,
    LastName VARCHAR(100) NULL,
    SiteId INT NULL,
    EmployeeStatus VARCHAR(50) NULL,
    DesignationId INT NOT NULL,
    Gender VARCHAR(20) NULL,
    MaritalStatus VARCHAR(20) NULL,
    DateOfBirth DATE NOT NULL,
    ContactNo VARCHAR(50) NULL,
    EmergencyContactNo VARCHAR(50) NULL,
    EmailId VARCHAR(200) NULL,
    AadharNo BIGINT NOT NULL,
    PanNo VARCHAR(20) NULL,
    FatherName VARCHAR(200) NULL,
    MotherName VARCHAR(200) NULL,
    HusbandName VARCHAR(200) NULL,
    UniversalAccountNumber VARCHAR(50) NULL,
    BankAccountNumber VARCHAR(50) NULL,
    BankName VARCHAR(200) NULL,
    BankIfscCode VARCHAR(20) NULL,
    BranchCode VARCHAR(50) NULL,
    EsiNumber VARCHAR(50) NULL,
    EpfNumber VARCHAR(50) NULL,
    EsiStartDate DATE NULL,
    EpfStartDate DATE NULL,
    ShoeSize VARCHAR(20) NULL,
    ShirtSize VARCHAR(20) NULL,
    PantSize VARCHAR(20) NULL,
    PaidLeave INT NULL,
    CasualLeave INT NULL,
    SickLeave INT NULL,
    FestivalLeave INT NULL,
    DateOfJoining DATE NULL,
    CompanyId INT NULL,
    EmployeeType VARCHAR(50) NULL,
    DateOfConfirmation DATE NULL,
    ActiveDate DATE NULL,
    StatusDate DATE NULL,
    StatusReason VARCHAR(500) NULL,
    NomineeName VARCHAR(200) NULL,
    Religion VARCHAR(50) NULL,
    EducationalQualification VARCHAR(200) NULL,
    TechnicalQualification VARCHAR(200) NULL,
    UANDate DATE NULL,
    EmployeeCategoryId INT NOT NULL,
    DepartmentId INT NOT NULL,
    NatureOfWorkId INT NOT NULL,
    UserId INT NULL
);

-- An employee's permanent and temporary (present) address; state and country follow from the district.
CREATE TABLE IF NOT EXISTS EmployeeAddress (
    AddressId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeId INT NOT NULL,
    PermanentAddress1 VARCHAR(500) NULL,
    PermanentAddress2 VARCHAR(500) NULL,
    PermanentPostOffice VARCHAR(100) NULL,
    PermanentPoliceStation VARCHAR(100) NULL,
    PermanentZoneId INT NULL,
    PermanentSubZoneId INT NULL,
    PermanentDistrictId INT NOT NULL,
    PermanentCityId INT NULL,
    PermanentAreaId INT NULL,
    PermanentPincode INT NOT NULL,
    PermanentLandmark VARCHAR(200) NULL,
    SameAsPermanentAddress BOOLEAN NOT NULL DEFAULT FALSE,
    TemporaryAddress1 VARCHAR(500) NULL,
    TemporaryAddress2 VARCHAR(500) NULL,
    TemporaryPostOffice VARCHAR(100) NULL,
    TemporaryPoliceStation VARCHAR(100) NULL,
    TemporaryZoneId INT NULL,
    TemporarySubZoneId INT NULL,
    TemporaryDistrictId INT NULL,
    TemporaryCityId INT NULL,
    TemporaryAreaId INT NULL,
    TemporaryPincode INT NULL,
    TemporaryLandmark VARCHAR(200) NULL
);

DELIMITER //

-- Employees with their address and every name the list and the detail show; by company, by id, or all.
CREATE OR REPLACE PROCEDURE udspEmployeeSelect(IN p_CompanyId INT, IN p_EmployeeId INT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, e.FirstName, e.MiddleName, e.LastName,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        e.SiteId, s.SiteName, e.EmployeeStatus, e.DesignationId, dg.DesignationName, e.Gender, e.MaritalStatus,
        e.DateOfBirth, e.ContactNo, e.EmergencyContactNo, e.EmailId, e.AadharNo, e.PanNo,
        e.FatherName, e.MotherName, e.HusbandName, e.UniversalAccountNumber, e.BankAccountNumber, e.BankName,
        e.BankIfscCode, e.BranchCode, e.EsiNumber, e.EpfNumber, e.EsiStartDate, e.EpfStartDate,
        e.ShoeSize, e.ShirtSize, e.PantSize, e.PaidLeave, e.CasualLeave, e.SickLeave, e.FestivalLeave,
        e.DateOfJoining, e.CompanyId, c.CompanyName, e.EmployeeType, e.DateOfConfirmation, e.ActiveDate, e.StatusDate,
        e.StatusReason, e.NomineeName, e.Religion, e.EducationalQualification, e.TechnicalQualification, e.UANDate,
        e.EmployeeCategoryId, ec.EmployeeCategoryName, e.DepartmentId, dp.DepartmentName,
        e.NatureOfWorkId, nw.NatureOfWork,
        DATE_FORMAT(e.DateOfBirth, '%Y-%m-%d') AS DateOfBirthString,
        DATE_FORMAT(e.EsiStartDate, '%Y-%m-%d') AS EsiStartDateString,
        DATE_FORMAT(e.EpfStartDate, '%Y-%m-%d') AS EpfStartDateString,
        DATE_FORMAT(e.DateOfJoining, '%Y-%m-%d') AS DateOfJoiningString,
        DATE_FORMAT(e.DateOfConfirmation, '%Y-%m-%d') AS DateOfConfirmationString,
        DATE_FORMAT(e.ActiveDate, '%Y-%m-%d') AS ActiveDateString,
        DATE_FORMAT(e.StatusDate, '%Y-%m-%d') AS StatusDateString,
        DATE_FORMAT(e.UANDate, '%Y-%m-%d') AS UANDateString,
        a.AddressId, a.PermanentAddress1, a.PermanentAddress2, a.PermanentPostOffice, a.PermanentPoliceStation,
        a.PermanentZoneId, pz.ZoneName AS PermanentZone, a.PermanentSubZoneId, psz.SubZoneName AS PermanentSubZoneName,
        a.PermanentDistrictId, pd.DistrictName AS PermanentDistrict, a.PermanentCityId, pci.CityName AS PermanentCityName,
        a.PermanentAreaId, pa.AreaName AS PermanentArea, a.PermanentPincode, a.PermanentLandmark,
        COALESCE(pd.StateId, 0) AS PermanentStateId, pst.StateName AS PermanentStateName,
        COALESCE(pst.CountryId, 0) AS PermanentCountryId, pco.CountryName AS PermanentCountry,
        a.SameAsPermanentAddress,
        a.TemporaryAddress1, a.TemporaryAddress2, a.TemporaryPostOffice, a.TemporaryPoliceStation,
        a.TemporaryZoneId, tz.ZoneName AS TemporaryZone, a.TemporarySubZoneId, tsz.SubZoneName AS TemporarySubZoneName,
        a.TemporaryDistrictId, td.DistrictName AS TemporaryDistrict, a.TemporaryCityId, tci.CityName AS TemporaryCityName,
        a.TemporaryAreaId, ta.AreaName AS TemporaryArea, a.TemporaryPincode, a.TemporaryLandmark,
        td.StateId AS TemporaryStateId, tst.StateName AS TemporaryStateName,
        tst.CountryId AS TemporaryCountryId, tco.CountryName AS TemporaryCountry
    FROM Employee e
    JOIN EmployeeAddress a ON a.EmployeeId = e.EmployeeId
    LEFT JOIN Site s ON s.SiteId = e.SiteId
    LEFT JOIN Company c ON c.CompanyId = e.CompanyId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN EmployeeCategory ec ON ec.EmployeeCategoryId = e.EmployeeCategoryId
    LEFT JOIN Department dp ON dp.DepartmentId = e.DepartmentId
    LEFT JOIN NatureOfWork nw ON nw.NatureOfWorkId = e.NatureOfWorkId
    LEFT JOIN Zone pz ON pz.ZoneId = a.PermanentZoneId
    LEFT JOIN SubZone psz ON psz.SubZoneId = a.PermanentSubZoneId
    LEFT JOIN District pd ON pd.DistrictId = a.PermanentDistrictId
    LEFT JOIN City pci ON pci.CityId = a.PermanentCityId
    LEFT JOIN Area pa ON pa.AreaId = a.PermanentAreaId
    LEFT JOIN State pst ON pst.StateId = pd.StateId
    LEFT JOIN Country pco ON pco.CountryId = pst.CountryId
    LEFT JOIN Zone tz ON tz.ZoneId = a.TemporaryZoneId
    LEFT JOIN SubZone tsz ON tsz.SubZoneId = a.TemporarySubZoneId
    LEFT JOIN District td ON td.DistrictId = a.TemporaryDistrictId
    LEFT JOIN City tci ON tci.CityId = a.TemporaryCityId
    LEFT JOIN Area ta ON ta.AreaId = a.TemporaryAreaId
    LEFT JOIN State tst ON tst.StateId = td.StateId
    LEFT JOIN Country tco ON tco.CountryId = tst.CountryId
    WHERE (p_CompanyId IS NULL OR e.CompanyId = p_CompanyId)
      AND (p_EmployeeId IS NULL OR e.EmployeeId = p_EmployeeId)
    ORDER BY e.EmployeeId;
END //

-- Temporary employees: those not yet taken into a company.
CREATE OR REPLACE PROCEDURE udspEmployeeTemporaryListSelect()
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, e.FirstName, e.MiddleName, e.LastName,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        e.SiteId, s.SiteName, e.EmployeeStatus, e.DesignationId, dg.DesignationName, e.Gender, e.MaritalStatus,
        e.DateOfBirth, DATE_FORMAT(e.DateOfBirth, '%Y-%m-%d') AS DateOfBirthString,
        e.ContactNo, e.EmailId, e.AadharNo, e.PanNo, e.FatherName, e.MotherName, e.HusbandName,
        e.UniversalAccountNumber, e.BankAccountNumber, e.BankName, e.BankIfscCode, e.BranchCode,
        e.EsiNumber, e.EpfNumber, e.EsiStartDate, e.EpfStartDate, e.ShoeSize, e.ShirtSize, e.PantSize,
        e.PaidLeave, e.CasualLeave, e.SickLeave, e.FestivalLeave, e.DateOfJoining, e.CompanyId, e.EmployeeType,
        e.EmployeeCategoryId, ec.EmployeeCategoryName, e.DepartmentId, dp.DepartmentName,
        e.NatureOfWorkId, nw.NatureOfWork,
        a.AddressId, a.PermanentAddress1, a.PermanentAddress2, a.PermanentPostOffice, a.PermanentPoliceStation,
        a.PermanentZoneId, pz.ZoneName AS PermanentZone, a.PermanentSubZoneId,
        a.PermanentDistrictId, pd.DistrictName AS PermanentDistrict, a.PermanentCityId, pci.CityName AS PermanentCityName,
        a.PermanentAreaId, pa.AreaName AS PermanentArea, a.PermanentPincode,
        COALESCE(pd.StateId, 0) AS PermanentStateId, pst.StateName AS PermanentStateName,
        COALESCE(pst.CountryId, 0) AS PermanentCountryId, pco.CountryName AS PermanentCountry,
        a.SameAsPermanentAddress,
        a.TemporaryAddress1, a.TemporaryAddress2, a.TemporaryPostOffice, a.TemporaryPoliceStation,
        a.TemporaryZoneId, tz.ZoneName AS TemporaryZone, a.TemporarySubZoneId,
        a.TemporaryDistrictId, td.DistrictName AS TemporaryDistrict, a.TemporaryCityId, tci.CityName AS TemporaryCityName,
        a.TemporaryAreaId, ta.AreaName AS TemporaryArea, a.TemporaryPincode,
        td.StateId AS TemporaryStateId, tst.StateName AS TemporaryStateName,
        tst.CountryId AS TemporaryCountryId, tco.CountryName AS TemporaryCountry
    FROM Employee e
    JOIN EmployeeAddress a ON a.EmployeeId = e.EmployeeId
    LEFT JOIN Site s ON s.SiteId = e.SiteId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN EmployeeCategory ec ON ec.EmployeeCategoryId = e.EmployeeCategoryId
    LEFT JOIN Department dp ON dp.DepartmentId = e.DepartmentId
    LEFT JOIN NatureOfWork nw ON nw.NatureOfWorkId = e.NatureOfWorkId
    LEFT JOIN Zone pz ON pz.ZoneId = a.PermanentZoneId
    LEFT JOIN District pd ON pd.DistrictId = a.PermanentDistrictId
    LEFT JOIN City pci ON pci.CityId = a.PermanentCityId
    LEFT JOIN Area pa ON pa.AreaId = a.PermanentAreaId
    LEFT JOIN State pst ON pst.StateId = pd.StateId
    LEFT JOIN Country pco ON pco.CountryId = pst.CountryId
    LEFT JOIN Zone tz ON tz.ZoneId = a.TemporaryZoneId
    LEFT JOIN District td ON td.DistrictId = a.TemporaryDistrictId
    LEFT JOIN City tci ON tci.CityId = a.TemporaryCityId
    LEFT JOIN Area ta ON ta.AreaId = a.TemporaryAreaId
    LEFT JOIN State tst ON tst.StateId = td.StateId
    LEFT JOIN Country tco ON tco.CountryId = tst.CountryId
    WHERE e.CompanyId IS NULL
    ORDER BY e.EmployeeId;
END //

-- One employee's profile. The wage rates belong to no table the employee jobs keep, so they stay empty.
CREATE OR REPLACE PROCEDURE udspEmployeeProfileSelect(IN p_EmployeeId INT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, e.FirstName, e.MiddleName, e.LastName,
        COALESCE(e.SiteId, 0) AS SiteId, s.SiteName, e.EmployeeStatus, e.DesignationId, dg.DesignationName,
        e.Gender, e.DateOfBirth, e.ContactNo, e.EmailId, e.AadharNo, e.PanNo, e.FatherName, e.MotherName,
        e.UniversalAccountNumber, e.BankAccountNumber, e.BankName, e.BankIfscCode, e.BranchCode,
        e.EsiNumber, e.EpfNumber, e.EsiStartDate, e.EpfStartDate, e.ShoeSize, e.ShirtSize, e.PantSize,
        a.PermanentAddress1, a.PermanentAddress2, pci.CityName AS PermanentCityName, a.PermanentPincode,
        a.PermanentPoliceStation, a.PermanentPostOffice,
        a.TemporaryAddress1, a.TemporaryAddress2, tci.CityName AS TemporaryCityName, a.TemporaryPincode,
        a.TemporaryPoliceStation, a.TemporaryPostOffice,
        NULL AS BasicRate, NULL AS HraRate, NULL AS FixedDa, NULL AS VariableDa
    FROM Employee e
    JOIN EmployeeAddress a ON a.EmployeeId = e.EmployeeId
    LEFT JOIN Site s ON s.SiteId = e.SiteId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN City pci ON pci.CityId = a.PermanentCityId
    LEFT JOIN City tci ON tci.CityId = a.TemporaryCityId
    WHERE p_EmployeeId IS NULL OR e.EmployeeId = p_EmployeeId
    ORDER BY e.EmployeeId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeInsert(IN p_EmployeeCode VARCHAR(50), IN p_FirstName VARCHAR(100),
    IN p_MiddleName VARCHAR(100), IN p_LastName VARCHAR(100), IN p_SiteId INT, IN p_EmployeeStatus VARCHAR(50),
    IN p_DesignationId INT, IN p_Gender VARCHAR(20), IN p_MaritalStatus VARCHAR(20), IN p_DateOfBirth DATE,
    IN p_ContactNo VARCHAR(50), IN p_EmergencyContactNo VARCHAR(50), IN p_EmailId VARCHAR(200), IN p_AadharNo BIGINT,
    IN p_PanNo VARCHAR(20), IN p_FatherName VARCHAR(200), IN p_MotherName VARCHAR(200), IN p_HusbandName VARCHAR(200),
    IN p_UniversalAccountNumber VARCHAR(50), IN p_BankAccountNumber VARCHAR(50), IN p_BankName VARCHAR(200),
    IN p_BankIfscCode VARCHAR(20), IN p_BranchCode VARCHAR(50), IN p_EsiNumber VARCHAR(50), IN p_EpfNumber VARCHAR(50),
    IN p_EsiStartDate DATE, IN p_EpfStartDate DATE, IN p_ShoeSize VARCHAR(20), IN p_ShirtSize VARCHAR(20),
    IN p_PantSize VARCHAR(20), IN p_PaidLeave INT, IN p_CasualLeave INT, IN p_SickLeave INT, IN p_FestivalLeave INT,
    IN p_DateOfJoining DATE, IN p_CompanyId INT, IN p_EmployeeType VARCHAR(50), IN p_DateOfConfirmation DATE,
    IN p_ActiveDate DATE, IN p_StatusDate DATE, IN p_StatusReason VARCHAR(500), IN p_NomineeName VARCHAR(200),
    IN p_Religion VARCHAR(50), IN p_EducationalQualification VARCHAR(200), IN p_TechnicalQualification VARCHAR(200),
    IN p_UANDate DATE, IN p_EmployeeCategoryId INT, IN p_DepartmentId INT, IN p_NatureOfWorkId INT, IN p_UserId INT,
    IN p_PermanentAddress1 VARCHAR(500), IN p_PermanentAddress2 VARCHAR(500), IN p_PermanentPostOffice VARCHAR(100),
    IN p_PermanentPoliceStation VARCHAR(100), IN p_PermanentZoneId INT, IN p_PermanentSubZoneId INT,
    IN p_PermanentDistrictId INT, IN p_PermanentCityId INT, IN p_PermanentAreaId INT, IN p_PermanentPincode INT,
    IN p_SameAsPermanentAddress BOOLEAN, IN p_TemporaryAddress1 VARCHAR(500), IN p_TemporaryAddress2 VARCHAR(500),
    IN p_TemporaryPostOffice VARCHAR(100), IN p_TemporaryPoliceStation VARCHAR(100), IN p_TemporaryZoneId INT,
    IN p_TemporarySubZoneId INT, IN p_TemporaryDistrictId INT, IN p_TemporaryCityId INT, IN p_TemporaryAreaId INT,
    IN p_TemporaryPincode INT, IN p_PermanentLandmark VARCHAR(200), IN p_TemporaryLandmark VARCHAR(200))
BEGIN
    DECLARE v_EmployeeId INT;
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    START TRANSACTION;
    INSERT INTO Employee (EmployeeCode, FirstName, MiddleName, LastName, SiteId, EmployeeStatus, DesignationId, Gender,
        MaritalStatus, DateOfBirth, ContactNo, EmergencyContactNo, EmailId, AadharNo, PanNo, FatherName, MotherName,
        HusbandName, UniversalAccountNumber, BankAccountNumber, BankName, BankIfscCode, BranchCode, EsiNumber, EpfNumber,
        EsiStartDate, EpfStartDate, ShoeSize, ShirtSize, PantSize, PaidLeave, CasualLeave, SickLeave, FestivalLeave,
        DateOfJoining, CompanyId, EmployeeType, DateOfConfirmation, ActiveDate, StatusDate, StatusReason, NomineeName,
        Religion, EducationalQualification, TechnicalQualification, UANDate, EmployeeCategoryId, DepartmentId,
        NatureOfWorkId, UserId)
    VALUES (p_EmployeeCode, p_FirstName, p_MiddleName, p_LastName, p_SiteId, p_EmployeeStatus, p_DesignationId, p_Gender,
        p_MaritalStatus, p_DateOfBirth, p_ContactNo, p_EmergencyContactNo, p_EmailId, p_AadharNo, p_PanNo, p_FatherName,
        p_MotherName, p_HusbandName, p_UniversalAccountNumber, p_BankAccountNumber, p_BankName, p_BankIfscCode,
        p_BranchCode, p_EsiNumber, p_EpfNumber, p_EsiStartDate, p_EpfStartDate, p_ShoeSize, p_ShirtSize, p_PantSize,
        p_PaidLeave, p_CasualLeave, p_SickLeave, p_FestivalLeave, p_DateOfJoining, p_CompanyId, p_EmployeeType,
        p_DateOfConfirmation, p_ActiveDate, p_StatusDate, p_StatusReason, p_NomineeName, p_Religion,
        p_EducationalQualification, p_TechnicalQualification, p_UANDate, p_EmployeeCategoryId, p_DepartmentId,
        p_NatureOfWorkId, p_UserId);
    SET v_EmployeeId = LAST_INSERT_ID();
    INSERT INTO EmployeeAddress (EmployeeId, PermanentAddress1, PermanentAddress2, PermanentPostOffice,
        PermanentPoliceStation, PermanentZoneId, PermanentSubZoneId, PermanentDistrictId, PermanentCityId,
        PermanentAreaId, PermanentPincode, PermanentLandmark, SameAsPermanentAddress, TemporaryAddress1,
        TemporaryAddress2, TemporaryPostOffice, TemporaryPoliceStation, TemporaryZoneId, TemporarySubZoneId,
        TemporaryDistrictId, TemporaryCityId, TemporaryAreaId, TemporaryPincode, TemporaryLandmark)
    VALUES (v_EmployeeId, p_PermanentAddress1, p_PermanentAddress2, p_PermanentPostOffice, p_PermanentPoliceStation,
        p_PermanentZoneId, p_PermanentSubZoneId, p_PermanentDistrictId, p_PermanentCityId, p_PermanentAreaId,
        p_PermanentPincode, p_PermanentLandmark, COALESCE(p_SameAsPermanentAddress, FALSE), p_TemporaryAddress1,
        p_TemporaryAddress2, p_TemporaryPostOffice, p_TemporaryPoliceStation, p_TemporaryZoneId, p_TemporarySubZoneId,
        p_TemporaryDistrictId, p_TemporaryCityId, p_TemporaryAreaId, p_TemporaryPincode, p_TemporaryLandmark);
    COMMIT;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeUpdate(IN p_EmployeeId INT, IN p_EmployeeCode VARCHAR(50),
    IN p_FirstName VARCHAR(100), IN p_MiddleName VARCHAR(100), IN p_LastName VARCHAR(100), IN p_SiteId INT,
    IN p_EmployeeStatus VARCHAR(50), IN p_DesignationId INT, IN p_Gender VARCHAR(20), IN p_MaritalStatus VARCHAR(20),
    IN p_DateOfBirth DATE, IN p_ContactNo VARCHAR(50), IN p_EmergencyContactNo VARCHAR(50), IN p_EmailId VARCHAR(200),
    IN p_AadharNo BIGINT, IN p_PanNo VARCHAR(20), IN p_FatherName VARCHAR(200), IN p_MotherName VARCHAR(200),
    IN p_HusbandName VARCHAR(200), IN p_UniversalAccountNumber VARCHAR(50), IN p_BankAccountNumber VARCHAR(50),
    IN p_BankName VARCHAR(200), IN p_BankIfscCode VARCHAR(20), IN p_BranchCode VARCHAR(50), IN p_EsiNumber VARCHAR(50),
    IN p_EpfNumber VARCHAR(50), IN p_EsiStartDate DATE, IN p_EpfStartDate DATE, IN p_ShoeSize VARCHAR(20),
    IN p_ShirtSize VARCHAR(20), IN p_PantSize VARCHAR(20), IN p_PaidLeave INT, IN p_CasualLeave INT,
    IN p_SickLeave INT, IN p_FestivalLeave INT, IN p_DateOfJoining DATE, IN p_CompanyId INT,
    IN p_EmployeeType VARCHAR(50), IN p_DateOfConfirmation DATE, IN p_ActiveDate DATE, IN p_StatusDate DATE,
    IN p_StatusReason VARCHAR(500), IN p_NomineeName VARCHAR(200), IN p_Religion VARCHAR(50),
    IN p_EducationalQualification VARCHAR(200), IN p_TechnicalQualification VARCHAR(200), IN p_UANDate DATE,
    IN p_EmployeeCategoryId INT, IN p_DepartmentId INT, IN p_NatureOfWorkId INT, IN p_UserId INT, IN p_AddressId INT,
    IN p_PermanentAddress1 VARCHAR(500), IN p_PermanentAddress2 VARCHAR(500), IN p_PermanentPostOffice VARCHAR(100),
    IN p_PermanentPoliceStation VARCHAR(100), IN p_PermanentZoneId INT, IN p_PermanentSubZoneId INT,
    IN p_PermanentDistrictId INT, IN p_PermanentCityId INT, IN p_PermanentAreaId INT, IN p_PermanentPincode INT,
    IN p_SameAsPermanentAddress BOOLEAN, IN p_TemporaryAddress1 VARCHAR(500), IN p_TemporaryAddress2 VARCHAR(500),
    IN p_TemporaryPostOffice VARCHAR(100), IN p_TemporaryPoliceStation VARCHAR(100), IN p_TemporaryZoneId INT,
    IN p_TemporarySubZoneId INT, IN p_TemporaryDistrictId INT, IN p_TemporaryCityId INT, IN p_TemporaryAreaId INT,
    IN p_TemporaryPincode INT, IN p_PermanentLandmark VARCHAR(200), IN p_TemporaryLandmark VARCHAR(200))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    START TRANSACTION;
    UPDATE Employee
    SET EmployeeCode = p_EmployeeCode, FirstName = p_FirstName, MiddleName = p_MiddleName, LastName = p_LastName,
        SiteId = p_SiteId, EmployeeStatus = p_EmployeeStatus, DesignationId = p_DesignationId, Gender = p_Gender,
        MaritalStatus = p_MaritalStatus, DateOfBirth = p_DateOfBirth, ContactNo = p_ContactNo,
        EmergencyContactNo = p_EmergencyContactNo, EmailId = p_EmailId, AadharNo = p_AadharNo, PanNo = p_PanNo,
        FatherName = p_FatherName, MotherName = p_MotherName, HusbandName = p_HusbandName,
        UniversalAccountNumber = p_UniversalAccountNumber, BankAccountNumber = p_BankAccountNumber,
        BankName = p_BankName, BankIfscCode = p_BankIfscCode, BranchCode = p_BranchCode, EsiNumber = p_EsiNumber,
        EpfNumber = p_EpfNumber, EsiStartDate = p_EsiStartDate, EpfStartDate = p_EpfStartDate, ShoeSize = p_ShoeSize,
        ShirtSize = p_ShirtSize, PantSize = p_PantSize, PaidLeave = p_PaidLeave, CasualLeave = p_CasualLeave,
        SickLeave = p_SickLeave, FestivalLeave = p_FestivalLeave, DateOfJoining = p_DateOfJoining,
        CompanyId = p_CompanyId, EmployeeType = p_EmployeeType, DateOfConfirmation = p_DateOfConfirmation,
        ActiveDate = p_ActiveDate, StatusDate = p_StatusDate, StatusReason = p_StatusReason,
        NomineeName = p_NomineeName, Religion = p_Religion, EducationalQualification = p_EducationalQualification,
        TechnicalQualification = p_TechnicalQualification, UANDate = p_UANDate,
        EmployeeCategoryId = p_EmployeeCategoryId, DepartmentId = p_DepartmentId, NatureOfWorkId = p_NatureOfWorkId,
        UserId = p_UserId
    WHERE EmployeeId = p_EmployeeId;
    UPDATE EmployeeAddress
    SET PermanentAddress1 = p_PermanentAddress1, PermanentAddress2 = p_PermanentAddress2,
        PermanentPostOffice = p_PermanentPostOffice, PermanentPoliceStation = p_PermanentPoliceStation,
        PermanentZoneId = p_PermanentZoneId, PermanentSubZoneId = p_PermanentSubZoneId,
        PermanentDistrictId = p_PermanentDistrictId, PermanentCityId = p_PermanentCityId,
        PermanentAreaId = p_PermanentAreaId, PermanentPincode = p_PermanentPincode,
        PermanentLandmark = p_PermanentLandmark, SameAsPermanentAddress = COALESCE(p_SameAsPermanentAddress, FALSE),
        TemporaryAddress1 = p_TemporaryAddress1, TemporaryAddress2 = p_TemporaryAddress2,
        TemporaryPostOffice = p_TemporaryPostOffice, TemporaryPoliceStation = p_TemporaryPoliceStation,
        TemporaryZoneId = p_TemporaryZoneId, TemporarySubZoneId = p_TemporarySubZoneId,
        TemporaryDistrictId = p_TemporaryDistrictId, TemporaryCityId = p_TemporaryCityId,
        TemporaryAreaId = p_TemporaryAreaId, TemporaryPincode = p_TemporaryPincode,
        TemporaryLandmark = p_TemporaryLandmark
    WHERE AddressId = p_AddressId AND EmployeeId = p_EmployeeId;
    COMMIT;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDelete(IN p_EmployeeId INT, IN p_AddressId INT)
BEGIN
    DELETE FROM EmployeeAddress WHERE AddressId = p_AddressId AND EmployeeId = p_EmployeeId;
    DELETE FROM Employee WHERE EmployeeId = p_EmployeeId;
END //

-- Takes a temporary employee into the company.
CREATE OR REPLACE PROCEDURE udspTemporaryEmployeeUpdate(IN p_EmployeeId INT, IN p_CompanyId INT)
BEGIN
    UPDATE Employee SET CompanyId = p_CompanyId WHERE EmployeeId = p_EmployeeId;
END //

-- The company's employees of a designation who are in the databank: not allocated to any work order today.
-- Their pay type is the one of their latest attendance.
CREATE OR REPLACE PROCEDURE udspDatabankEmployeeDdlSelect(IN p_CompanyId INT, IN p_DesignationId INT)
BEGIN
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        COALESCE((SELECT at.PayType FROM EmployeeAttendance at WHERE at.EmployeeId = e.EmployeeId
            ORDER BY at.AttendanceYear DESC, at.AttendanceMonth DESC, at.AttendanceId DESC LIMIT 1), '') AS PayType,
        e.Gender, e.DesignationId, dg.DesignationName
    FROM Employee e
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    WHERE e.CompanyId = p_CompanyId
      AND (p_DesignationId IS NULL OR p_DesignationId = 0 OR e.DesignationId = p_DesignationId)
      AND NOT EXISTS (SELECT 1 FROM EmployeeAllocation ea WHERE ea.EmployeeId = e.EmployeeId
          AND ea.FromDate <= CURDATE() AND (ea.ToDate IS NULL OR ea.ToDate >= CURDATE()))
    ORDER BY EmployeeName;
END //

-- Employees allocated to the work order at some time in the month (company and designation 0 mean any),
-- with the pay type of the work order's service.
CREATE OR REPLACE PROCEDURE udspAllocatedEmployeeDdlSelect(IN p_WorkOrderId INT, IN p_CompanyId INT,
    IN p_DesignationId INT, IN p_AttendanceMonth INT, IN p_AttendanceYear INT)
BEGIN
    DECLARE v_MonthStart DATE DEFAULT MAKEDATE(p_AttendanceYear, 1) + INTERVAL (p_AttendanceMonth - 1) MONTH;
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        COALESCE((SELECT ws.PayType FROM WorkOrderService ws WHERE ws.WorkOrderId = p_WorkOrderId
            ORDER BY ws.ServiceId LIMIT 1), '') AS PayType,
        e.Gender, ea.DesignationId, dg.DesignationName
    FROM (SELECT EmployeeId, MAX(DesignationId) AS DesignationId FROM EmployeeAllocation
          WHERE WorkOrderId = p_WorkOrderId
            AND (p_CompanyId IS NULL OR p_CompanyId = 0 OR CompanyId = p_CompanyId)
            AND (p_DesignationId IS NULL OR p_DesignationId = 0 OR DesignationId = p_DesignationId)
            AND FromDate <= LAST_DAY(v_MonthStart) AND (ToDate IS NULL OR ToDate >= v_MonthStart)
          GROUP BY EmployeeId) ea
    JOIN Employee e ON e.EmployeeId = ea.EmployeeId
    LEFT JOIN Designation dg ON dg.DesignationId = ea.DesignationId
    ORDER BY EmployeeName;
END //

-- Employees allocated to the work order at some time in the month.
CREATE OR REPLACE PROCEDURE udspWorkOrderWiseActiveEmployeeDdlSelect(IN p_WorkOrderId INT, IN p_Month INT,
    IN p_Year INT)
BEGIN
    DECLARE v_MonthStart DATE DEFAULT MAKEDATE(p_Year, 1) + INTERVAL (p_Month - 1) MONTH;
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName
    FROM Employee e
    WHERE EXISTS (SELECT 1 FROM EmployeeAllocation ea WHERE ea.EmployeeId = e.EmployeeId
        AND ea.WorkOrderId = p_WorkOrderId
        AND ea.FromDate <= LAST_DAY(v_MonthStart) AND (ea.ToDate IS NULL OR ea.ToDate >= v_MonthStart))
    ORDER BY EmployeeName;
END //

-- Employees allocated to the work order on the date, with what the muster roll holds for them that day.
CREATE OR REPLACE PROCEDURE udspAllocatedEmployeeDdlSelectForMusterRoll(IN p_WorkOrderId INT,
    IN p_AttendanceDate DATE)
BEGIN
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        CAST(COALESCE(SUM(m.AttendanceStatus = 'Present'), 0) AS DECIMAL(6, 2)) AS Present,
        CAST(COALESCE(SUM(m.AttendanceStatus = 'Absent'), 0) AS DECIMAL(6, 2)) AS Absent,
        CAST(COALESCE(SUM(m.AttendanceStatus = 'Leave'), 0) AS DECIMAL(6, 2)) AS `Leave`,
        CAST(COALESCE(SUM(m.AttendanceStatus = 'Holiday'), 0) AS DECIMAL(6, 2)) AS Holiday,
        CAST(COALESCE(SUM(m.AttendanceStatus = 'WeeklyOff'), 0) AS DECIMAL(6, 2)) AS WeeklyOff,
        CAST(COALESCE(SUM(m.OvertimeHours), 0) AS DECIMAL(6, 2)) AS OTHours,
        CAST(COALESCE(SUM(m.NoOfDaysOnHoliday), 0) AS DECIMAL(6, 2)) AS AttendedDaysOnHoliday
    FROM Employee e
    LEFT JOIN MusterRoll m ON m.EmployeeId = e.EmployeeId AND m.WorkOrderId = p_WorkOrderId
        AND m.AttendanceDate = p_AttendanceDate
    WHERE EXISTS (SELECT 1 FROM EmployeeAllocation ea WHERE ea.EmployeeId = e.EmployeeId
        AND ea.WorkOrderId = p_WorkOrderId
        AND ea.FromDate <= p_AttendanceDate AND (ea.ToDate IS NULL OR ea.ToDate >= p_AttendanceDate))
    GROUP BY e.EmployeeId, e.FirstName, e.MiddleName, e.LastName
    ORDER BY EmployeeName;
END //

-- The company's employees for a drop-down: EmpName shows the code before the name.
CREATE OR REPLACE PROCEDURE udspEmployeeDdlSelectCompanyWise(IN p_CompanyId INT)
BEGIN
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        e.EmailId, e.ContactNo, e.EmployeeCode AS EmpCode,
        CONCAT(e.EmployeeCode, ' - ', CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')))
            AS EmpName
    FROM Employee e
    WHERE e.CompanyId = p_CompanyId
    ORDER BY EmployeeName;
END //

-- Employees allocated to the work order in the month, with the days to put on their attendance:
-- summed from the muster roll when the attendance type is 'MusterRoll', else the attendance already kept;
-- the pay type is the kept attendance's, else the work order service's.
CREATE OR REPLACE PROCEDURE udspAllocatedEmployeeDdlSelectForEmployeeAttendance(IN p_WorkOrderId INT,
    IN p_AttendanceMonth INT, IN p_AttendanceYear INT, IN p_AttendanceType VARCHAR(50))
BEGIN
    DECLARE v_MonthStart DATE DEFAULT MAKEDATE(p_AttendanceYear, 1) + INTERVAL (p_AttendanceMonth - 1) MONTH;
    SELECT e.EmployeeId, CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        COALESCE(at.PayType, (SELECT ws.PayType FROM WorkOrderService ws WHERE ws.WorkOrderId = p_WorkOrderId
            ORDER BY ws.ServiceId LIMIT 1), '') AS PayType,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.Present, 0), COALESCE(at.AttendedDays, 0)) AS DECIMAL(6, 2))
            AS DaysAttended,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.`Leave`, 0), COALESCE(at.PaidLeaveTaken, 0)) AS DECIMAL(6, 2))
            AS PaidLeaveTaken,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.Holiday, 0), COALESCE(at.FestivalLeaveAndHolidayTaken, 0))
            AS DECIMAL(6, 2)) AS FestivalLeaveAndHolidayTaken,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.WeeklyOff, 0), COALESCE(at.WeeklyOffDays, 0)) AS DECIMAL(6, 2))
            AS WeeklyOffDays,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.OTHours, 0), COALESCE(at.OvertimeHours, 0)) AS DECIMAL(6, 2))
            AS OvertimeHours,
        CAST(IF(p_AttendanceType = 'MusterRoll', COALESCE(mr.AttendedDaysOnHoliday, 0), COALESCE(at.AttendedDaysOnHoliday, 0))
            AS DECIMAL(6, 2)) AS AttendedDaysOnHoliday,
        dg.DesignationName
    FROM (SELECT EmployeeId, MAX(DesignationId) AS DesignationId FROM EmployeeAllocation
          WHERE WorkOrderId = p_WorkOrderId
            AND FromDate <= LAST_DAY(v_MonthStart) AND (ToDate IS NULL OR ToDate >= v_MonthStart)
          GROUP BY EmployeeId) ea
    JOIN Employee e ON e.EmployeeId = ea.EmployeeId
    LEFT JOIN Designation dg ON dg.DesignationId = ea.DesignationId
    LEFT JOIN EmployeeAttendance at ON at.AttendanceId = (SELECT MAX(a2.AttendanceId) FROM EmployeeAttendance a2
        WHERE a2.EmployeeId = e.EmployeeId AND a2.WorkOrderId = p_WorkOrderId
          AND a2.AttendanceMonth = p_AttendanceMonth AND a2.AttendanceYear = p_AttendanceYear)
    LEFT JOIN (SELECT m.EmployeeId,
            COALESCE(SUM(m.AttendanceStatus = 'Present'), 0) AS Present,
            COALESCE(SUM(m.AttendanceStatus = 'Leave'), 0) AS `Leave`,
            COALESCE(SUM(m.AttendanceStatus = 'Holiday'), 0) AS Holiday,
            COALESCE(SUM(m.AttendanceStatus = 'WeeklyOff'), 0) AS WeeklyOff,
            COALESCE(SUM(m.OvertimeHours), 0) AS OTHours,
            COALESCE(SUM(m.NoOfDaysOnHoliday), 0) AS AttendedDaysOnHoliday
        FROM MusterRoll m
        WHERE m.WorkOrderId = p_WorkOrderId AND m.AttendanceDate BETWEEN v_MonthStart AND LAST_DAY(v_MonthStart)
        GROUP BY m.EmployeeId) mr ON mr.EmployeeId = e.EmployeeId
    ORDER BY EmployeeName;
END //

DELIMITER ;
