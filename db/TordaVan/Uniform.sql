CREATE TABLE IF NOT EXISTS Uniform (
    UniformId INT AUTO_INCREMENT PRIMARY KEY,
    UniformTypeId INT NOT NULL,
    Gender VARCHAR(20) NOT NULL,
    UniformSize VARCHAR(50) NULL,
    UniformColor VARCHAR(50) NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspUniformSelect(IN p_UniformId INT)
BEGIN
    SELECT u.UniformId, u.UniformTypeId, u.Gender, u.UniformSize, u.UniformColor, ut.UniformTypeName
    FROM Uniform u
    LEFT JOIN UniformType ut ON ut.UniformTypeId = u.UniformTypeId
    WHERE p_UniformId IS NULL OR u.UniformId = p_UniformId
    ORDER BY u.UniformId;
END //

CREATE OR REPLACE PROCEDURE udspUniformInsert(IN p_UniformTypeId INT, IN p_Gender VARCHAR(20), IN p_UniformSize VARCHAR(50),
    IN p_UniformColor VARCHAR(50), IN p_UserId INT)
BEGIN
    INSERT INTO Uniform (UniformTypeId, Gender, UniformSize, UniformColor, UserId)
    VALUES (p_UniformTypeId, p_Gender, p_UniformSize, p_UniformColor, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspUniformUpdate(IN p_UniformId INT, IN p_UniformTypeId INT, IN p_Gender VARCHAR(20),
    IN p_UniformSize VARCHAR(50), IN p_UniformColor VARCHAR(50), IN p_UserId INT)
BEGIN
    UPDATE Uniform
    SET UniformTypeId = p_UniformTypeId, Gender = p_Gender, UniformSize = p_UniformSize, UniformColor = p_UniformColor,
        UserId = p_UserId
    WHERE UniformId = p_UniformId;
END //

CREATE OR REPLACE PROCEDURE udspUniformDelete(IN p_UniformId INT)
BEGIN
    DELETE FROM Uniform WHERE UniformId = p_UniformId;
END //

-- The uniforms of one gender, named by type, size and colour.
CREATE OR REPLACE PROCEDURE udspUniformDdlSelect(IN p_Gender VARCHAR(20))
BEGIN
    SELECT u.UniformId, CONCAT_WS(' - ', ut.UniformTypeName, u.UniformSize, u.UniformColor) AS UniformName
    FROM Uniform u
    LEFT JOIN UniformType ut ON ut.UniformTypeId = u.UniformTypeId
    WHERE u.Gender = p_Gender
    ORDER BY UniformName;
END //

DELIMITER ;
