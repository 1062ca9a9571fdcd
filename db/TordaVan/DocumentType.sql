CREATE TABLE IF NOT EXISTS DocumentType (
    DocumentTypeId INT AUTO_INCREMENT PRIMARY KEY,
    DocumentTypeName VARCHAR(100) NOT NULL,
    UserId INT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspDocumentTypeSelect(IN p_DocumentTypeId INT)
BEGIN
    SELECT DocumentTypeId, DocumentTypeName
    FROM DocumentType
    WHERE p_DocumentTypeId IS NULL OR DocumentTypeId = p_DocumentTypeId
    ORDER BY DocumentTypeId;
END //

CREATE OR REPLACE PROCEDURE udspDocumentTypeInsert(IN p_DocumentTypeName VARCHAR(100), IN p_UserId INT)
BEGIN
    INSERT INTO DocumentType (DocumentTypeName, UserId)
    VALUES (p_DocumentTypeName, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspDocumentTypeUpdate(IN p_DocumentTypeId INT, IN p_DocumentTypeName VARCHAR(100),
    IN p_UserId INT)
BEGIN
    UPDATE DocumentType
    SET DocumentTypeName = p_DocumentTypeName, UserId = p_UserId
    WHERE DocumentTypeId = p_DocumentTypeId;
END //

CREATE OR REPLACE PROCEDURE udspDocumentTypeDelete(IN p_DocumentTypeId INT)
BEGIN
    DELETE FROM DocumentType WHERE DocumentTypeId = p_DocumentTypeId;
END //

CREATE OR REPLACE PROCEDURE udspDocumentTypeDdlSelect()
BEGIN
    SELECT DocumentTypeId, DocumentTypeName FROM DocumentType ORDER BY DocumentTypeName;
END //

DELIMITER ;
