CREATE TABLE IF NOT EXISTS PartyBank (
    BankId INT AUTO_INCREMENT PRIMARY KEY,
    PartyId INT NOT NULL,
    AccountName VARCHAR(200) NOT NULL,
    BankName VARCHAR(200) NULL,
    AccountNo VARCHAR(50) NULL,
    BankIfsc VARCHAR(50) NULL,
    BankBranchName VARCHAR(200) NULL,
    BankAddress VARCHAR(500) NULL,
    Swiftcode VARCHAR(50) NULL,
    RoutingNumber INT NULL,
    MicrCode VARCHAR(50) NULL,
    EmailId VARCHAR(200) NULL,
    Operational BOOLEAN NOT NULL DEFAULT TRUE,
    UserId INT NULL
);

DELIMITER //

-- The banks of a party (p_PartyId), or the one bank of p_PartyBankId.
CREATE OR REPLACE PROCEDURE udspPartyBankSelect(IN p_PartyId INT, IN p_PartyBankId INT)
BEGIN
    SELECT b.BankId, b.AccountName, b.PartyId, b.BankName, b.AccountNo, b.BankIfsc, b.BankBranchName, b.BankAddress,
        b.Swiftcode, b.RoutingNumber, b.MicrCode, b.Operational, p.PartyName, b.EmailId
    FROM PartyBank b
    LEFT JOIN Party p ON p.PartyId = b.PartyId
    WHERE (p_PartyId IS NULL OR b.PartyId = p_PartyId)
        AND (p_PartyBankId IS NULL OR b.BankId = p_PartyBankId)
    ORDER BY b.BankId;
END //

CREATE OR REPLACE PROCEDURE udspPartyBankInsert(IN p_AccountName VARCHAR(200), IN p_PartyId INT,
    IN p_BankName VARCHAR(200), IN p_AccountNo VARCHAR(50), IN p_BankIfsc VARCHAR(50), IN p_BankBranchName VARCHAR(200),
    IN p_BankAddress VARCHAR(500), IN p_Swiftcode VARCHAR(50), IN p_RoutingNumber INT, IN p_MicrCode VARCHAR(50),
    IN p_EmailId VARCHAR(200), IN p_UserId INT)
BEGIN
    INSERT INTO PartyBank (AccountName, PartyId, BankName, AccountNo, BankIfsc, BankBranchName, BankAddress, Swiftcode,
        RoutingNumber, MicrCode, EmailId, Operational, UserId)
    VALUES (p_AccountName, p_PartyId, p_BankName, p_AccountNo, p_BankIfsc, p_BankBranchName, p_BankAddress,
        p_Swiftcode, p_RoutingNumber, p_MicrCode, p_EmailId, TRUE, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspPartyBankUpdate(IN p_BankId INT, IN p_AccountName VARCHAR(200), IN p_PartyId INT,
    IN p_BankName VARCHAR(200), IN p_AccountNo VARCHAR(50), IN p_BankIfsc VARCHAR(50), IN p_BankBranchName VARCHAR(200),
    IN p_BankAddress VARCHAR(500), IN p_Swiftcode VARCHAR(50), IN p_RoutingNumber INT, IN p_MicrCode VARCHAR(50),
    IN p_Operational BOOLEAN, IN p_EmailId VARCHAR(200), IN p_UserId INT)
BEGIN
    UPDATE PartyBank
    SET AccountName = p_AccountName, PartyId = p_PartyId, BankName = p_BankName, AccountNo = p_AccountNo,
        BankIfsc = p_BankIfsc, BankBranchName = p_BankBranchName, BankAddress = p_BankAddress, Swiftcode = p_Swiftcode,
        RoutingNumber = p_RoutingNumber, MicrCode = p_MicrCode, Operational = IFNULL(p_Operational, Operational),
        EmailId = p_EmailId, UserId = p_UserId
    WHERE BankId = p_BankId;
END //

CREATE OR REPLACE PROCEDURE udspPartyBankDelete(IN p_BankId INT)
BEGIN
    DELETE FROM PartyBank WHERE BankId = p_BankId;
END //

-- The operational accounts of a party, for a drop-down.
CREATE OR REPLACE PROCEDURE udspPartyBankDdlSelect(IN p_PartyId INT)
BEGIN
    SELECT BankId, AccountName
    FROM PartyBank
    WHERE PartyId = p_PartyId AND Operational
    ORDER BY AccountName;
END //

DELIMITER ;
