CREATE TABLE IF NOT EXISTS EmployeeCategory (
    EmployeeCategoryId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeCategoryName VARCHAR(100) NOT NULL,
    DepartmentId INT NOT NULL,
    UserId INT NULL
);
