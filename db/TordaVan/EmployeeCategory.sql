CREATE TABLE IF NOT EXISTS EmployeeCategory (
    EmployeeCategoryId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeCategoryName VARCHAR(100) NOT NULL,
    DepartmentId INT NOT NULL,
    UserId INT NULL
);

DELIMITER //

-- The nature of work of a category is that of its department.
CREATE OR REPLACE PROCEDURE udspEmployeeCategorySelect(IN p_EmployeeCategoryId INT)
BEGIN
    SELECT ec.EmployeeCategoryId, ec.EmployeeCategoryName, ec.DepartmentId, d.DepartmentName,
        COALESCE(d.NatureOfWorkId, 0) AS NatureOfWorkId, nw.NatureOfWork
    FROM EmployeeCategory ec
    LEFT JOIN Department d ON d.DepartmentId = ec.DepartmentId
    LEFT JOIN NatureOfWork nw ON nw.NatureOfWorkId = d.NatureOfWorkId
    WHERE p_EmployeeCategoryId IS NULL OR ec.EmployeeCategoryId = p_EmployeeCategoryId
    ORDER BY ec.EmployeeCategoryId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeCategoryInsert(IN p_EmployeeCategoryName VARCHAR(100), IN p_DepartmentId INT,
    IN p_UserId INT)
BEGIN
    INSERT INTO EmployeeCategory (EmployeeCategoryName, DepartmentId, UserId)
    VALUES (p_EmployeeCategoryName, p_DepartmentId, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeCategoryUpdate(IN p_EmployeeCategoryId INT, IN p_EmployeeCategoryName VARCHAR(100),
    IN p_DepartmentId INT, IN p_UserId INT)
BEGIN
    UPDATE EmployeeCategory
    SET EmployeeCategoryName = p_EmployeeCategoryName, DepartmentId = p_DepartmentId, UserId = p_UserId
    WHERE EmployeeCategoryId = p_EmployeeCategoryId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeCategoryDelete(IN p_EmployeeCategoryId INT)
BEGIN
    DELETE FROM EmployeeCategory WHERE EmployeeCategoryId = p_EmployeeCategoryId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeCategoryDdlSelect(IN p_DepartmentId INT)
BEGIN
    SELECT EmployeeCategoryId, EmployeeCategoryName
    FROM EmployeeCategory
    WHERE DepartmentId = p_DepartmentId
    ORDER BY EmployeeCategoryName;
END //

DELIMITER ;
