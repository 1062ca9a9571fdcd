CREATE TABLE IF NOT EXISTS UnitOfMeasurement (
    UnitId INT AUTO_INCREMENT PRIMARY KEY,
    UnitName VARCHAR(100) NOT NULL,
    UnitDesc VARCHAR(500) NULL,
    UnitValue DECIMAL(18, 2) NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspUnitOfMeasurementSelect(IN p_UnitId INT)
BEGIN
    SELECT UnitId, UnitName, UnitDesc, UnitValue
    FROM UnitOfMeasurement
    WHERE p_UnitId IS NULL OR UnitId = p_UnitId
    ORDER BY UnitId;
END //

CREATE OR REPLACE PROCEDURE udspUnitOfMeasurementInsert(IN p_UnitName VARCHAR(100), IN p_UnitDesc VARCHAR(500),
    IN p_UnitValue DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    INSERT INTO UnitOfMeasurement (UnitName, UnitDesc, UnitValue, UserId)
    VALUES (p_UnitName, p_UnitDesc, p_UnitValue, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspUnitOfMeasurementUpdate(IN p_UnitId INT, IN p_UnitName VARCHAR(100),
    IN p_UnitDesc VARCHAR(500), IN p_UnitValue DECIMAL(18, 2), IN p_UserId INT)
BEGIN
    UPDATE UnitOfMeasurement
    SET UnitName = p_UnitName, UnitDesc = p_UnitDesc, UnitValue = p_UnitValue, UserId = p_UserId
    WHERE UnitId = p_UnitId;
END //

CREATE OR REPLACE PROCEDURE udspUnitOfMeasurementDelete(IN p_UnitId INT)
BEGIN
    DELETE FROM UnitOfMeasurement WHERE UnitId = p_UnitId;
END //

CREATE OR REPLACE PROCEDURE udspUnitOfMeasurementDdlSelect()
BEGIN
    SELECT UnitId, UnitName FROM UnitOfMeasurement ORDER BY UnitName;
END //

DELIMITER ;
