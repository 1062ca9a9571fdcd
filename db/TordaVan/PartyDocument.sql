CREATE TABLE IF NOT EXISTS PartyDocuments (
    PartyDocumentId INT AUTO_INCREMENT PRIMARY KEY,
    PartyId INT NOT NULL,
    SiteId INT NOT NULL,
    DocumentTypeId INT NOT NULL,
    DocumentUrl VARCHAR(500) NOT NULL,
    UserId INT NULL
);

DELIMITER //

-- The documents of a party (p_PartyId), or the one document of p_PartyDocumentId.
CREATE OR REPLACE PROCEDURE udspPartyDocumentsSelect(IN p_PartyId INT, IN p_PartyDocumentId INT)
BEGIN
    SELECT pd.PartyDocumentId, pd.PartyId, pd.SiteId, pd.DocumentTypeId, pd.DocumentUrl, dt.DocumentTypeName, s.SiteName
    FROM PartyDocuments pd
    LEFT JOIN DocumentType dt ON dt.DocumentTypeId = pd.DocumentTypeId
    LEFT JOIN Site s ON s.SiteId = pd.SiteId
    WHERE (p_PartyId IS NULL OR pd.PartyId = p_PartyId)
        AND (p_PartyDocumentId IS NULL OR pd.PartyDocumentId = p_PartyDocumentId)
    ORDER BY pd.PartyDocumentId;
END //

CREATE OR REPLACE PROCEDURE udspPartyDocumentsInsert(IN p_PartyId INT, IN p_SiteId INT, IN p_DocumentTypeId INT,
    IN p_DocumentUrl VARCHAR(500), IN p_UserId INT)
BEGIN
    INSERT INTO PartyDocuments (PartyId, SiteId, DocumentTypeId, DocumentUrl, UserId)
    VALUES (p_PartyId, p_SiteId, p_DocumentTypeId, p_DocumentUrl, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspPartyDocumentsUpdate(IN p_PartyDocumentId INT, IN p_PartyId INT, IN p_SiteId INT,
    IN p_DocumentTypeId INT, IN p_DocumentUrl VARCHAR(500))
BEGIN
    UPDATE PartyDocuments
    SET PartyId = p_PartyId, SiteId = p_SiteId, DocumentTypeId = p_DocumentTypeId, DocumentUrl = p_DocumentUrl
    WHERE PartyDocumentId = p_PartyDocumentId;
END //

CREATE OR REPLACE PROCEDURE udspPartyDocumentsDelete(IN p_PartyDocumentId INT)
BEGIN
    DELETE FROM PartyDocuments WHERE PartyDocumentId = p_PartyDocumentId;
END //

DELIMITER ;
