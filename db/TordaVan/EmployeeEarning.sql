-- An employee's pay rates on a work order, in force from EffectiveDate to EndDate (open when NULL). The rates are
-- by the day or by the month, as the pay type of the employee's attendance says; OvertimeRate is by the hour and
-- BonusRate a percent of basic + DA (at most BonusCapAmount). The month's amounts are in EarningDetails.
CREATE TABLE IF NOT EXISTS EmployeeEarning (
    EarningId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL,
    EmployeeId INT NOT NULL,
    WorkOrderId INT NULL,
    SiteId INT NULL,
    PartyId INT NULL,
    BasicRate DECIMAL(18, 2) NOT NULL,
    DaRate DECIMAL(18, 2) NULL,
    HraRate DECIMAL(18, 2) NULL,
    LeaveRate DECIMAL(18, 2) NULL,
    SpecialAllowanceRate DECIMAL(18, 2) NULL,
    GroomingAllowanceRate DECIMAL(18, 2) NULL,
    ConveyanceAllowanceRate DECIMAL(18, 2) NULL,
    EducationAllowanceRate DECIMAL(18, 2) NULL,
    WelfareAllowanceRate DECIMAL(18, 2) NULL,
    OtherAllowanceRate DECIMAL(18, 2) NULL,
    EffectiveDate DATE NOT NULL,
    EndDate DATE NULL,
    BonusRate DECIMAL(18, 2) NULL,
    BonusCapAmount DECIMAL(18, 2) NULL,
    OvertimeRate DECIMAL(18, 2) NULL,
    UserId INT NULL
);

DELIMITER //

-- Earnings with their names: one by p_EarningId, or those of a company, narrowed (where not 0) to a party, a site,
-- a work order, and to those in force in the month p_Month of p_Year (in the year when the month is 0).
CREATE OR REPLACE PROCEDURE udspEmployeeEarningSelect(IN p_CompanyId INT, IN p_EarningId INT, IN p_PartyId INT,
    IN p_SiteId INT, IN p_WorkOrderId INT, IN p_Month INT, IN p_Year INT)
BEGIN
    DECLARE v_From DATE DEFAULT '1000-01-01';
    DECLARE v_To DATE DEFAULT '9999-12-31';
    IF IFNULL(p_Year, 0) <> 0 THEN
        SET v_From = MAKEDATE(p_Year, 1) + INTERVAL GREATEST(IFNULL(p_Month, 0) - 1, 0) MONTH;
        SET v_To = IF(IFNULL(p_Month, 0) = 0, MAKEDATE(p_Year, 1) + INTERVAL 1 YEAR - INTERVAL 1 DAY, LAST_DAY(v_From));
    END IF;
    SELECT ee.EarningId, ee.EmployeeId, ee.CompanyId, ee.BasicRate, ee.DaRate, ee.HraRate, ee.LeaveRate,
        ee.EffectiveDate, DATE_FORMAT(ee.EffectiveDate, '%d/%m/%Y') AS EffectiveDateString, ee.EndDate,
        ee.BonusRate, ee.BonusCapAmount, ee.OvertimeRate, ee.SpecialAllowanceRate, ee.GroomingAllowanceRate,
        ee.ConveyanceAllowanceRate, ee.EducationAllowanceRate, ee.WelfareAllowanceRate, ee.OtherAllowanceRate,
        CONCAT_WS(' ', e.FirstName, NULLIF(e.MiddleName, ''), NULLIF(e.LastName, '')) AS EmployeeName,
        p.PartyName, s.SiteName, ee.WorkOrderId, ee.PartyId, ee.SiteId, wo.WorkOrderNo, dg.DesignationName
    FROM EmployeeEarning ee
    LEFT JOIN Employee e ON e.EmployeeId = ee.EmployeeId
    LEFT JOIN Designation dg ON dg.DesignationId = e.DesignationId
    LEFT JOIN Party p ON p.PartyId = ee.PartyId
    LEFT JOIN Site s ON s.SiteId = ee.SiteId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = ee.WorkOrderId
    WHERE (p_EarningId IS NULL OR ee.EarningId = p_EarningId)
      AND (p_CompanyId IS NULL OR ee.CompanyId = p_CompanyId)
      AND (IFNULL(p_PartyId, 0) = 0 OR ee.PartyId = p_PartyId)
      AND (IFNULL(p_SiteId, 0) = 0 OR ee.SiteId = p_SiteId)
      AND (IFNULL(p_WorkOrderId, 0) = 0 OR ee.WorkOrderId = p_WorkOrderId)
      AND ee.EffectiveDate <= v_To AND IFNULL(ee.EndDate, '9999-12-31') >= v_From
    ORDER BY EmployeeName, ee.EffectiveDate DESC, ee.EarningId DESC;
END //

CREATE OR REPLACE PROCEDURE udspEmployeeEarningInsert(IN p_CompanyId INT, IN p_EmployeeId INT,
    IN p_WorkOrderId INT, IN p_SiteId INT, IN p_PartyId INT, IN p_BasicRate DECIMAL(18, 2), IN p_DaRate DECIMAL(18, 2),
    IN p_HraRate DECIMAL(18, 2), IN p_EffectiveDate DATE, IN p_EndDate DATE, IN p_BonusRate DECIMAL(18, 2),
    IN p_BonusCapAmount DECIMAL(18, 2), IN p_OvertimeRate DECIMAL(18, 2))
BEGIN
    INSERT INTO EmployeeEarning (CompanyId, EmployeeId, WorkOrderId, SiteId, PartyId, BasicRate, DaRate, HraRate,
        EffectiveDate, EndDate, BonusRate, BonusCapAmount, OvertimeRate)
    VALUES (p_CompanyId, p_EmployeeId, p_WorkOrderId, p_SiteId, p_PartyId, p_BasicRate, p_DaRate, p_HraRate,
        p_EffectiveDate, p_EndDate, p_BonusRate, p_BonusCapAmount, p_OvertimeRate);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeEarningUpdate(IN p_EarningId INT, IN p_CompanyId INT, IN p_EmployeeId INT,
    IN p_WorkOrderId INT, IN p_SiteId INT, IN p_PartyId INT, IN p_BasicRate DECIMAL(18, 2), IN p_DaRate DECIMAL(18, 2),
    IN p_HraRate DECIMAL(18, 2), IN p_EffectiveDate DATE, IN p_EndDate DATE, IN p_BonusRate DECIMAL(18, 2),
    IN p_BonusCapAmount DECIMAL(18, 2), IN p_OvertimeRate DECIMAL(18, 2))
BEGIN
    UPDATE EmployeeEarning
    SET CompanyId = p_CompanyId, EmployeeId = p_EmployeeId, WorkOrderId = p_WorkOrderId, SiteId = p_SiteId,
        PartyId = p_PartyId, BasicRate = p_BasicRate, DaRate = p_DaRate, HraRate = p_HraRate,
        EffectiveDate = p_EffectiveDate, EndDate = p_EndDate, BonusRate = p_BonusRate,
        BonusCapAmount = p_BonusCapAmount, OvertimeRate = p_OvertimeRate
    WHERE EarningId = p_EarningId;
END //

-- An earning goes with its months' details and their deductions.
CREATE OR REPLACE PROCEDURE udspEmployeeEarningDelete(IN p_EarningId INT)
BEGIN
    DELETE x FROM EarningDeductionDetails x
    JOIN EarningDetails d ON d.EarningDetailsId = x.EarningDetailsId
    WHERE d.EarningId = p_EarningId;
    DELETE FROM EarningDetails WHERE EarningId = p_EarningId;
    DELETE FROM EmployeeEarning WHERE EarningId = p_EarningId;
END //

-- Works out again the month's earnings of every employee with attendance on the site's work order that month,
-- each under the employee's earning on that work order in force in the month (the latest one). Employees without
-- such an earning are left out.
CREATE OR REPLACE PROCEDURE udspRecalculateSitewiseEmpEarnings(IN p_SiteId INT, IN p_WorkOrderId INT,
    IN p_EarningMonth INT, IN p_EarningYear INT, IN p_UserId INT)
BEGIN
    DECLARE v_Done BOOLEAN DEFAULT FALSE;
    DECLARE v_EmployeeId INT;
    DECLARE v_EarningId INT;
    DECLARE v_From DATE DEFAULT MAKEDATE(p_EarningYear, 1) + INTERVAL (p_EarningMonth - 1) MONTH;
    DECLARE c_Employees CURSOR FOR
        SELECT a.EmployeeId,
            (SELECT ee.EarningId FROM EmployeeEarning ee
             WHERE ee.EmployeeId = a.EmployeeId AND ee.WorkOrderId = p_WorkOrderId
               AND ee.EffectiveDate <= LAST_DAY(v_From) AND IFNULL(ee.EndDate, '9999-12-31') >= v_From
             ORDER BY ee.EffectiveDate DESC, ee.EarningId DESC LIMIT 1)
        FROM EmployeeAttendance a
        WHERE a.SiteId = p_SiteId AND a.WorkOrderId = p_WorkOrderId
          AND a.AttendanceMonth = p_EarningMonth AND a.AttendanceYear = p_EarningYear;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_Done = TRUE;
    OPEN c_Employees;
    employees: LOOP
        FETCH c_Employees INTO v_EmployeeId, v_EarningId;
        IF v_Done THEN
            LEAVE employees;
        END IF;
        IF v_EarningId IS NOT NULL THEN
            CALL EarningDetailsCalculate(v_EmployeeId, p_EarningMonth, p_EarningYear, v_EarningId, p_WorkOrderId,
                p_UserId);
        END IF;
    END LOOP;
    CLOSE c_Employees;
END //

DELIMITER ;
