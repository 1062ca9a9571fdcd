-- One users table for the Users, UserRegistration and UserList jobs.
CREATE TABLE IF NOT EXISTS Users (
    UserId INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(100) NOT NULL,
    EmailId VARCHAR(200) NULL,
    PhoneNumber VARCHAR(20) NULL,
    CompanyId INT NULL,
    RoleIds VARCHAR(100) NULL,
    Active BOOLEAN NOT NULL DEFAULT 1,
    PasswordHash VARBINARY(255) NULL,
    PasswordSalt VARBINARY(255) NULL,
    Name VARCHAR(200) NULL,
    DOB DATE NULL,
    ProfilePic_Url VARCHAR(500) NULL,
    CreatedUserId INT NULL,
    UNIQUE KEY UQ_Users_UserName (UserName)
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspUserSelect(IN p_UserId INT, IN p_UserName VARCHAR(100))
BEGIN
    SELECT UserId, UserName, EmailId, PhoneNumber, IFNULL(CompanyId, 0) AS CompanyId, RoleIds, Active,
        IFNULL(PasswordHash, x'') AS PasswordHash, IFNULL(PasswordSalt, x'') AS PasswordSalt
    FROM Users
    WHERE (IFNULL(p_UserId, 0) = 0 OR UserId = p_UserId)
        AND (IFNULL(p_UserName, '') = '' OR UserName = p_UserName)
    ORDER BY UserId;
END //

CREATE OR REPLACE PROCEDURE udspUserRegister(IN p_UserName VARCHAR(100), IN p_EmailId VARCHAR(200),
    IN p_PhoneNumber VARCHAR(20), IN p_CompanyId INT, IN p_RoleIds VARCHAR(100), IN p_PasswordHash VARBINARY(255),
    IN p_PasswordSalt VARBINARY(255), IN p_CreatedUserId INT)
BEGIN
    INSERT INTO Users (UserName, EmailId, PhoneNumber, CompanyId, RoleIds, PasswordHash, PasswordSalt, CreatedUserId)
    VALUES (p_UserName, p_EmailId, p_PhoneNumber, p_CompanyId, p_RoleIds, p_PasswordHash, p_PasswordSalt, p_CreatedUserId);
END //

CREATE OR REPLACE PROCEDURE udspUserUpdate(IN p_UserId INT, IN p_UserName VARCHAR(100), IN p_EmailId VARCHAR(200),
    IN p_PhoneNumber VARCHAR(20), IN p_CompanyId INT, IN p_RoleIds VARCHAR(100), IN p_PasswordHash VARBINARY(255),
    IN p_PasswordSalt VARBINARY(255))
BEGIN
    UPDATE Users
    SET UserName = p_UserName, EmailId = p_EmailId, PhoneNumber = p_PhoneNumber, CompanyId = p_CompanyId,
        RoleIds = p_RoleIds, PasswordHash = p_PasswordHash, PasswordSalt = p_PasswordSalt
    WHERE UserId = p_UserId;
END //

CREATE OR REPLACE PROCEDURE udspUserDelete(IN p_UserId INT)
BEGIN
    DELETE FROM Users WHERE UserId = p_UserId;
END //

-- UserRegistration: the password comes as a SHA-512 hex string, the role as its name.
CREATE OR REPLACE PROCEDURE udspUserInsert(IN p_Email VARCHAR(200), IN p_PasswordHash VARCHAR(255),
    IN p_PhoneNumber VARCHAR(20), IN p_UserName VARCHAR(100), IN p_Name VARCHAR(200), IN p_Role VARCHAR(100),
    IN p_DOB DATE, IN p_ProfilePic_Url VARCHAR(500), IN p_result VARCHAR(10))
BEGIN
    INSERT INTO Users (UserName, EmailId, PhoneNumber, RoleIds, PasswordHash, Name, DOB, ProfilePic_Url)
    VALUES (p_UserName, p_Email, p_PhoneNumber, p_Role, p_PasswordHash, p_Name, p_DOB, p_ProfilePic_Url);
END //

-- UserList: the company's users with their company and the names of their roles.
CREATE OR REPLACE PROCEDURE udspUserListSelect(IN p_CompanyId INT)
BEGIN
    SELECT u.UserId, u.EmailId, u.UserName, u.PhoneNumber, u.CompanyId, u.RoleIds, u.Active, c.CompanyName,
        (SELECT GROUP_CONCAT(r.RoleName ORDER BY r.RoleId SEPARATOR ', ') FROM Role r
         WHERE FIND_IN_SET(r.RoleId, REPLACE(u.RoleIds, ' ', ''))) AS Role
    FROM Users u
    LEFT JOIN Company c ON c.CompanyId = u.CompanyId
    WHERE u.CompanyId = p_CompanyId
    ORDER BY u.UserId;
END //

CREATE OR REPLACE PROCEDURE udspUserStatusUpdate(IN p_UserId INT, IN p_Active BOOLEAN)
BEGIN
    UPDATE Users SET Active = p_Active WHERE UserId = p_UserId;
END //

DELIMITER ;
