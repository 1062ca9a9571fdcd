using System.Text.Json;

namespace TordaVan.Api.Tests;

public class PayrollTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public PayrollTests(ApiFactory factory) => _client = factory.CreateClient();

    // PF rates have no company and their periods may not overlap: each run works in years of its own.
    static readonly int Year = Random.Shared.Next(2200, 9000);

    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    static int Id(JsonElement e, string property) => e.GetProperty(property).GetInt32();

    static decimal Amount(JsonElement e, string property) => e.GetProperty(property).GetDecimal();

    // A company with a work order of a party at a site, in a state of its own, with P-tax slabs of that state
    // (10001..15000: 150, 15001..25000: 200) and one of another state that must not count.
    sealed record Place(int Company, int State, int Site, int Party, int WorkOrder, int Designation, int Department);

    static Place NewPlace()
    {
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Unique("Company")}')");
        int state = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('{Unique("State")}', 1)");
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId, StateId) VALUES ('{Unique("Site")}', {company}, {state})");
        int party = Db.Insert("INSERT INTO Party (PartyName, PartyType, DistrictId, CityId, AreaId, Pincode) " +
            $"VALUES ('{Unique("Party")}', 'Client', 1, 1, 1, 700001)");
        int workOrder = Db.Insert("INSERT INTO WorkOrder (CompanyId, PartyId, SiteId, WorkOrderNo, WorkOrderDate, " +
            $"WorkOrderFromDate, WorkOrderToDate) VALUES ({company}, {party}, {site}, '{Unique("WO")}', '2200-01-01', " +
            "'2200-01-01', '9999-12-31')");
        int designation = Db.Insert("INSERT INTO Designation (DesignationName) VALUES ('Guard')");
        int department = Db.Insert("INSERT INTO Department (DepartmentName) VALUES ('Security')");
        Db.Exec("INSERT INTO ProfessionalTaxSlab (FinancialYearId, StateId, SalaryFrom, SalaryTo, TaxAmount) VALUES " +
            $"(1, {state}, 10001, 15000, 150), (1, {state}, 15001, 25000, 200), (1, {state + 100000}, 10001, 15000, 999)");
        return new(company, state, site, party, workOrder, designation, department);
    }

    static int NewEmployee(Place p, string firstName, string epf = null, string esi = null) =>
        Db.Insert("INSERT INTO Employee (EmployeeCode, FirstName, LastName, DesignationId, DateOfBirth, AadharNo, " +
            "CompanyId, EmployeeCategoryId, DepartmentId, NatureOfWorkId, EpfNumber, EsiNumber, UniversalAccountNumber) " +
            $"VALUES ('{Unique("E")}', '{firstName}', 'Das', {p.Designation}, '1990-01-01', 1, {p.Company}, 1, " +
            $"{p.Department}, 1, {Sql(epf)}, {Sql(esi)}, 'UAN-{firstName}')");

    static string Sql(string s) => s == null ? "NULL" : $"'{s}'";

    async Task<int> AddEarning(Place p, int employee, object rates)
    {
        var body = JsonSerializer.SerializeToElement(rates).EnumerateObject().ToDictionary(r => r.Name, r => (object)r.Value);
        body["companyId"] = p.Company;
        body["employeeId"] = employee;
        body["workOrderId"] = p.WorkOrder;
        body["siteId"] = p.Site;
        body["partyId"] = p.Party;
        body.TryAdd("effectiveDate", "2200-01-01");
        (await _client.PostJson("/api/EmployeeEarning", body)).EnsureSuccessStatusCode();
        var list = await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}");
        return list.EnumerateArray().Where(e => Id(e, "employeeId") == employee).Max(e => Id(e, "earningId"));
    }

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
        Assert.Equal(1, Id(second, "statusCode"));

        var all = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        var first = all.Single("applicableFromString", $"01/01/{Year}");
        Assert.Equal(12m, Amount(first, "pfContribution"));
        Assert.Equal($"30/06/{Year}", first.GetProperty("applicableToString").GetString());
        int firstId = Id(first, "contributionId");
        int secondId = Id(all.Single("applicableFromString", $"01/07/{Year}"), "contributionId");

        var detail = (await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody");
        Assert.Equal(0.65m, Amount(detail, "administrativeCharge"));
        Assert.Equal(new DateTime(Year, 12, 31), detail.GetProperty("applicableTo").GetDateTime());

        (await _client.PostJson(url, new
        {
            contributionId = secondId, pfContribution = 13m, epsContribution = 8.33m, edliContribution = 0.5m,
            administrativeCharge = 0.65m, applicableFrom = $"{Year}-07-01", applicableTo = $"{Year}-12-31",
        })).EnsureSuccessStatusCode();
        Assert.Equal(13m, Amount((await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody"), "pfContribution"));

        // A period overlapping another rate's is refused: the repository reports it as a duplicate.
        var overlap = await (await _client.PostJson(url, new
        {
            pfContribution = 10m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{Year}-06-01", applicableTo = $"{Year}-08-31",
        })).ReadJson();
        Assert.Equal(3, Id(overlap, "statusCode"));
        Assert.Contains("Another PF contribution", overlap.GetProperty("messageBody").GetString());

        (await _client.DeleteAsync($"{url}/{firstId}")).EnsureSuccessStatusCode();
        (await _client.DeleteAsync($"{url}/{secondId}")).EnsureSuccessStatusCode();
        var left = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        Assert.DoesNotContain(left.EnumerateArray(), c => Id(c, "contributionId") == firstId || Id(c, "contributionId") == secondId);
    }

    [Fact]
    public async Task InsertsListsSearchesUpdatesAndDeletesEarnings()
    {
        var p = NewPlace();
        int ravi = NewEmployee(p, "Ravi"), mita = NewEmployee(p, "Mita");
        int raviEarning = await AddEarning(p, ravi, new { basicRate = 9000m, daRate = 3000m, hraRate = 1500m,
            effectiveDate = $"{Year}-01-01", bonusRate = 8.33m, bonusCapAmount = 500m, overtimeRate = 50m });
        int mitaEarning = await AddEarning(p, mita, new { basicRate = 400m, effectiveDate = $"{Year}-01-01",
            endDate = $"{Year}-03-31" });

        var list = await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}");
        Assert.Equal(2, list.GetArrayLength());
        var r = list.Single("earningId", raviEarning.ToString());
        Assert.Equal("Ravi Das", r.GetProperty("employeeName").GetString());
        Assert.Equal("Guard", r.GetProperty("designationName").GetString());
        Assert.Equal(p.WorkOrder, Id(r, "workOrderId"));
        Assert.StartsWith("WO ", r.GetProperty("workOrderNo").GetString());
        Assert.StartsWith("Site ", r.GetProperty("siteName").GetString());
        Assert.StartsWith("Party ", r.GetProperty("partyName").GetString());
        Assert.Equal($"01/01/{Year}", r.GetProperty("effectiveDateString").GetString());
        Assert.Equal(3000m, Amount(r, "daRate"));

        var detail = await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}");
        Assert.Equal(400m, Amount(detail, "basicRate"));
        Assert.Equal(new DateTime(Year, 3, 31), detail.GetProperty("endDate").GetDateTime());
        Assert.Equal(p.Party, Id(detail, "partyId"));

        // Searching a month gives the earnings in force in it: Mita's ended in March.
        var june = await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&workOrderId={p.WorkOrder}&month=6&year={Year}");
        Assert.Equal(new[] { raviEarning }, june.EnumerateArray().Select(e => Id(e, "earningId")));
        var march = await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&siteId={p.Site}&month=3&year={Year}");
        Assert.Equal(2, march.GetArrayLength());
        Assert.Empty((await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&partyId={p.Party + 1000000}")).EnumerateArray());

        (await _client.PostJson("/api/EmployeeEarning", new
        {
            earningId = mitaEarning, companyId = p.Company, employeeId = mita, basicRate = 450m, effectiveDate = $"{Year}-01-01",
            endDate = $"{Year}-12-31", workOrderId = p.WorkOrder, siteId = p.Site, partyId = p.Party,
        })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}");
        Assert.Equal(450m, Amount(updated, "basicRate"));
        Assert.Equal(2, (await _client.GetJson($"/api/EmployeeEarning/Search?companyId={p.Company}&month=6&year={Year}")).GetArrayLength());

        (await _client.DeleteAsync($"/api/EmployeeEarning/{mitaEarning}")).EnsureSuccessStatusCode();
        Assert.Equal(new[] { raviEarning },
            (await _client.GetJson($"/api/EmployeeEarning/List/{p.Company}")).EnumerateArray().Select(e => Id(e, "earningId")));
        // An unknown id gives an empty earning.
        Assert.Equal(0, Id(await _client.GetJson($"/api/EmployeeEarning/{mitaEarning}"), "earningId"));
    }

}
