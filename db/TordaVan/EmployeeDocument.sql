CREATE TABLE IF NOT EXISTS EmployeeDocuments (
    EmployeeDocumentId INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeId INT NOT NULL,
    DocumentTypeId INT NOT NULL,
    DocumentUrl VARCHAR(1000) NOT NULL,
    UserId INT NULL
);

DELIMITER //

-- An employee's documents, or one document by its id.
CREATE OR REPLACE PROCEDURE udspEmployeeDocumentsSelect(IN p_EmployeeId INT, IN p_EmployeeDocumentId INT)
BEGIN
    SELECT d.EmployeeDocumentId, d.EmployeeId,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        d.DocumentTypeId, dt.DocumentTypeName, d.DocumentUrl
    FROM EmployeeDocuments d
    LEFT JOIN Employee e ON e.EmployeeId = d.EmployeeId
    LEFT JOIN DocumentType dt ON dt.DocumentTypeId = d.DocumentTypeId
    WHERE (p_EmployeeId IS NULL OR d.EmployeeId = p_EmployeeId)
      AND (p_EmployeeDocumentId IS NULL OR d.EmployeeDocumentId = p_EmployeeDocumentId)
    ORDER BY d.EmployeeDocumentId;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDocumentsInsert(IN p_EmployeeId INT, IN p_DocumentTypeId INT,
    IN p_DocumentUrl VARCHAR(1000), IN p_UserId INT)
BEGIN
    INSERT INTO EmployeeDocuments (EmployeeId, DocumentTypeId, DocumentUrl, UserId)
    VALUES (p_EmployeeId, p_DocumentTypeId, p_DocumentUrl, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeDocumentsDelete(IN p_EmployeeDocumentId INT)
BEGIN
    DELETE FROM EmployeeDocuments WHERE EmployeeDocumentId = p_EmployeeDocumentId;
END //

DELIMITER ;
