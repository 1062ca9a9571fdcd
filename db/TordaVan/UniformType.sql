CREATE TABLE IF NOT EXISTS UniformType (
    UniformTypeId INT AUTO_INCREMENT PRIMARY KEY,
    UniformTypeName VARCHAR(100) NOT NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspUniformTypeSelect(IN p_UniformTypeId INT)
BEGIN
    SELECT UniformTypeId, UniformTypeName
    FROM UniformType
    WHERE p_UniformTypeId IS NULL OR UniformTypeId = p_UniformTypeId
    ORDER BY UniformTypeId;
END //

CREATE OR REPLACE PROCEDURE udspUniformTypeInsert(IN p_UniformTypeName VARCHAR(100), IN p_UserId INT)
BEGIN
    INSERT INTO UniformType (UniformTypeName, UserId) VALUES (p_UniformTypeName, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspUniformTypeUpdate(IN p_UniformTypeId INT, IN p_UniformTypeName VARCHAR(100), IN p_UserId INT)
BEGIN
    UPDATE UniformType
    SET UniformTypeName = p_UniformTypeName, UserId = p_UserId
    WHERE UniformTypeId = p_UniformTypeId;
END //

CREATE OR REPLACE PROCEDURE udspUniformTypeDelete(IN p_UniformTypeId INT)
BEGIN
    DELETE FROM UniformType WHERE UniformTypeId = p_UniformTypeId;
END //

CREATE OR REPLACE PROCEDURE udspUniformTypeDdlSelect()
BEGIN
    SELECT UniformTypeId, UniformTypeName FROM UniformType ORDER BY UniformTypeName;
END //

DELIMITER ;
