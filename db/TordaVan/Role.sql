CREATE TABLE IF NOT EXISTS Role (
    RoleId INT AUTO_INCREMENT PRIMARY KEY,
    RoleName VARCHAR(100) NOT NULL,
    UserId INT NULL,
    UNIQUE KEY UQ_Role_RoleName (RoleName)
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspRoleSelect(IN p_RoleId INT)
BEGIN
    SELECT RoleId, RoleName
    FROM Role
    WHERE p_RoleId IS NULL OR RoleId = p_RoleId
    ORDER BY RoleId;
END //

-- Role names are unique: a second role of the same name is refused.
CREATE OR REPLACE PROCEDURE udspRoleInsert(IN p_RoleName VARCHAR(100), IN p_UserId INT)
BEGIN
    INSERT INTO Role (RoleName, UserId) VALUES (p_RoleName, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspRoleUpdate(IN p_RoleId INT, IN p_RoleName VARCHAR(100), IN p_UserId INT)
BEGIN
    UPDATE Role SET RoleName = p_RoleName, UserId = p_UserId WHERE RoleId = p_RoleId;
END //

CREATE OR REPLACE PROCEDURE udspRoleDelete(IN p_RoleId INT)
BEGIN
    DELETE FROM Role WHERE RoleId = p_RoleId;
END //

CREATE OR REPLACE PROCEDURE udspRoleDdlSelect()
BEGIN
    SELECT RoleId, RoleName FROM Role ORDER BY RoleName;
END //

DELIMITER ;
