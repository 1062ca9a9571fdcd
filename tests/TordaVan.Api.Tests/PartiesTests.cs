using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class PartiesTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public PartiesTests(ApiFactory factory) => _client = factory.CreateClient();

    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    // A company, and a state with a district, city and area in it.
    static (int Company, int State, int District, int City, int Area) Place()
    {
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Unique("Company")}')");
        int country = Db.Insert("INSERT INTO Country (CountryName) VALUES ('India')");
        int state = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('West Bengal', {country})");
        int district = Db.Insert($"INSERT INTO District (DistrictName, StateId) VALUES ('Howrah', {state})");
        int city = Db.Insert($"INSERT INTO City (CityName, StateId) VALUES ('Howrah City', {state})");
        int area = Db.Insert($"INSERT INTO Area (AreaName, CityId) VALUES ('Shibpur', {city})");
        return (company, state, district, city, area);
    }

    async Task<int> AddParty(string name, string type, int companyId, int districtId = 0)
    {
        (await _client.PostJson("/api/Party", new
        {
            partyCode = "C-" + name[^4..], partyName = name, partyType = type, companyId, districtId, pincode = 711101,
        })).EnsureSuccessStatusCode();
        return (await _client.GetJson("/api/Party/List")).Single("partyName", name).GetProperty("partyId").GetInt32();
    }

    static int Id(JsonElement e, string property) => e.GetProperty(property).GetInt32();

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesParties()
    {
        var place = Place();
        int sector = Db.Insert("INSERT INTO Sector (SectorName) VALUES ('East')");
        string alpha = Unique("Alpha"), beta = Unique("Beta");
        (await _client.PostJson("/api/Party", new
        {
            partyCode = "A1", partyName = alpha, partyType = "Client", companyId = place.Company, sectorId = sector,
            address1 = "12 Main Road", districtId = place.District, cityId = place.City, areaId = place.Area,
            pincode = 711101, gstiNumber = "19ABCDE1234F1Z5", creditLimit = 50000, creditDays = 30,
        })).EnsureSuccessStatusCode();
        int betaId = await AddParty(beta, "Vendor", place.Company);

        var list = await _client.GetJson("/api/Party/List");
        var a = list.Single("partyName", alpha);
        Assert.Equal("Client", a.GetProperty("partyType").GetString());
        Assert.Equal("East", a.GetProperty("sectorName").GetString());
        Assert.Equal("Howrah", a.GetProperty("districtName").GetString());
        Assert.Equal("Shibpur", a.GetProperty("areaName").GetString());
        Assert.Equal(50000, Id(a, "creditLimit"));
        Assert.True(a.GetProperty("operational").GetBoolean());
        int alphaId = Id(a, "partyId");

        var detail = await _client.GetJson($"/api/Party/{alphaId}");
        Assert.Equal("19ABCDE1234F1Z5", detail.GetProperty("gstiNumber").GetString());
        Assert.Equal(place.State, Id(detail, "stateId"));

        var address = await _client.GetJson($"/api/Party/RegisteredAddress/{alphaId}");
        Assert.Equal("12 Main Road", address.GetProperty("address1").GetString());
        Assert.Equal("Howrah City", address.GetProperty("cityName").GetString());
        Assert.Equal(711101, Id(address, "pincode"));

        (await _client.PostJson("/api/Party", new
        {
            partyId = betaId, partyCode = "B2", partyName = beta + " Ltd", partyType = "Vendor", companyId = place.Company,
            districtId = place.District, pincode = 700001, creditDays = 45, operational = true,
        })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"/api/Party/{betaId}");
        Assert.Equal(beta + " Ltd", updated.GetProperty("partyName").GetString());
        Assert.Equal(45, Id(updated, "creditDays"));

        (await _client.DeleteAsync($"/api/Party/{betaId}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await _client.GetJson("/api/Party/List")).EnumerateArray(), p => Id(p, "partyId") == betaId);

        // A party needs a name: the table refuses one without.
        var nameless = await _client.PostJson("/api/Party", new { partyCode = "X", partyType = "Client" });
        Assert.Equal(HttpStatusCode.InternalServerError, nameless.StatusCode);
    }

    [Fact]
    public async Task DropDownsGiveTheOperationalPartiesOfTheTypeCompanyAndState()
    {
        var here = Place();
        var there = Place();
        string client = Unique("Client"), vendor = Unique("Vendor"), closed = Unique("Closed"), away = Unique("Away");
        int clientId = await AddParty(client, "Client", here.Company, here.District);
        int vendorId = await AddParty(vendor, "Vendor", here.Company, here.District);
        int closedId = await AddParty(closed, "Client", here.Company, here.District);
        int awayId = await AddParty(away, "Client", here.Company, there.District);
        (await _client.PostJson("/api/Party", new
        {
            partyId = closedId, partyName = closed, partyType = "Client", companyId = here.Company,
            districtId = here.District, operational = false,
        })).EnsureSuccessStatusCode();
        Assert.False((await _client.GetJson($"/api/Party/{closedId}")).GetProperty("operational").GetBoolean());

        var clients = (await _client.GetJson($"/api/Party/DropDown?partyType=Client&companyId={here.Company}"))
            .EnumerateArray().Select(p => Id(p, "partyId")).ToList();
        Assert.Equal(new[] { awayId, clientId }.Order(), clients.Order());

        var inState = (await _client.GetJson($"/api/Party/PartyDropDownCountryWise?companyId={here.Company}&stateId={here.State}"))
            .EnumerateArray().Select(p => Id(p, "partyId")).ToList();
        Assert.Equal(new[] { clientId, vendorId }.Order(), inState.Order());
    }

    [Fact]
    public async Task KeepsTheBanksOfAParty()
    {
        var place = Place();
        string party = Unique("Banked");
        int partyId = await AddParty(party, "Client", place.Company);
        string url = "/api/PartyBank";
        (await _client.PostJson(url, new { partyId, accountName = "Main account", bankName = "SBI", accountNo = "1001", routingNumber = 42 })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { partyId, accountName = "Salary account", bankName = "HDFC", accountNo = "2002" })).EnsureSuccessStatusCode();

        var banks = await _client.GetJson($"{url}/{partyId}");
        Assert.Equal(2, banks.GetArrayLength());
        var main = banks.Single("accountName", "Main account");
        Assert.Equal(42, Id(main, "routingNumber"));
        Assert.Equal(party, main.GetProperty("partyName").GetString());
        int salaryId = Id(banks.Single("accountName", "Salary account"), "bankId");
        Assert.Equal(2, Id((await _client.GetJson("/api/Party/List")).Single("partyId", partyId.ToString()), "bankCount"));

        var detail = await _client.GetJson($"{url}/BankDetails/{salaryId}");
        Assert.Equal("2002", detail.GetProperty("accountNo").GetString());

        // An account taken out of operation stays listed but leaves the drop-down.
        (await _client.PostJson(url, new { bankId = salaryId, partyId, accountName = "Salary account", bankName = "HDFC", accountNo = "2003", operational = false })).EnsureSuccessStatusCode();
        detail = await _client.GetJson($"{url}/BankDetails/{salaryId}");
        Assert.Equal("2003", detail.GetProperty("accountNo").GetString());
        Assert.False(detail.GetProperty("operational").GetBoolean());
        var dropDown = await _client.GetJson($"{url}/DropDown/{partyId}");
        Assert.Equal(new[] { "Main account" }, dropDown.EnumerateArray().Select(b => b.GetProperty("accountName").GetString()));

        (await _client.DeleteAsync($"{url}/{salaryId}")).EnsureSuccessStatusCode();
        Assert.Equal(1, (await _client.GetJson($"{url}/{partyId}")).GetArrayLength());

        var nameless = await _client.PostJson(url, new { partyId, bankName = "No account name" });
        Assert.Equal(HttpStatusCode.InternalServerError, nameless.StatusCode);
    }

    [Fact]
    public async Task KeepsTheDocumentsOfAParty()
    {
        var place = Place();
        int partyId = await AddParty(Unique("Documented"), "Client", place.Company);
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId) VALUES ('Dock Site', {place.Company})");
        int gst = Db.Insert("INSERT INTO DocumentType (DocumentTypeName) VALUES ('GST certificate')");
        int pan = Db.Insert("INSERT INTO DocumentType (DocumentTypeName) VALUES ('PAN card')");
        string url = "/api/PartyDocument";
        (await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = gst, documentUrl = "docs/gst.pdf" })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = pan, documentUrl = "docs/pan.pdf" })).EnsureSuccessStatusCode();

        var documents = await _client.GetJson($"{url}/{partyId}");
        Assert.Equal(2, documents.GetArrayLength());
        var gstDocument = documents.Single("documentUrl", "docs/gst.pdf");
        Assert.Equal("GST certificate", gstDocument.GetProperty("documentTypeName").GetString());
        Assert.Equal("Dock Site", gstDocument.GetProperty("siteName").GetString());
        int panId = Id(documents.Single("documentUrl", "docs/pan.pdf"), "partyDocumentId");

        (await _client.PostJson(url, new { partyDocumentId = panId, partyId, siteId = site, documentTypeId = pan, documentUrl = "docs/pan-2.pdf" })).EnsureSuccessStatusCode();
        var detail = await _client.GetJson($"{url}/Detail/{panId}");
        Assert.Equal("docs/pan-2.pdf", detail.GetProperty("documentUrl").GetString());
        Assert.Equal(pan, Id(detail, "documentTypeId"));

        (await _client.DeleteAsync($"{url}/{panId}")).EnsureSuccessStatusCode();
        Assert.Equal(new[] { "docs/gst.pdf" }, (await _client.GetJson($"{url}/{partyId}")).EnumerateArray().Select(d => d.GetProperty("documentUrl").GetString()));

        var withoutFile = await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = gst });
        Assert.Equal(HttpStatusCode.InternalServerError, withoutFile.StatusCode);
    }

    // A work order of a new site of the company, for a new client; gives its id (and the site's).
    async Task<(int WorkOrder, int Site)> AddWorkOrder(int companyId, string number, string types = "1")
    {
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId) VALUES ('{Unique("Site")}', {companyId})");
        int party = await AddParty(Unique("Client"), "Client", companyId);
        var response = await _client.PostJson("/api/WorkOrder", new
        {
            companyId, partyType = "Client", partyId = party, siteId = site, workOrderTypeId = types, workOrderNo = number,
            workOrderDate = "2026-01-02", workOrderFromDate = "2026-01-05", workOrderToDate = "2026-12-31",
        });
        var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(1, Id(body, "statusCode"));
        return (Id(body, "messageBody"), site);
    }

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesWorkOrders()
    {
        var place = Place();
        int manpower = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Manpower")}')");
        int machinery = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Machinery")}')");
        string typeNames = string.Join(", ", new[] { manpower, machinery }.Select(t => Db.Scalar($"SELECT WorkOrderTypeName FROM WorkOrderType WHERE WorkOrderTypeId = {t}")));
        var (first, site) = await AddWorkOrder(place.Company, Unique("WO"), $"{manpower},{machinery}");
        string partyName = (await _client.GetJson("/api/Party/List")).EnumerateArray()
            .Single(p => p.GetProperty("companyId").ToString() == place.Company.ToString()).GetProperty("partyName").GetString()!;
        var today = DateTime.Today;
        var response = await _client.PostJson("/api/WorkOrder", new
        {
            companyId = place.Company, partyType = "Client", partyId = 0, siteId = site, workOrderTypeId = $"{manpower}",
            workOrderNo = "WO-SECOND", workOrderDate = today, workOrderFromDate = today, workOrderToDate = today.AddDays(10),
            totalValue = 99000.75m, licenseNo = "LIC-7", licenseExpiryDate = "2027-03-31",
        });
        int second = Id(JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement, "messageBody");

        var list = await _client.GetJson($"/api/WorkOrder/{place.Company}");
        Assert.Equal(new[] { first, second }.Order(), list.EnumerateArray().Select(w => Id(w, "workOrderId")).Order());
        var one = list.Single("workOrderId", first.ToString());
        Assert.Equal(typeNames, one.GetProperty("workOrderTypeName").GetString());
        Assert.Equal(partyName, one.GetProperty("partyName").GetString());
        Assert.Equal("05/01/2026", one.GetProperty("workOrderFromDateString").GetString());
        Assert.Equal($"TWO/{first:00000}", one.GetProperty("temporaryWorkOrderNo").GetString());
        var two = list.Single("workOrderId", second.ToString());
        Assert.Equal(10, Id(two, "remainingDaysToExpire"));
        Assert.Equal("31/03/2027", two.GetProperty("licenseExpiryDateString").GetString());

        var detail = await _client.GetJson($"/api/WorkOrder/Details/{second}");
        Assert.Equal(99000.75m, detail.GetProperty("totalValue").GetDecimal());
        Assert.Equal("LIC-7", detail.GetProperty("licenseNo").GetString());

        (await _client.PostJson("/api/WorkOrder", new
        {
            workOrderId = second, workOrderTypeId = $"{machinery}", workOrderNo = "WO-SECOND-A", workOrderDate = "2026-02-01",
            workOrderFromDate = "2026-02-01", workOrderToDate = "2026-06-30", totalValue = 5m,
        })).EnsureSuccessStatusCode();
        detail = await _client.GetJson($"/api/WorkOrder/Details/{second}");
        Assert.Equal("WO-SECOND-A", detail.GetProperty("workOrderNo").GetString());
        Assert.Equal(new DateTime(2026, 6, 30), detail.GetProperty("workOrderToDate").GetDateTime());
        Assert.Equal(site, Id(detail, "siteId"));

        var dropDown = await _client.GetJson($"/api/WorkOrder/DropDown/{site}");
        Assert.Equal(new[] { first, second }, dropDown.EnumerateArray().Select(w => Id(w, "workOrderId")));

        (await _client.DeleteAsync($"/api/WorkOrder/{second}")).EnsureSuccessStatusCode();
        Assert.Equal(new[] { first }, (await _client.GetJson($"/api/WorkOrder/{place.Company}")).EnumerateArray().Select(w => Id(w, "workOrderId")));

        // A work order whose dates are not dates is refused before it reaches the database.
        var badDate = await _client.PostJson("/api/WorkOrder", new { companyId = place.Company, workOrderDate = "soon" });
        Assert.Equal(HttpStatusCode.BadRequest, badDate.StatusCode);
    }

    [Fact]
    public async Task AWorkOrderNumberIsTakenOnceACompanyAndTheDropDownCarriesThePayTerms()
    {
        var place = Place();
        string number = Unique("WO");
        var (workOrder, site) = await AddWorkOrder(place.Company, number);

        var again = await _client.PostJson("/api/WorkOrder", new
        {
            companyId = place.Company, partyId = 1, siteId = site, workOrderNo = number,
            workOrderDate = "2026-01-02", workOrderFromDate = "2026-01-02", workOrderToDate = "2026-03-02",
        });
        var body = JsonDocument.Parse(await again.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(0, Id(body, "statusCode"));
        Assert.Single((await _client.GetJson($"/api/WorkOrder/{place.Company}")).EnumerateArray());
        // Another company may use the same number.
        await AddWorkOrder(Place().Company, number);

        Db.Exec($"INSERT INTO WorkOrderService (WorkOrderId, WorkOrderTypeId, PayType, PaidLeave, FestivalLeaveAndHoliday) VALUES ({workOrder}, 1, 'Monthly', 12, 8)");
        var option = (await _client.GetJson($"/api/WorkOrder/DropDown/{site}")).Single("workOrderId", workOrder.ToString());
        Assert.Equal(number, option.GetProperty("workOrderNo").GetString());
        Assert.Equal("Monthly", option.GetProperty("payType").GetString());
        Assert.Equal(12, Id(option, "paidLeave"));
        Assert.Equal(8, Id(option, "festivalLeaveAndHoliday"));

        int guard = Db.Insert("INSERT INTO Designation (DesignationName) VALUES ('Guard')");
        int supervisor = Db.Insert("INSERT INTO Designation (DesignationName) VALUES ('Supervisor')");
        Db.Exec($"INSERT INTO WorkOrderManpowerRequisition (WorkOrderId, DesignationId, NumberOfEmployees) VALUES ({workOrder}, {guard}, 6), ({workOrder}, {supervisor}, 1)");
        var manpower = await _client.GetJson($"/api/WorkOrder/ManpowerRequisition/{workOrder}");
        Assert.Equal(6, Id(manpower.Single("designationName", "Guard"), "numberOfEmployees"));
        var supervisors = manpower.Single("designationId", supervisor.ToString());
        Assert.Equal(1, Id(supervisors, "numberOfEmployees"));
        Assert.Equal(new DateTime(2026, 1, 5), supervisors.GetProperty("workOrderFromDate").GetDateTime());
    }
}
