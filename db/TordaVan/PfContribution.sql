-- The provident fund rates (percent of basic + DA) in force from ApplicableFrom to ApplicableTo (open when NULL).
-- PfContribution is the employee's share that salaries deduct; EPS, EDLI and the administrative charge are the
-- employer's. The periods of two rates never overlap.
CREATE TABLE IF NOT EXISTS PfContribution (
    ContributionId INT AUTO_INCREMENT PRIMARY KEY,
    PfContribution DECIMAL(18, 2) NOT NULL,
    EpsContribution DECIMAL(18, 2) NOT NULL,
    EdliContribution DECIMAL(18, 2) NOT NULL,
    AdministrativeCharge DECIMAL(18, 2) NOT NULL,
    ApplicableFrom DATE NOT NULL,
    ApplicableTo DATE NULL,
    UserId INT NULL
);

DELIMITER //

-- All rates, latest first, or the one of p_ContributionId.
CREATE OR REPLACE PROCEDURE udspPfContributionSelect(IN p_ContributionId INT)
BEGIN
    SELECT ContributionId, PfContribution, EpsContribution, EdliContribution, AdministrativeCharge,
        ApplicableFrom, ApplicableTo,
        DATE_FORMAT(ApplicableFrom, '%d/%m/%Y') AS ApplicableFromString,
        DATE_FORMAT(ApplicableTo, '%d/%m/%Y') AS ApplicableToString
    FROM PfContribution
    WHERE p_ContributionId IS NULL OR ContributionId = p_ContributionId
    ORDER BY ApplicableFrom DESC, ContributionId DESC;
END //

-- Both refuse a period that overlaps the period of another rate.
CREATE OR REPLACE PROCEDURE udspPfContributionInsert(IN p_PfContribution DECIMAL(18, 2),
    IN p_EpsContribution DECIMAL(18, 2), IN p_EdliContribution DECIMAL(18, 2),
    IN p_AdministrativeCharge DECIMAL(18, 2), IN p_ApplicableFrom DATE, IN p_ApplicableTo DATE, IN p_UserId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM PfContribution
        WHERE ApplicableFrom <= IFNULL(p_ApplicableTo, '9999-12-31')
          AND IFNULL(ApplicableTo, '9999-12-31') >= p_ApplicableFrom) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Another PF contribution is applicable in that period';
    END IF;
    INSERT INTO PfContribution (PfContribution, EpsContribution, EdliContribution, AdministrativeCharge,
        ApplicableFrom, ApplicableTo, UserId)
    VALUES (p_PfContribution, p_EpsContribution, p_EdliContribution, p_AdministrativeCharge,
        p_ApplicableFrom, p_ApplicableTo, p_UserId);
END //

CREATE OR REPLACE PROCEDURE udspPfContributionUpdate(IN p_ContributionId INT, IN p_PfContribution DECIMAL(18, 2),
    IN p_EpsContribution DECIMAL(18, 2), IN p_EdliContribution DECIMAL(18, 2),
    IN p_AdministrativeCharge DECIMAL(18, 2), IN p_ApplicableFrom DATE, IN p_ApplicableTo DATE, IN p_UserId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM PfContribution
        WHERE ContributionId <> p_ContributionId
          AND ApplicableFrom <= IFNULL(p_ApplicableTo, '9999-12-31')
          AND IFNULL(ApplicableTo, '9999-12-31') >= p_ApplicableFrom) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Another PF contribution is applicable in that period';
    END IF;
    UPDATE PfContribution
    SET PfContribution = p_PfContribution, EpsContribution = p_EpsContribution, EdliContribution = p_EdliContribution,
        AdministrativeCharge = p_AdministrativeCharge, ApplicableFrom = p_ApplicableFrom,
        ApplicableTo = p_ApplicableTo, UserId = p_UserId
    WHERE ContributionId = p_ContributionId;
END //

CREATE OR REPLACE PROCEDURE udspPfContributionDelete(IN p_ContributionId INT)
BEGIN
    DELETE FROM PfContribution WHERE ContributionId = p_ContributionId;
END //

DELIMITER ;
