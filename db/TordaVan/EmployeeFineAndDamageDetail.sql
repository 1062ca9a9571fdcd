-- The instalments taken back on a fine or damage (written when salaries are made).
CREATE TABLE IF NOT EXISTS EmployeeFineAndDamageDetail (
    FineAndDamageDetailId INT AUTO_INCREMENT PRIMARY KEY,
    FineAndDamageId INT NOT NULL,
    PaidAmount DECIMAL(18, 2) NULL,
    PaidDate DATE NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspEmployeeFineAndDamageDetailSelect(IN p_FineAndDamageId INT)
BEGIN
    SELECT FineAndDamageDetailId, FineAndDamageId, PaidAmount, PaidDate
    FROM EmployeeFineAndDamageDetail
    WHERE FineAndDamageId = p_FineAndDamageId
    ORDER BY PaidDate, FineAndDamageDetailId;
END //

DELIMITER ;
