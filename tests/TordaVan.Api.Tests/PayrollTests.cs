/*
 * Runs end-to-end checks of the payroll HTTP API: PF contribution rates, employee earnings,
 * monthly earning details, the salary calculation, pay slips and P-tax reports. Every test makes
 * its own company, state, site, party and work order through NewPlace, then employees, attendance
 * and earning rates through the helpers below. It then drives the endpoints and reads the results
 * back through their list, search and detail calls. The PF rates are not tied to a company, so
 * each test that needs them takes its own year, offset from the shared random Year. The expected
 * amounts are worked out by hand in the comments beside the assertions.
 */
using System.Text.Json;

namespace TordaVan.Api.Tests;

/// <summary>
/// One ApiFactory is shared by all tests in this class, while xUnit makes a new instance of the
/// class, and so a new client, for each test.
/// </summary>
public class PayrollTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public PayrollTests(ApiFactory factory) => _client = factory.CreateClient();

    // PF rates have no company and their periods may not overlap: each run works in years of its own.
    static readonly int Year = Random.Shared.Next(2200, 9000);

    /// <summary>
    /// Appends a GUID in "N" form (32 hex digits) after a space, then cuts the string to the name's
    /// length plus 9 characters, so "Company" gives "Company " followed by eight hex digits; the
    /// later StartsWith checks on "WO ", "Site " and "Party " rely on that prefix.
    /// </summary>
    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    /// <summary>
    /// Throws if the property is missing or is not an Int32, so a renamed field in a response fails
    /// the test here.
    /// </summary>
    static int Id(JsonElement e, string property) => e.GetProperty(property).GetInt32();

    static decimal Amount(JsonElement e, string property) => e.GetProperty(property).GetDecimal();

    // A company with a work order of a party at a site, in a state of its own, with P-tax slabs of that state
    // (10001..15000: 150, 15001..25000: 200) and one of another state that must not count. The party, work order
    // and slabs go in through their jobs.
    sealed record Place(int Company, int State, int Site, int Party, int WorkOrder, int Designation, int Department);

    /// <summary>
    /// The company, state and site are inserted by SQL; the site is tied to both the new company
    /// and the new state, and the slabs posted below are keyed on that state.
    /// </summary>
    async Task<Place> NewPlace()
    {
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Unique("Company")}')");
        int state = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('{Unique("State")}', 1)");
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId, StateId) VALUES ('{Unique("Site")}', {company}, {state})");
        int party = await Jobs.AddParty(_client, Unique("Party"), "Client", company);
        // The work order runs from 2200-01-01 to 9999-12-31, which covers every year a test uses:
        // Year is at most 8999 and the largest offset is +4.
        int workOrder = await Jobs.AddWorkOrder(_client, company, party, site, Unique("WO"), "2200-01-01", "2200-01-01", "9999-12-31");
        // The "Guard" and "Security" names come back in the earning list and on the pay slip.
        int designation = Db.Insert("INSERT INTO Designation (DesignationName) VALUES ('Guard')");
        int department = Db.Insert("INSERT INTO Department (DepartmentName) VALUES ('Security')");
        // Every slab goes under financialYearId 1; 10000 falls below the first slab's lower bound
        // of 10001, so a 10000 month owes no P-tax.
        foreach (var (stateId, salaryFrom, salaryTo, taxAmount) in new[]
            { (state, 10001, 15000, 150), (state, 15001, 25000, 200), (state + 100000, 10001, 15000, 999) })
            (await _client.PostJson("/api/ProfessionalTaxSlab", new { financialYearId = 1, stateId, salaryFrom, salaryTo, taxAmount }))
                .EnsureSuccessStatusCode();
        return new(company, state, site, party, workOrder, designation, department);
    }

    /// <summary>
    /// EPF and ESI numbers default to null; the calculation test shows an employee without an EPF
    /// number gets no PF. The last name is always "Das", so names read back as "Ravi Das", and the
    /// UAN is "UAN-" plus the first name, as the pay slip test expects.
    /// </summary>
    Task<int> NewEmployee(Place p, string firstName, string epf = null, string esi = null)
    {
        // The same code is handed to the Jobs helper and put into the body as employeeCode.
        string code = Unique("E");
        return Jobs.AddEmployee(_client, p.Company, code, new
        {
            employeeCode = code, firstName, lastName = "Das", designationId = p.Designation, dateOfBirth = "1990-01-01",
            contactNo = "9800000000", aadharNo = 1, companyId = p.Company, employeeCategoryId = 1, departmentId = p.Department,
            natureOfWorkId = 1, epfNumber = epf, esiNumber = esi, universalAccountNumber = $"UAN-{firstName}",
            permanentDistrictId = 1, permanentPincode = 700001,
        });
    }

    /// <summary>
    /// Posts a one-element array for one employee and month; payType is "Monthly" or "Daily", and
    /// the calculation tests show monthly pay prorated by the month's days while daily pay is the
    /// rate times paid days.
    /// </summary>
    async Task Attendance(Place p, int employee, string payType, int month, int year, decimal attended,
        decimal weeklyOff, decimal paidLeave = 0, decimal casualLeave = 0, decimal festival = 0, decimal overtime = 0) =>
        (await _client.PostJson("/api/EmployeeAttendance", new[]
        {
            new
            {
                companyId = p.Company, partyId = p.Party, siteId = p.Site, workOrderId = p.WorkOrder, employeeId = employee,
                payType, attendanceMonth = month, attendanceYear = year, attendedDays = attended, paidLeaveTaken = paidLeave,
                casualLeaveTaken = casualLeave, festivalLeaveAndHolidayTaken = festival, weeklyOffDays = weeklyOff,
                overtimeHours = overtime,
            },
        })).EnsureSuccessStatusCode();

    /// <summary>
    /// Turns the anonymous rates object into a name-to-value dictionary (each value a JsonElement),
    /// so the place's ids can be set over it before posting.
    /// </summary>
    async Task<int> AddEarning(Place p, int employee, object rates)
    {
        var body = JsonSerializer.SerializeToElement(rates).EnumerateObject().ToDictionary(r => r.Name, r => (object)r.Value);
        // These five ids always come from the place, whatever the rates object holds.
        body["companyId"] = p.Company;
        body["employeeId"] = employee;
        body["workOrderId"] = p.WorkOrder;
        body["siteId"] = p.Site;
        body["partyId"] = p.Party;
        // TryAdd keeps an effectiveDate given in the rates; otherwise 2200-01-01 makes the earning
        // in force for every test year.
        body.TryAdd("effectiveDate", "2200-01-01");
        (await _client.PostJson("/api/EmployeeEarning", body)).EnsureSuccessStatusCode();
        var list = await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}");
        // The new earning is taken as the highest earningId among this employee's earnings in the
        // company; Max throws if the list has none for the employee.
        return list.EnumerateArray().Where(e => Id(e, "employeeId") == employee).Max(e => Id(e, "earningId"));
    }

    // The month's detail of an earning (there is one a month).
    async Task<JsonElement> Month(int earningId, int month, int year) =>
        (await _client.GetJson($"/api/EmployeeEarningDetail/List/{earningId}")).EnumerateArray()
            .Single(d => Id(d, "earningMonth") == month && Id(d, "earningYear") == year);

    // A PF rate of 12% for the whole year, through its job; gives its id.
    async Task<int> AddPfRate(int year)
    {
        (await _client.PostJson("/api/PfContribution", new
        {
            pfContribution = 12m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{year}-01-01", applicableTo = $"{year}-12-31",
        })).EnsureSuccessStatusCode();
        // The rate's id is not read from the insert response but found in the full list.
        var all = (await _client.GetJson("/api/PfContribution/List")).GetProperty("messageBody");
        // The list writes dates as dd/MM/yyyy, so the rate is found by "01/01/{year}"; Single
        // fails if two rates start that day, which is why each test takes a year of its own.
        return Id(all.Single("applicableFromString", $"01/01/{year}"), "contributionId");
    }

    /// <summary>
    /// Uses Year itself, split into two half-year rates that meet without overlapping (30 June,
    /// then 1 July).
    /// </summary>
    [Fact]
    public async Task InsertsListsUpdatesAndDeletesPfContributions()
    {
        const string url = "/api/PfContribution";
        (await _client.PostJson(url, new
        {
            pfContribution = 12m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{Year}-01-01", applicableTo = $"{Year}-06-30",
        })).EnsureSuccessStatusCode();
        var second = await (await _client.PostJson(url, new
        {
            pfContribution = 12.5m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.65m,
            applicableFrom = $"{Year}-07-01", applicableTo = $"{Year}-12-31",
        })).ReadJson();
        // A statusCode of 1 marks a successful save; the overlap below gives 3 and the P-tax slab
        // report without dates gives 0.
        Assert.Equal(1, Id(second, "statusCode"));

        var all = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        var first = all.Single("applicableFromString", $"01/01/{Year}");
        Assert.Equal(12m, Amount(first, "pfContribution"));
        Assert.Equal($"30/06/{Year}", first.GetProperty("applicableToString").GetString());
        int firstId = Id(first, "contributionId");
        int secondId = Id(all.Single("applicableFromString", $"01/07/{Year}"), "contributionId");

        // The detail call gives the dates as DateTime values, while the list gives them only as
        // formatted strings.
        var detail = (await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody");
        Assert.Equal(0.65m, Amount(detail, "administrativeCharge"));
        Assert.Equal(new DateTime(Year, 12, 31), detail.GetProperty("applicableTo").GetDateTime());

        (await _client.PostJson(url, new
        {
            contributionId = secondId, pfContribution = 13m, epsContribution = 8.33m, edliContribution = 0.5m,
            administrativeCharge = 0.65m, applicableFrom = $"{Year}-07-01", applicableTo = $"{Year}-12-31",
        })).EnsureSuccessStatusCode();
        // Posting again with the contributionId updates that rate in place, from 12 to 13.
        Assert.Equal(13m, Amount((await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody"), "pfContribution"));

        // A period overlapping another rate's is refused: the repository reports it as a duplicate.
        var overlap = await (await _client.PostJson(url, new
        {
            pfContribution = 10m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{Year}-06-01", applicableTo = $"{Year}-08-31",
        })).ReadJson();
        // The refused period, 1 June to 31 August, crosses the end of the first rate and the start
        // of the second.
        Assert.Equal(3, Id(overlap, "statusCode"));
        Assert.Contains("Another PF contribution", overlap.GetProperty("messageBody").GetString());

        (await _client.DeleteAsync($"{url}/{firstId}")).EnsureSuccessStatusCode();
        (await _client.DeleteAsync($"{url}/{secondId}")).EnsureSuccessStatusCode();
        // After both deletes neither id is listed, and this year's PF rates are gone.
        var left = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        Assert.DoesNotContain(left.EnumerateArray(), c => Id(c, "contributionId") == firstId || Id(c, "contributionId") == secondId);
    }

    [Fact]
    public async Task InsertsListsSearchesUpdatesAndDeletesEarnings()
    {
        var p = await NewPlace();
        int ravi = await NewEmployee(p, "Ravi"), mita = await NewEmployee(p, "Mita");
        // Ravi's earning starts on 1 January of Year with no end date, so it is in force all year;
        // Mita's runs only from January to March.
        int raviEarning = await AddEarning(p, ravi, new { basicRate = 9000m, daRate = 3000m, hraRate = 1500m,
            effectiveDate = $"{Year}-01-01", bonusRate = 8.33m, bonusCapAmount = 500m, overtimeRate = 50m });
        int mitaEarning = await AddEarning(p, mita, new { basicRate = 400m, effectiveDate = $"{Year}-01-01",
            endDate = $"{Year}-03-31" });

        var list = await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}");
        // The company is new, so its list holds exactly the two earnings made above.
        Assert.Equal(2, list.GetArrayLength());
        // The id is matched as a string.
        var r = list.Single("earningId", raviEarning.ToString());
        Assert.Equal("Ravi Das", r.GetProperty("employeeName").GetString());
        Assert.Equal("Guard", r.GetProperty("designationName").GetString());
        Assert.Equal(p.WorkOrder, Id(r, "workOrderId"));
        Assert.StartsWith("WO ", r.GetProperty("workOrderNo").GetString());
        Assert.StartsWith("Site ", r.GetProperty("siteName").GetString());
        Assert.StartsWith("Party ", r.GetProperty("partyName").GetString());
        // The list formats the effective date as dd/MM/yyyy, like the PF list.
        Assert.Equal($"01/01/{Year}", r.GetProperty("effectiveDateString").GetString());
        Assert.Equal(3000m, Amount(r, "daRate"));

        var detail = await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}");
        Assert.Equal(400m, Amount(detail, "basicRate"));
        Assert.Equal(new DateTime(Year, 3, 31), detail.GetProperty("endDate").GetDateTime());
        Assert.Equal(p.Party, Id(detail, "partyId"));

        // Searching a month gives the earnings in force in it: Mita's ended in March.
        var june = await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&workOrderId={p.WorkOrder}&month=6&year={Year}");
        // Filtered by work order for June, only Ravi's earning is in force.
        Assert.Equal(new[] { raviEarning }, june.EnumerateArray().Select(e => Id(e, "earningId")));
        // Filtered by site for March, both earnings are in force: Mita's ends on 31 March.
        var march = await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&siteId={p.Site}&month=3&year={Year}");
        Assert.Equal(2, march.GetArrayLength());
        // A party id offset by 1000000 matches nothing, so the search is empty.
        Assert.Empty((await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&partyId={p.Party + 1000000}")).EnumerateArray());

        (await _client.PostJson("/api/EmployeeEarning", new
        {
            earningId = mitaEarning, companyId = p.Company, employeeId = mita, basicRate = 450m, effectiveDate = $"{Year}-01-01",
            endDate = $"{Year}-12-31", workOrderId = p.WorkOrder, siteId = p.Site, partyId = p.Party,
        })).EnsureSuccessStatusCode();
        // The update posted the earningId with the full set of fields, raising Mita's basic to 450
        // and her end date to 31 December.
        var updated = await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}");
        Assert.Equal(450m, Amount(updated, "basicRate"));
        // With no work order or site filter, the extended end date puts both earnings in force in
        // June.
        Assert.Equal(2, (await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&month=6&year={Year}")).GetArrayLength());

        (await _client.DeleteAsync($"/api/EmployeeEarning/{mitaEarning}")).EnsureSuccessStatusCode();
        // After deleting Mita's earning, only Ravi's is listed.
        Assert.Equal(new[] { raviEarning },
            (await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}")).EnumerateArray().Select(e => Id(e, "earningId")));
        // An unknown id gives an empty earning.
        Assert.Equal(0, Id(await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}"), "earningId"));
    }

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEarningDetailsByHand()
    {
        var p = await NewPlace();
        // A bare earning is enough here: the details below are posted by hand, not calculated from
        // attendance.
        int earning = await AddEarning(p, await NewEmployee(p, "Asha"), new { basicRate = 9000m });
        const string url = "/api/EmployeeEarningDetail";
        (await _client.PostJson(url, new { earningId = earning, earningMonth = 1, earningYear = Year, basicAmount = 9000m,
            daAmount = 1000m, hraAmount = 500m, specialAllowance = 200m, totalEarning = 10700m })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { earningId = earning, earningMonth = 2, earningYear = Year, basicAmount = 8000m,
            totalEarning = 8000m })).EnsureSuccessStatusCode();

        var january = await Month(earning, 1, Year);
        Assert.Equal(10700m, Amount(january, "totalEarning"));
        Assert.Equal(200m, Amount(january, "specialAllowance"));
        // With no deductions entered, the net salary equals the 10700 total: 9000 + 1000 + 500 +
        // 200.
        Assert.Equal(10700m, Amount(january, "netSalary"));
        // The gross wage is basic plus DA, 9000 + 1000, leaving out HRA and the special allowance.
        Assert.Equal(10000m, Amount(january, "grossWage"));
        Assert.StartsWith("WO ", january.GetProperty("workOrderNo").GetString());
        // A detail put in by hand is not marked processed; the calculation marks it true.
        Assert.False(january.GetProperty("salaryProcessed").GetBoolean());
        // A deduction detail row exists for a hand-entered month, with a nonzero id.
        Assert.NotEqual(0, Id(january, "deductionDetailId"));
        // February's detail id is found through the list, as the insert response is not read.
        int februaryId = Id(await Month(earning, 2, Year), "earningDetailsId");

        var february = await _client.GetJson($"{url}/{februaryId}");
        Assert.Equal(8000m, Amount(february, "basicAmount"));

        (await _client.PostJson(url, new { earningDetailsId = februaryId, earningId = earning, earningMonth = 2,
            earningYear = Year, basicAmount = 8100m, specialAllowance = 300m, totalEarning = 8400m })).EnsureSuccessStatusCode();
        var changed = await _client.GetJson($"{url}/{februaryId}");
        Assert.Equal(8100m, Amount(changed, "basicAmount"));
        Assert.Equal(300m, Amount(changed, "specialAllowance"));
        Assert.Equal(8400m, Amount(changed, "totalEarning"));

        (await _client.DeleteAsync($"{url}/{februaryId}")).EnsureSuccessStatusCode();
        // Only January's detail is left.
        Assert.Equal(1, (await _client.GetJson($"{url}/List/{earning}")).GetArrayLength());
        // An unknown id gives an empty detail.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{februaryId}"), "earningDetailsId"));
    }

    [Fact]
    public async Task CalculationWorksOutTheMonthFromAttendanceRatesAndDeductions()
    {
        // Year + 1 keeps this test's whole-year PF rate clear of the rates the first test puts in
        // Year itself.
        int year = Year + 1;
        int pfRate = await AddPfRate(year);
        var p = await NewPlace();
        // Ravi has both an EPF and an ESI number, so both are deducted; Mita has only ESI, so she
        // gets no PF.
        int ravi = await NewEmployee(p, "Ravi", epf: "EPF-1", esi: "ESI-1");
        int mita = await NewEmployee(p, "Mita", esi: "ESI-2");
        // Neither earning names an effective date, so both start on the 2200-01-01 default.
        int raviEarning = await AddEarning(p, ravi, new { basicRate = 9000m, daRate = 3000m, hraRate = 1500m, overtimeRate = 50m });
        int mitaEarning = await AddEarning(p, mita, new { basicRate = 400m, daRate = 100m });
        await Attendance(p, ravi, "Monthly", 6, year, attended: 20, weeklyOff: 4, paidLeave: 2, casualLeave: 1, festival: 1, overtime: 10);
        await Attendance(p, mita, "Daily", 6, year, attended: 10, weeklyOff: 2);
        // ESI deductions for June (80) and July (999); only June's 80 may show in June's detail.
        foreach (var (month, esiAmount) in new[] { (6, 80m), (7, 999m) })
            (await _client.PostJson("/api/EmployeeDeduction", new { deductionId = 1, employeeId = ravi, deductionMonth = month, deductionYear = year, esiAmount }))
                .EnsureSuccessStatusCode();
        // The first advance lists its months as "5, 6,7", with a space, and June is among them;
        // the second's months, "7,8", leave out June, so only 1200 / 3 counts.
        foreach (var (advanceAmount, noOfInstallments, monthOfDeductions) in new[] { (1200m, 3, "5, 6,7"), (500m, 2, "7,8") })
            (await _client.PostJson("/api/EmployeeAdvance", new
            {
                partyId = p.Party, siteId = p.Site, workOrderId = p.WorkOrder, employeeId = ravi, advanceAmount, noOfInstallments,
                issueDate = $"{year}-05-01", monthOfDeductions, yearOfDeduction = year,
            })).EnsureSuccessStatusCode();
        (await _client.PostJson("/api/EmployeeFineAndDamage", new
        {
            partyId = p.Party, siteId = p.Site, workOrderId = p.WorkOrder, employeeId = ravi, fineAndDamageAmount = 300m,
            noOfInstallments = 2, fineAndDamageRealisationDate = $"{year}-05-15",
        })).EnsureSuccessStatusCode();

        (await _client.GetAsync($"/api/EmployeeEarningDetail/EarningCalculation/{ravi}/6/{year}/{raviEarning}/{p.WorkOrder}")).EnsureSuccessStatusCode();
        // June has 30 days; Ravi is paid monthly for 20 + 2 + 1 + 1 + 4 = 28 days: basic 9000 x 28/30 = 8400,
        // DA 2800, HRA 1400, overtime 10 h x 50 = 500: 13100. PF 12% of 8400 + 2800 = 1344; P-tax of the 10001..15000
        // slab 150; ESI 80 (June's deduction); advance 1200 / 3 = 400 (June is one of its months); fine 300 / 2 = 150
        // (May and June): 2124 deducted, 10976 net.
        var r = await Month(raviEarning, 6, year);
        Assert.Equal(new[] { 8400m, 2800m, 1400m, 500m, 13100m },
            new[] { "basicAmount", "daAmount", "hraAmount", "overTimeAmount", "totalEarning" }.Select(f => Amount(r, f)));
        // These are the deductions worked out above, then their sum and the net left of 13100.
        Assert.Equal(new[] { 1344m, 150m, 80m, 400m, 150m, 2124m, 10976m },
            new[] { "pfAmount", "professionalTaxAmount", "esiAmount", "advanceAmount", "fineAmount", "totalDeduction", "netSalary" }
                .Select(f => Amount(r, f)));
        // The calculation marks the month processed, unlike a detail put in by hand.
        Assert.True(r.GetProperty("salaryProcessed").GetBoolean());
        // Ravi has both EPF and ESI numbers, so the detail is flagged as having both deductions.
        Assert.True(r.GetProperty("bothEsiPfDeduction").GetBoolean());

        // The whole work order's month: Mita is paid by the day, (400 + 100) x (10 + 2) = 6000, has no EPF number
        // (no PF) and earns below every slab (no P-tax).
        (await _client.PostJson("/api/EmployeeEarning/GenerateEarning", new
        {
            siteId = p.Site, workOrderId = p.WorkOrder, earningMonth = 6, earningYear = year,
        })).EnsureSuccessStatusCode();
        // Mita's detail is made by GenerateEarning for the whole work order, not by a call for her
        // alone.
        var m = await Month(mitaEarning, 6, year);
        // 400 x 12 = 4800 basic and 100 x 12 = 1200 DA; 6000 is below the 10001 slab and she has
        // no EPF number, so net equals total.
        Assert.Equal(new[] { 4800m, 1200m, 6000m, 0m, 0m, 6000m },
            new[] { "basicAmount", "daAmount", "totalEarning", "pfAmount", "professionalTaxAmount", "netSalary" }.Select(f => Amount(m, f)));
        Assert.True(m.GetProperty("onlyEsiDeduction").GetBoolean());
        // Generating the whole work order leaves Ravi's June net where the single calculation put
        // it, 10976, with advance, fine and ESI counted once.
        Assert.Equal(10976m, Amount(await Month(raviEarning, 6, year), "netSalary"));

        (await _client.DeleteAsync($"/api/PfContribution/{pfRate}")).EnsureSuccessStatusCode();
    }

    [Fact]
    public async Task BonusAndTheAllowancesAndDeductionsPutInByHandChangeTheTotals()
    {
        // No PF rate is made for Year + 2, and Ravi has no EPF number, so no PF is deducted.
        int year = Year + 2;
        var p = await NewPlace();
        int ravi = await NewEmployee(p, "Ravi");
        int earning = await AddEarning(p, ravi, new { basicRate = 9000m, daRate = 3000m, bonusRate = 8.33m, bonusCapAmount = 500m });
        // 26 attended plus 4 weekly off are all 30 days of April, so the full rates are paid.
        await Attendance(p, ravi, "Monthly", 4, year, attended: 26, weeklyOff: 4);
        (await _client.GetAsync($"/api/EmployeeEarningDetail/EarningCalculation/{ravi}/4/{year}/{earning}/{p.WorkOrder}")).EnsureSuccessStatusCode();
        var april = await Month(earning, 4, year);
        // Both ids are needed by the update calls below: the bonus and allowance updates take the
        // earning detail id, and the deduction update takes both.
        int detailId = Id(april, "earningDetailsId"), deductionId = Id(april, "deductionDetailId");
        // 30 of April's 30 days: 9000 + 3000 = 12000, P-tax 150.
        Assert.Equal(12000m, Amount(april, "totalEarning"));

        // Bonus: 8.33% of 12000 = 999.60, at most the cap of 500; 12500 is still in the 150 slab.
        const string url = "/api/EmployeeEarningDetail";
        (await _client.PostJson($"{url}/EmployeeBonusUpdate", new { earningDetailsId = detailId, employeeId = ravi, workOrderId = p.WorkOrder }))
            .EnsureSuccessStatusCode();
        // Other allowances 250.50 + 100: 12850.50, rounded to 12851 (round-off 0.50).
        (await _client.PostJson($"{url}/EmployeeOtherAllowanceUpdate", new { earningDetailsId = detailId, reason = "Night duty",
            otherAllowance1 = 250.50m, otherAllowance2 = 100m })).EnsureSuccessStatusCode();
        // The other allowances can be read back on their own, with their reason.
        var allowance = await _client.GetJson($"{url}/GetOtherAllowance/{detailId}");
        Assert.Equal("Night duty", allowance.GetProperty("reason").GetString());
        // Only two allowances were posted, so the third reads 0.
        Assert.Equal(new[] { 250.50m, 100m, 0m }, new[] { "otherAllowance1", "otherAllowance2", "otherAllowance3" }.Select(f => Amount(allowance, f)));
        // Other deduction 49.70: 150 + 49.70 = 199.70, rounded to 200 (round-off 0.30); net 12851 - 200 = 12651.
        (await _client.PostJson($"{url}/EmployeeDeductionDetailUpdate", new { earningDetailsId = detailId, deductionDetailId = deductionId,
            otherDeduction1 = 49.70m, reason = "Uniform" })).EnsureSuccessStatusCode();
        var after = await Month(earning, 4, year);
        Assert.Equal(new[] { 500m, 12851m, 0.50m, 49.70m, 200m, 12651m },
            new[] { "bonusAmount", "totalEarning", "roundoff", "otherDeduction1", "totalDeduction", "netSalary" }.Select(f => Amount(after, f)));
        // The deduction's reason is kept apart from the allowance's reason, under deductionReason.
        Assert.Equal("Uniform", after.GetProperty("deductionReason").GetString());

        // Working the month out again keeps them; the detail's save puts other allowances in as the form does:
        // 12000 + 500 + 3000 = 15500 falls in the 200 slab: 249.70 deducted, rounded to 250; 15250 net.
        (await _client.GetAsync($"{url}/EarningCalculation/{ravi}/4/{year}/{earning}/{p.WorkOrder}")).EnsureSuccessStatusCode();
        // Working out April again keeps the bonus, the allowances and the other deduction: the net
        // stays 12651.
        Assert.Equal(12651m, Amount(await Month(earning, 4, year), "netSalary"));
        (await _client.PostJson($"{url}/EmployeeEarningDetailUpdate", new { earningDetailsId = detailId, reason = "Festival",
            otherAllowance3 = 3000m })).EnsureSuccessStatusCode();
        // The expected 15500 leaves out the earlier 250.50 and 100, so this save sets all three
        // allowances from its body; the 49.70 other deduction stays, giving 200 + 49.70 = 249.70,
        // rounded to 250.
        var saved = await Month(earning, 4, year);
        Assert.Equal(new[] { 15500m, 200m, 250m, 15250m },
            new[] { "totalEarning", "professionalTaxAmount", "totalDeduction", "netSalary" }.Select(f => Amount(saved, f)));
        Assert.Equal("Festival", saved.GetProperty("reason").GetString());
    }

    [Fact]
    public async Task PaySlipsShowTheWorkOrdersMonth()
    {
        // Year + 3 gives this test's PF rate a year of its own.
        int year = Year + 3;
        int pfRate = await AddPfRate(year);
        var p = await NewPlace();
        int ravi = await NewEmployee(p, "Ravi", epf: "EPF-1", esi: "ESI-1");
        int mita = await NewEmployee(p, "Mita");
        // Nobody has attendance but no earning rate.
        int noEarning = await NewEmployee(p, "Nobody");
        await AddEarning(p, ravi, new { basicRate = 9000m, daRate = 3000m, hraRate = 1500m, overtimeRate = 50m });
        await AddEarning(p, mita, new { basicRate = 400m });
        await Attendance(p, ravi, "Monthly", 6, year, attended: 20, weeklyOff: 4, paidLeave: 2, casualLeave: 1, festival: 1, overtime: 10);
        await Attendance(p, mita, "Daily", 6, year, attended: 10, weeklyOff: 2);
        await Attendance(p, noEarning, "Daily", 6, year, attended: 5, weeklyOff: 1);
        (await _client.PostJson("/api/EmployeeEarning/GenerateEarning", new
        {
            siteId = p.Site, workOrderId = p.WorkOrder, earningMonth = 6, earningYear = year,
        })).EnsureSuccessStatusCode();

        // The list is asked for by work order, month and year, and the assertion below expects
        // Mita before Ravi.
        var slips = (await _client.GetJson($"/api/PaySlip/PaySlipList/{p.WorkOrder}/6/{year}")).GetProperty("messageBody");
        // Nobody has no earning, so no slip.
        Assert.Equal(new[] { "Mita Das", "Ravi Das" }, slips.EnumerateArray().Select(s => s.GetProperty("employeeName").GetString()));
        // Ravi as in the calculation: 13100 earned, PF 1344 + P-tax 150 = 1494 deducted, 11606 to pay; 28 paid
        // days of June's 30, 2 absent.
        var r = slips.Single("employeeName", "Ravi Das");
        // basicPay is the monthly rate, 9000; basicAmount is June's share of it, 8400. No ESI,
        // advance or fine is posted in this test, so only PF and P-tax are deducted.
        Assert.Equal(new[] { 28m, 2m, 20m, 9000m, 8400m, 13100m, 1344m, 150m, 1494m, 11606m, 10m },
            new[] { "totalPaidDays", "absentDays", "attendedDays", "basicPay", "basicAmount", "totalEarning", "providentFundAmount",
                "professionalTaxAmount", "totalDeduction", "totalPaybleAmount", "overtimeHours" }.Select(f => Amount(r, f)));
        // The slip also carries the employee's pay type, designation, department, EPF number, UAN
        // and company.
        Assert.Equal("Monthly", r.GetProperty("payType").GetString());
        Assert.Equal("Guard", r.GetProperty("designationName").GetString());
        Assert.Equal("Security", r.GetProperty("departmentName").GetString());
        Assert.Equal("EPF-1", r.GetProperty("epfNumber").GetString());
        Assert.Equal("UAN-Ravi", r.GetProperty("universalAccountNumber").GetString());
        Assert.StartsWith("Company ", r.GetProperty("companyName").GetString());
        // Mita: (10 + 2) days x 400 = 4800.
        Assert.Equal(4800m, Amount(slips.Single("employeeName", "Mita Das"), "totalPaybleAmount"));

        // The employeeIds query narrows the slips to the listed employees.
        var one = (await _client.GetJson($"/api/PaySlip/PaySlipList/{p.WorkOrder}/6/{year}?employeeIds={mita}")).GetProperty("messageBody");
        Assert.Equal(new[] { "Mita Das" }, one.EnumerateArray().Select(s => s.GetProperty("employeeName").GetString()));
        // No earnings were generated for July, so its list is empty.
        Assert.Empty((await _client.GetJson($"/api/PaySlip/PaySlipList/{p.WorkOrder}/7/{year}")).GetProperty("messageBody").EnumerateArray());

        (await _client.DeleteAsync($"/api/PfContribution/{pfRate}")).EnsureSuccessStatusCode();
    }

    [Fact]
    public async Task PTaxReportsSumTheTaxDeductedByEmployeeMonthAndSlab()
    {
        // Year + 4 keeps this test's months apart from the other tests' years.
        int year = Year + 4;
        var p = await NewPlace();
        int asha = await NewEmployee(p, "Asha"), bina = await NewEmployee(p, "Bina");
        await AddEarning(p, asha, new { basicRate = 12000m });
        await AddEarning(p, bina, new { basicRate = 20000m });
        // April (30 days): Asha 12000 (tax 150), Bina half the month, 10000 (below every slab).
        // May (31 days): Asha 12000 (150), Bina 20000 (200).
        await Attendance(p, asha, "Monthly", 4, year, attended: 26, weeklyOff: 4);
        // Bina's 13 + 2 = 15 of April's 30 days gives half of 20000, 10000, below the 10001 slab.
        await Attendance(p, bina, "Monthly", 4, year, attended: 13, weeklyOff: 2);
        // 27 + 4 = 31, all of May's days, so both employees get their full rate.
        await Attendance(p, asha, "Monthly", 5, year, attended: 27, weeklyOff: 4);
        await Attendance(p, bina, "Monthly", 5, year, attended: 27, weeklyOff: 4);
        foreach (int month in new[] { 4, 5 })
            (await _client.PostJson("/api/EmployeeEarning/GenerateEarning", new
            {
                siteId = p.Site, workOrderId = p.WorkOrder, earningMonth = month, earningYear = year,
            })).EnsureSuccessStatusCode();

        string report = $"/api/PTaxReport/PTaxReportList/{p.Company}";
        // The monthly report for May numbers its rows from 1, Asha before Bina.
        var may = (await _client.GetJson($"{report}/Monthly?reportMonth=5&reportYear={year}")).GetProperty("messageBody");
        Assert.Equal(new[] { (1L, "Asha Das", 12000m, 150m), (2L, "Bina Das", 20000m, 200m) }, may.EnumerateArray().Select(Row));
        var wholeYear = (await _client.GetJson($"{report}/Yearly?reportYear={year}&stateId={p.State}&workOrderId={p.WorkOrder}"))
            .GetProperty("messageBody");
        // Over the year Asha earns 12000 + 12000 = 24000 and pays 150 + 150 = 300; Bina earns
        // 10000 + 20000 = 30000 but pays only May's 200.
        Assert.Equal(new[] { (1L, "Asha Das", 24000m, 300m), (2L, "Bina Das", 30000m, 200m) }, wholeYear.EnumerateArray().Select(Row));
        // A state other than the site's gives no rows.
        Assert.Empty((await _client.GetJson($"{report}/Yearly?reportYear={year}&stateId={p.State + 1}")).GetProperty("messageBody").EnumerateArray());

        string range = $"fromDate={year}-04-01&toDate={year}-05-31";
        var byMonth = (await _client.GetJson($"/api/PTaxTotalAmountDeductedReport/PTaxTotalAmountDeductedReportList/{p.Company}?{range}"))
            .GetProperty("messageBody");
        // April's total is 12000 + 10000 = 22000 with only Asha's 150 tax; May's is 12000 + 20000
        // = 32000 with 150 + 200 = 350.
        Assert.Equal(new[] { (4, 22000m, 150m), (5, 32000m, 350m) }, byMonth.EnumerateArray()
            .Select(m => (Id(m, "earningMonth"), Amount(m, "totalEarning"), Amount(m, "professionalTaxAmount"))));

        // Asha is in the 150 slab in both months (one employee, 300 tax); Bina in the 200 slab once.
        var slabs = (await _client.GetJson($"/api/PTaxTotalEmployeeCountSlabReport/PTaxTotalEmployeeCountSlabReportList/{p.Company}?{range}"))
            .GetProperty("messageBody");
        // Slabs with no employee in the range are dropped before comparing.
        var counts = slabs.EnumerateArray().Where(s => Id(s, "employeeCount") > 0)
            .Select(s => (Id(s, "salaryFrom"), Id(s, "taxAmount"), Id(s, "employeeCount"), Amount(s, "totalTaxAmount")));
        Assert.Equal(new[] { (10001, 150, 1, 300m), (15001, 200, 1, 200m) }, counts);

        // Without the dates the repository reports the failure.
        var noDates = await _client.GetJson($"/api/PTaxTotalEmployeeCountSlabReport/PTaxTotalEmployeeCountSlabReportList/{p.Company}");
        // Without fromDate and toDate the call still answers, with statusCode 0.
        Assert.Equal(0, Id(noDates, "statusCode"));
    }

    /// <summary>
    /// Turns one monthly or yearly P-tax row into a tuple of serial number, name, total earning and
    /// P-tax, so whole reports can be compared in order.
    /// </summary>
    static (long, string, decimal, decimal) Row(JsonElement e) => (e.GetProperty("slNo").GetInt64(),
        e.GetProperty("employeeName").GetString()!, Amount(e, "totalEarning"), Amount(e, "professionalTaxAmount"));
}
