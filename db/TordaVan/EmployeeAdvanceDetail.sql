-- The instalments taken back on an advance (written when salaries are made).
CREATE TABLE IF NOT EXISTS EmployeeAdvanceDetail (
    EmployeeAdvanceDetailId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeAdvanceId INT NOT NULL,
    PaidAmount DECIMAL(18, 2) NULL,
    PaidDate DATE NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspEmployeeAdvanceDetailSelect(IN p_EmployeeAdvanceId INT)
BEGIN
    SELECT EmployeeAdvanceDetailId, EmployeeAdvanceId, PaidAmount, PaidDate
    FROM EmployeeAdvanceDetail
    WHERE EmployeeAdvanceId = p_EmployeeAdvanceId
    ORDER BY PaidDate, EmployeeAdvanceDetailId;
END //

DELIMITER ;
