-- An employee's earnings of a month under one of their earnings (EmployeeEarning: the pay rates), head by head.
-- OtherAllowance comes from the earning's other-allowance rate; OtherAllowance1..3 (with their Reason) are put in
-- by hand. TotalEarning is the sum of the heads rounded to the rupee, Roundoff what the rounding added.
-- SalaryProcessed marks a month worked out from the attendance; the three flags say which of PF and ESI the
-- employee's numbers (EPF, ESI) made the salary deduct.
CREATE TABLE IF NOT EXISTS EarningDetails (
    EarningDetailsId INT AUTO_INCREMENT PRIMARY KEY,
    EarningId INT NOT NULL,
    WorkOrderId INT NULL,
    EarningMonth INT NOT NULL,
    EarningYear INT NOT NULL,
    BasicAmount DECIMAL(18, 2) NOT NULL,
    DaAmount DECIMAL(18, 2) NOT NULL,
    HraAmount DECIMAL(18, 2) NOT NULL,
    SpecialAllowance DECIMAL(18, 2) NULL,
    ConveyanceAmount DECIMAL(18, 2) NULL,
    GroomingAllowanceAmount DECIMAL(18, 2) NULL,
    WelfareAllowanceAmount DECIMAL(18, 2) NULL,
    EducationAllowanceAmount DECIMAL(18, 2) NULL,
    OtherAllowance DECIMAL(18, 2) NULL,
    OverTimeAmount DECIMAL(18, 2) NULL,
    LeaveAmount DECIMAL(18, 2) NULL,
    LeaveEncashment DECIMAL(18, 2) NULL,
    BonusAmount DECIMAL(18, 2) NULL,
    OtherAllowance1 DECIMAL(18, 2) NULL,
    OtherAllowance2 DECIMAL(18, 2) NULL,
    OtherAllowance3 DECIMAL(18, 2) NULL,
    Reason VARCHAR(500) NULL,
    Roundoff DECIMAL(18, 2) NULL,
    TotalEarning DECIMAL(18, 2) NULL,
    SalaryProcessed BOOLEAN NOT NULL DEFAULT FALSE,
    BothEsiPfDeduction BOOLEAN NULL,
    OnlyEsiDeduction BOOLEAN NULL,
    NoEsiPfDeduction BOOLEAN NULL,
    UserId INT NULL
);

-- The deductions from one month's earnings (one row for each EarningDetails row). OtherDeduction1..3 (with their
-- Reason) are put in by hand; the rest is worked out with the earnings. TotalDeduction is their sum rounded to the
-- rupee, DeductionRoundoff what the rounding added.
CREATE TABLE IF NOT EXISTS EarningDeductionDetails (
    DeductionDetailId INT AUTO_INCREMENT PRIMARY KEY,
    EarningDetailsId INT NOT NULL,
    PfAmount DECIMAL(18, 2) NULL,
    ProfessionalTaxAmount DECIMAL(18, 2) NULL,
    EsiAmount DECIMAL(18, 2) NULL,
    IncomeTaxAmount DECIMAL(18, 2) NULL,
    LwfAmount DECIMAL(18, 2) NULL,
    LoanAmount DECIMAL(18, 2) NULL,
    InstallmentAmount DECIMAL(18, 2) NULL,
    AdvanceAmount DECIMAL(18, 2) NULL,
    FineAmount DECIMAL(18, 2) NULL,
    OtherDeduction1 DECIMAL(18, 2) NULL,
    OtherDeduction2 DECIMAL(18, 2) NULL,
    OtherDeduction3 DECIMAL(18, 2) NULL,
    Reason VARCHAR(500) NULL,
    DeductionRoundoff DECIMAL(18, 2) NULL,
    TotalDeduction DECIMAL(18, 2) NULL
);

DELIMITER //

-- The details of an earning (p_EarningId), or the one of p_EarningDetailsId, with their deductions and names.
-- NetSalary is the total earning less the total deduction; GrossWage (basic + DA) the wage PF is reckoned on.
CREATE OR REPLACE PROCEDURE udspEarningDetailsSelect(IN p_EarningId INT, IN p_EarningDetailsId INT)
BEGIN
    SELECT d.EarningDetailsId, d.EarningId, d.EarningMonth, d.EarningYear, d.BasicAmount, d.DaAmount, d.HraAmount,
        d.SpecialAllowance, d.ConveyanceAmount, d.GroomingAllowanceAmount, d.WelfareAllowanceAmount,
        d.EducationAllowanceAmount, d.OtherAllowance, d.OverTimeAmount, d.LeaveEncashment, d.BonusAmount,
        d.TotalEarning, x.EsiAmount, x.FineAmount, x.IncomeTaxAmount, x.InstallmentAmount, x.LoanAmount,
        x.ProfessionalTaxAmount, x.PfAmount, x.TotalDeduction,
        IFNULL(d.TotalEarning, 0) - IFNULL(x.TotalDeduction, 0) AS NetSalary,
        p.PartyName, s.SiteName, wo.WorkOrderNo,
        d.BothEsiPfDeduction, d.OnlyEsiDeduction, d.NoEsiPfDeduction, d.Reason,
        d.OtherAllowance1, d.OtherAllowance2, d.OtherAllowance3, d.LeaveAmount, d.Roundoff, x.AdvanceAmount,
        d.SalaryProcessed, a.Locked, IFNULL(x.DeductionDetailId, 0) AS DeductionDetailId,
        x.OtherDeduction1, x.OtherDeduction2, x.OtherDeduction3, x.Reason AS DeductionReason,
        d.BasicAmount + d.DaAmount AS GrossWage
    FROM EarningDetails d
    LEFT JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
    LEFT JOIN EarningDeductionDetails x ON x.EarningDetailsId = d.EarningDetailsId
    LEFT JOIN WorkOrder wo ON wo.WorkOrderId = d.WorkOrderId
    LEFT JOIN Party p ON p.PartyId = wo.PartyId
    LEFT JOIN Site s ON s.SiteId = wo.SiteId
    LEFT JOIN EmployeeAttendance a ON a.AttendanceId = (SELECT MIN(at.AttendanceId) FROM EmployeeAttendance at
        WHERE at.EmployeeId = ee.EmployeeId AND at.WorkOrderId = d.WorkOrderId
          AND at.AttendanceMonth = d.EarningMonth AND at.AttendanceYear = d.EarningYear)
    WHERE (p_EarningId IS NULL OR d.EarningId = p_EarningId)
      AND (p_EarningDetailsId IS NULL OR d.EarningDetailsId = p_EarningDetailsId)
    ORDER BY d.EarningYear DESC, d.EarningMonth DESC, d.EarningDetailsId DESC;
END //

-- A month put in by hand, on the earning's work order, with an empty row of deductions.
CREATE OR REPLACE PROCEDURE udspEarningDetailsInsert(IN p_EarningId INT, IN p_EarningMonth INT, IN p_EarningYear INT,
    IN p_BasicAmount DECIMAL(18, 2), IN p_DaAmount DECIMAL(18, 2), IN p_HraAmount DECIMAL(18, 2),
    IN p_SpecialAllowance DECIMAL(18, 2), IN p_ConveyanceAmount DECIMAL(18, 2),
    IN p_GroomingAllowanceAmount DECIMAL(18, 2), IN p_WelfareAllowanceAmount DECIMAL(18, 2),
    IN p_EducationAllowanceAmount DECIMAL(18, 2), IN p_OtherAllowance DECIMAL(18, 2),
    IN p_OverTimeAmount DECIMAL(18, 2), IN p_LeaveEncashment DECIMAL(18, 2), IN p_BonusAmount DECIMAL(18, 2),
    IN p_TotalEarning DECIMAL(18, 2))
BEGIN
    INSERT INTO EarningDetails (EarningId, WorkOrderId, EarningMonth, EarningYear, BasicAmount, DaAmount, HraAmount,
        SpecialAllowance, ConveyanceAmount, GroomingAllowanceAmount, WelfareAllowanceAmount, EducationAllowanceAmount,
        OtherAllowance, OverTimeAmount, LeaveEncashment, BonusAmount, TotalEarning)
    VALUES (p_EarningId, (SELECT WorkOrderId FROM EmployeeEarning WHERE EarningId = p_EarningId), p_EarningMonth,
        p_EarningYear, p_BasicAmount, p_DaAmount, p_HraAmount, p_SpecialAllowance, p_ConveyanceAmount,
        p_GroomingAllowanceAmount, p_WelfareAllowanceAmount, p_EducationAllowanceAmount, p_OtherAllowance,
        p_OverTimeAmount, p_LeaveEncashment, p_BonusAmount, p_TotalEarning);
    INSERT INTO EarningDeductionDetails (EarningDetailsId) VALUES (LAST_INSERT_ID());
END //

CREATE OR REPLACE PROCEDURE udspEarningDetailsUpdate(IN p_EarningDetailsId INT, IN p_EarningMonth INT,
    IN p_EarningYear INT, IN p_BasicAmount DECIMAL(18, 2), IN p_DaAmount DECIMAL(18, 2),
    IN p_HraAmount DECIMAL(18, 2), IN p_SpecialAllowance DECIMAL(18, 2), IN p_ConveyanceAmount DECIMAL(18, 2),
    IN p_GroomingAllowanceAmount DECIMAL(18, 2), IN p_WelfareAllowanceAmount DECIMAL(18, 2),
    IN p_EducationAllowanceAmount DECIMAL(18, 2), IN p_OtherAllowance DECIMAL(18, 2),
    IN p_OverTimeAmount DECIMAL(18, 2), IN p_LeaveEncashment DECIMAL(18, 2), IN p_BonusAmount DECIMAL(18, 2),
    IN p_TotalEarning DECIMAL(18, 2))
BEGIN
    UPDATE EarningDetails
    SET EarningMonth = p_EarningMonth, EarningYear = p_EarningYear, BasicAmount = p_BasicAmount,
        DaAmount = p_DaAmount, HraAmount = p_HraAmount, SpecialAllowance = p_SpecialAllowance,
        ConveyanceAmount = p_ConveyanceAmount, GroomingAllowanceAmount = p_GroomingAllowanceAmount,
        WelfareAllowanceAmount = p_WelfareAllowanceAmount, EducationAllowanceAmount = p_EducationAllowanceAmount,
        OtherAllowance = p_OtherAllowance, OverTimeAmount = p_OverTimeAmount, LeaveEncashment = p_LeaveEncashment,
        BonusAmount = p_BonusAmount, TotalEarning = p_TotalEarning
    WHERE EarningDetailsId = p_EarningDetailsId;
END //

CREATE OR REPLACE PROCEDURE udspEarningDetailsDelete(IN p_EarningDetailsId INT)
BEGIN
    DELETE FROM EarningDeductionDetails WHERE EarningDetailsId = p_EarningDetailsId;
    DELETE FROM EarningDetails WHERE EarningDetailsId = p_EarningDetailsId;
END //

-- (Not called by the code: the totals of one month, after its heads changed.) TotalEarning and TotalDeduction
-- are the sums rounded to the rupee; the professional tax is the TaxAmount of the slab of the work order's state
-- that the total earning falls in (none: no tax).
CREATE OR REPLACE PROCEDURE EarningDetailsTotal(IN p_EarningDetailsId INT)
BEGIN
    DECLARE v_Earning DECIMAL(18, 2);
    DECLARE v_Deduction DECIMAL(18, 2);
    SET v_Earning = (SELECT BasicAmount + DaAmount + HraAmount + IFNULL(SpecialAllowance, 0)
            + IFNULL(ConveyanceAmount, 0) + IFNULL(GroomingAllowanceAmount, 0) + IFNULL(WelfareAllowanceAmount, 0)
            + IFNULL(EducationAllowanceAmount, 0) + IFNULL(OtherAllowance, 0) + IFNULL(OverTimeAmount, 0)
            + IFNULL(LeaveAmount, 0) + IFNULL(LeaveEncashment, 0) + IFNULL(BonusAmount, 0)
            + IFNULL(OtherAllowance1, 0) + IFNULL(OtherAllowance2, 0) + IFNULL(OtherAllowance3, 0)
        FROM EarningDetails WHERE EarningDetailsId = p_EarningDetailsId);
    UPDATE EarningDetails
    SET Roundoff = ROUND(v_Earning, 0) - v_Earning, TotalEarning = ROUND(v_Earning, 0)
    WHERE EarningDetailsId = p_EarningDetailsId;

    UPDATE EarningDeductionDetails
    SET ProfessionalTaxAmount = IFNULL((SELECT t.TaxAmount FROM ProfessionalTaxSlab t
            WHERE t.StateId = (SELECT s.StateId FROM EarningDetails d
                JOIN WorkOrder wo ON wo.WorkOrderId = d.WorkOrderId
                JOIN Site s ON s.SiteId = wo.SiteId
                WHERE d.EarningDetailsId = p_EarningDetailsId)
              AND ROUND(v_Earning, 0) BETWEEN t.SalaryFrom AND t.SalaryTo
            ORDER BY t.PtaxSlabId DESC LIMIT 1), 0)
    WHERE EarningDetailsId = p_EarningDetailsId;

    SET v_Deduction = (SELECT IFNULL(PfAmount, 0) + IFNULL(ProfessionalTaxAmount, 0) + IFNULL(EsiAmount, 0)
            + IFNULL(IncomeTaxAmount, 0) + IFNULL(LwfAmount, 0) + IFNULL(LoanAmount, 0) + IFNULL(InstallmentAmount, 0)
            + IFNULL(AdvanceAmount, 0) + IFNULL(FineAmount, 0)
            + IFNULL(OtherDeduction1, 0) + IFNULL(OtherDeduction2, 0) + IFNULL(OtherDeduction3, 0)
        FROM EarningDeductionDetails WHERE EarningDetailsId = p_EarningDetailsId);
    UPDATE EarningDeductionDetails
    SET DeductionRoundoff = ROUND(v_Deduction, 0) - v_Deduction, TotalDeduction = ROUND(v_Deduction, 0)
    WHERE EarningDetailsId = p_EarningDetailsId;
END //

-- (Not called by the code: the work of udspEmployeeEarningCalculation and udspRecalculateSitewiseEmpEarnings.)
-- Works out an employee's month on a work order under the earning p_EarningId, into that earning's detail of the
-- month (added when missing; what was put in by hand and the bonus are kept):
-- - paid days = attended + paid, special, casual, sick and festival leave and holidays + weekly off days, from
--   the month's attendance; each rate (basic, DA, HRA, leave, the allowances) is paid for each paid day when the
--   attendance's pay type is 'Daily', else (a monthly rate) for the paid days' share of the days of the month;
--   overtime = overtime hours x overtime rate; all rounded to the paisa.
-- - PF (when the employee has an EPF number) = (basic + DA) x the PfContribution percent in force in the month;
-- - ESI, income tax, labour welfare fund, loan and instalment: the employee's deductions (EmployeeDeduction) of
--   the month;
-- - advance: an instalment (amount / instalments) of each advance on the work order whose months of deduction
--   (month numbers, comma separated, of YearOfDeduction) hold the month;
-- - fine: an instalment (amount / instalments) of each fine or damage on the work order, from the month of its
--   realisation date on, for as many months as instalments;
-- - each of those instalments is recorded as paid on the month's last day (EmployeeAdvanceDetail,
--   EmployeeFineAndDamageDetail), in place of the ones of the employee's month on the work order;
-- - then the totals and the professional tax (EarningDetailsTotal).
CREATE OR REPLACE PROCEDURE EarningDetailsCalculate(IN p_EmployeeId INT, IN p_EarningMonth INT, IN p_EarningYear INT,
    IN p_EarningId INT, IN p_WorkOrderId INT, IN p_UserId INT)
BEGIN
    DECLARE v_From DATE DEFAULT MAKEDATE(p_EarningYear, 1) + INTERVAL (p_EarningMonth - 1) MONTH;
    DECLARE v_MonthNo INT DEFAULT p_EarningYear * 12 + p_EarningMonth;
    DECLARE v_AttendanceId INT;
    DECLARE v_PaidDays DECIMAL(18, 2) DEFAULT 0;
    DECLARE v_Days INT DEFAULT 1;
    DECLARE v_OvertimeHours DECIMAL(18, 2) DEFAULT 0;
    DECLARE v_Epf BOOLEAN;
    DECLARE v_Esi BOOLEAN;
    DECLARE v_PfPercent DECIMAL(18, 2);
    DECLARE v_EarningDetailsId INT;
    DECLARE v_Esic DECIMAL(18, 2);
    DECLARE v_IncomeTax DECIMAL(18, 2);
    DECLARE v_Lwf DECIMAL(18, 2);
    DECLARE v_Loan DECIMAL(18, 2);
    DECLARE v_Installment DECIMAL(18, 2);

    SET v_AttendanceId = (SELECT MIN(AttendanceId) FROM EmployeeAttendance
        WHERE EmployeeId = p_EmployeeId AND WorkOrderId = p_WorkOrderId
          AND AttendanceMonth = p_EarningMonth AND AttendanceYear = p_EarningYear);
    IF v_AttendanceId IS NOT NULL THEN
        SET v_PaidDays = (SELECT AttendedDays + IFNULL(PaidLeaveTaken, 0) + IFNULL(SpecialLeaveTaken, 0)
                + IFNULL(CasualLeaveTaken, 0) + IFNULL(SickLeaveTaken, 0) + IFNULL(FestivalLeaveAndHolidayTaken, 0)
                + WeeklyOffDays
            FROM EmployeeAttendance WHERE AttendanceId = v_AttendanceId);
        SET v_Days = (SELECT IF(PayType = 'Daily', 1, DAY(LAST_DAY(v_From)))
            FROM EmployeeAttendance WHERE AttendanceId = v_AttendanceId);
        SET v_OvertimeHours = (SELECT IFNULL(OvertimeHours, 0) FROM EmployeeAttendance
            WHERE AttendanceId = v_AttendanceId);
    END IF;
    SET v_Epf = IFNULL((SELECT EpfNumber FROM Employee WHERE EmployeeId = p_EmployeeId), '') <> '';
    SET v_Esi = IFNULL((SELECT EsiNumber FROM Employee WHERE EmployeeId = p_EmployeeId), '') <> '';
    SET v_PfPercent = (SELECT PfContribution FROM PfContribution
        WHERE ApplicableFrom <= LAST_DAY(v_From) AND IFNULL(ApplicableTo, '9999-12-31') >= v_From
        ORDER BY ApplicableFrom DESC LIMIT 1);

    SET v_EarningDetailsId = (SELECT MIN(EarningDetailsId) FROM EarningDetails
        WHERE EarningId = p_EarningId AND EarningMonth = p_EarningMonth AND EarningYear = p_EarningYear);
    IF v_EarningDetailsId IS NULL THEN
        INSERT INTO EarningDetails (EarningId, EarningMonth, EarningYear, BasicAmount, DaAmount, HraAmount)
        VALUES (p_EarningId, p_EarningMonth, p_EarningYear, 0, 0, 0);
        SET v_EarningDetailsId = LAST_INSERT_ID();
        INSERT INTO EarningDeductionDetails (EarningDetailsId) VALUES (v_EarningDetailsId);
    END IF;

    UPDATE EarningDetails d
    JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
    SET d.WorkOrderId = p_WorkOrderId,
        d.BasicAmount = ROUND(ee.BasicRate * v_PaidDays / v_Days, 2),
        d.DaAmount = ROUND(IFNULL(ee.DaRate, 0) * v_PaidDays / v_Days, 2),
        d.HraAmount = ROUND(IFNULL(ee.HraRate, 0) * v_PaidDays / v_Days, 2),
        d.LeaveAmount = ROUND(IFNULL(ee.LeaveRate, 0) * v_PaidDays / v_Days, 2),
        d.SpecialAllowance = ROUND(IFNULL(ee.SpecialAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.ConveyanceAmount = ROUND(IFNULL(ee.ConveyanceAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.GroomingAllowanceAmount = ROUND(IFNULL(ee.GroomingAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.WelfareAllowanceAmount = ROUND(IFNULL(ee.WelfareAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.EducationAllowanceAmount = ROUND(IFNULL(ee.EducationAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.OtherAllowance = ROUND(IFNULL(ee.OtherAllowanceRate, 0) * v_PaidDays / v_Days, 2),
        d.OverTimeAmount = ROUND(IFNULL(ee.OvertimeRate, 0) * v_OvertimeHours, 2),
        d.SalaryProcessed = TRUE,
        d.BothEsiPfDeduction = v_Epf AND v_Esi,
        d.OnlyEsiDeduction = v_Esi AND NOT v_Epf,
        d.NoEsiPfDeduction = NOT v_Esi AND NOT v_Epf,
        d.UserId = p_UserId
    WHERE d.EarningDetailsId = v_EarningDetailsId;

    SELECT SUM(EsiAmount), SUM(IncomeTaxAmount), SUM(LabourWelfareFundAmount), SUM(LoanAmount), SUM(InstallmentAmount)
    INTO v_Esic, v_IncomeTax, v_Lwf, v_Loan, v_Installment
    FROM EmployeeDeduction
    WHERE EmployeeId = p_EmployeeId AND DeductionMonth = p_EarningMonth AND DeductionYear = p_EarningYear;

    UPDATE EarningDeductionDetails x
    JOIN EarningDetails d ON d.EarningDetailsId = x.EarningDetailsId
    SET x.PfAmount = IF(v_Epf, ROUND((d.BasicAmount + d.DaAmount) * IFNULL(v_PfPercent, 0) / 100, 2), 0),
        x.EsiAmount = IFNULL(v_Esic, 0),
        x.IncomeTaxAmount = IFNULL(v_IncomeTax, 0),
        x.LwfAmount = IFNULL(v_Lwf, 0),
        x.LoanAmount = IFNULL(v_Loan, 0),
        x.InstallmentAmount = IFNULL(v_Installment, 0),
        x.AdvanceAmount = IFNULL((SELECT SUM(ROUND(ad.AdvanceAmount / GREATEST(IFNULL(ad.NoOfInstallments, 1), 1), 2))
            FROM EmployeeAdvance ad
            WHERE ad.EmployeeId = p_EmployeeId AND ad.WorkOrderId = p_WorkOrderId
              AND ad.YearOfDeduction = p_EarningYear
              AND FIND_IN_SET(p_EarningMonth, REPLACE(ad.MonthOfDeductions, ' ', '')) > 0), 0),
        x.FineAmount = IFNULL((SELECT SUM(ROUND(f.FineAndDamageAmount / GREATEST(f.NoOfInstallments, 1), 2))
            FROM EmployeeFineAndDamage f
            WHERE f.EmployeeId = p_EmployeeId AND f.WorkOrderId = p_WorkOrderId
              AND v_MonthNo BETWEEN YEAR(f.FineAndDamageRealisationDate) * 12 + MONTH(f.FineAndDamageRealisationDate)
                  AND YEAR(f.FineAndDamageRealisationDate) * 12 + MONTH(f.FineAndDamageRealisationDate)
                      + GREATEST(f.NoOfInstallments, 1) - 1), 0)
    WHERE x.EarningDetailsId = v_EarningDetailsId;

    DELETE dd FROM EmployeeAdvanceDetail dd
    JOIN EmployeeAdvance ad ON ad.EmployeeAdvanceId = dd.EmployeeAdvanceId
    WHERE ad.EmployeeId = p_EmployeeId AND ad.WorkOrderId = p_WorkOrderId AND dd.PaidDate BETWEEN v_From AND LAST_DAY(v_From);
    INSERT INTO EmployeeAdvanceDetail (EmployeeAdvanceId, PaidAmount, PaidDate)
    SELECT ad.EmployeeAdvanceId, ROUND(ad.AdvanceAmount / GREATEST(IFNULL(ad.NoOfInstallments, 1), 1), 2), LAST_DAY(v_From)
    FROM EmployeeAdvance ad
    WHERE ad.EmployeeId = p_EmployeeId AND ad.WorkOrderId = p_WorkOrderId
      AND ad.YearOfDeduction = p_EarningYear
      AND FIND_IN_SET(p_EarningMonth, REPLACE(ad.MonthOfDeductions, ' ', '')) > 0;
    DELETE fd FROM EmployeeFineAndDamageDetail fd
    JOIN EmployeeFineAndDamage f ON f.FineAndDamageId = fd.FineAndDamageId
    WHERE f.EmployeeId = p_EmployeeId AND f.WorkOrderId = p_WorkOrderId AND fd.PaidDate BETWEEN v_From AND LAST_DAY(v_From);
    INSERT INTO EmployeeFineAndDamageDetail (FineAndDamageId, PaidAmount, PaidDate)
    SELECT f.FineAndDamageId, ROUND(f.FineAndDamageAmount / GREATEST(f.NoOfInstallments, 1), 2), LAST_DAY(v_From)
    FROM EmployeeFineAndDamage f
    WHERE f.EmployeeId = p_EmployeeId AND f.WorkOrderId = p_WorkOrderId
      AND v_MonthNo BETWEEN YEAR(f.FineAndDamageRealisationDate) * 12 + MONTH(f.FineAndDamageRealisationDate)
          AND YEAR(f.FineAndDamageRealisationDate) * 12 + MONTH(f.FineAndDamageRealisationDate)
              + GREATEST(f.NoOfInstallments, 1) - 1;

    CALL EarningDetailsTotal(v_EarningDetailsId);
END //

-- Works out one employee's month (see EarningDetailsCalculate) and gives its basic amount and pay type.
CREATE OR REPLACE PROCEDURE udspEmployeeEarningCalculation(IN p_EmployeeId INT, IN p_EarningMonth INT,
    IN p_EarningYear INT, IN p_EarningId INT, IN p_WorkOrderId INT)
BEGIN
    CALL EarningDetailsCalculate(p_EmployeeId, p_EarningMonth, p_EarningYear, p_EarningId, p_WorkOrderId, NULL);
    SELECT d.BasicAmount,
        (SELECT MIN(a.PayType) FROM EmployeeAttendance a
         WHERE a.EmployeeId = p_EmployeeId AND a.WorkOrderId = p_WorkOrderId
           AND a.AttendanceMonth = p_EarningMonth AND a.AttendanceYear = p_EarningYear) AS PayType
    FROM EarningDetails d
    WHERE d.EarningId = p_EarningId AND d.EarningMonth = p_EarningMonth AND d.EarningYear = p_EarningYear;
END //

-- The bonus of a month: (basic + DA) x the bonus percent of the employee's earning, at most its bonus cap;
-- then the totals again. Only a month of that employee on that work order.
CREATE OR REPLACE PROCEDURE udspEmployeeBonusUpdate(IN p_EarningDetailsId INT, IN p_EmployeeId INT,
    IN p_WorkOrderId INT)
BEGIN
    UPDATE EarningDetails d
    JOIN EmployeeEarning ee ON ee.EarningId = d.EarningId
    SET d.BonusAmount = IF(ee.BonusCapAmount IS NULL,
            ROUND((d.BasicAmount + d.DaAmount) * IFNULL(ee.BonusRate, 0) / 100, 2),
            LEAST(ROUND((d.BasicAmount + d.DaAmount) * IFNULL(ee.BonusRate, 0) / 100, 2), ee.BonusCapAmount))
    WHERE d.EarningDetailsId = p_EarningDetailsId AND ee.EmployeeId = p_EmployeeId AND d.WorkOrderId = p_WorkOrderId;
    CALL EarningDetailsTotal(p_EarningDetailsId);
END //

-- The other allowances of a month and their reason, then the totals again (both the detail's save and the
-- other-allowance form put in the same).
CREATE OR REPLACE PROCEDURE udspEmployeeEarningDetailUpdate(IN p_EarningDetailsId INT, IN p_Reason VARCHAR(500),
    IN p_OtherAllowance1 DECIMAL(18, 2), IN p_OtherAllowance2 DECIMAL(18, 2), IN p_OtherAllowance3 DECIMAL(18, 2))
BEGIN
    UPDATE EarningDetails
    SET Reason = p_Reason, OtherAllowance1 = p_OtherAllowance1, OtherAllowance2 = p_OtherAllowance2,
        OtherAllowance3 = p_OtherAllowance3
    WHERE EarningDetailsId = p_EarningDetailsId;
    CALL EarningDetailsTotal(p_EarningDetailsId);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeOtherAllowanceUpdate(IN p_EarningDetailsId INT, IN p_Reason VARCHAR(500),
    IN p_OtherAllowance1 DECIMAL(18, 2), IN p_OtherAllowance2 DECIMAL(18, 2), IN p_OtherAllowance3 DECIMAL(18, 2))
BEGIN
    CALL udspEmployeeEarningDetailUpdate(p_EarningDetailsId, p_Reason, p_OtherAllowance1, p_OtherAllowance2,
        p_OtherAllowance3);
END //

CREATE OR REPLACE PROCEDURE udspEmployeeOtherAllowanceSelect(IN p_EarningDetailsId INT)
BEGIN
    SELECT EarningDetailsId, IFNULL(OtherAllowance1, 0) AS OtherAllowance1,
        IFNULL(OtherAllowance2, 0) AS OtherAllowance2, IFNULL(OtherAllowance3, 0) AS OtherAllowance3, Reason
    FROM EarningDetails
    WHERE EarningDetailsId = p_EarningDetailsId;
END //

-- The other deductions of a month and their reason, then the totals again.
CREATE OR REPLACE PROCEDURE udspEmployeeDeductionDetailUpdate(IN p_EarningDetailsId INT, IN p_DeductionDetailId INT,
    IN p_OtherDeduction1 DECIMAL(18, 2), IN p_OtherDeduction2 DECIMAL(18, 2), IN p_OtherDeduction3 DECIMAL(18, 2),
    IN p_Reason VARCHAR(500))
BEGIN
    UPDATE EarningDeductionDetails
    SET OtherDeduction1 = p_OtherDeduction1, OtherDeduction2 = p_OtherDeduction2,
        OtherDeduction3 = p_OtherDeduction3, Reason = p_Reason
    WHERE DeductionDetailId = p_DeductionDetailId AND EarningDetailsId = p_EarningDetailsId;
    CALL EarningDetailsTotal(p_EarningDetailsId);
END //

DELIMITER ;
