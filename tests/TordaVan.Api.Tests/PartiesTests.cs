/*
 * Integration tests that drive the API over HTTP. They cover parties with their banks and
 * documents, work orders with their budgets and requisitions, and site logs for machines and
 * plumbing audits. Some rows, such as places, sites, work order types, rates and designations, are
 * written straight to the database through Db; the rest are created through the API, often via
 * Jobs helpers. Each test builds a fresh company and place, or uniquely named rows, and picks its
 * own rows out of listings, so rows left by other tests don't disturb its asserts. Place and
 * AddWorkOrder feed SiteLog, and AddMachine feeds both AddStock and SiteLog.
 */
using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

/// <summary>
/// IClassFixture makes xUnit share one ApiFactory, and so one test server, across every test of
/// this class, while still creating a new instance of the class for each test.
/// </summary>
public class PartiesTests : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Made by the shared factory in the constructor, so each test gets its own client against the
    /// same server.
    /// </summary>
    readonly HttpClient _client;

    public PartiesTests(ApiFactory factory) => _client = factory.CreateClient();

    /// <summary>
    /// Keeps the name, a space and the first 8 hex digits of a fresh Guid: for "Alpha" (5 chars)
    /// the slice is 5 + 9 = 14 chars, "Alpha " plus 8 hex digits, so repeated runs never clash on
    /// names.
    /// </summary>
    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    // A company, and a state with a district, city and area in it; their names end in the tag.
    static (int Company, int State, int District, int City, int Area, string Tag) Place()
    {
        // Eight hex digits shared by every name inserted below, so the names read back from
        // listings can be matched to this call's rows.
        string tag = Guid.NewGuid().ToString("N")[..8];
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('Company {tag}')");
        // The country exists only to give the state its CountryId and isn't returned.
        int country = Db.Insert($"INSERT INTO Country (CountryName) VALUES ('Country {tag}')");
        int state = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('State {tag}', {country})");
        // District and city both hang on the state, not on each other, while the area hangs on the
        // city; the party tests check that each of these links resolves to the tagged name.
        int district = Db.Insert($"INSERT INTO District (DistrictName, StateId) VALUES ('Howrah {tag}', {state})");
        int city = Db.Insert($"INSERT INTO City (CityName, StateId) VALUES ('Howrah City {tag}', {state})");
        int area = Db.Insert($"INSERT INTO Area (AreaName, CityId) VALUES ('Shibpur {tag}', {city})");
        return (company, state, district, city, area, tag);
    }

    /// <summary>
    /// Reads a property as an int; a missing property or a non-number throws, so a field the API
    /// leaves out fails the test with an exception rather than an assert. Also used for numeric
    /// values that aren't ids, such as creditLimit or statusCode.
    /// </summary>
    static int Id(JsonElement e, string property) => e.GetProperty(property).GetInt32();

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesParties()
    {
        var place = Place();
        // The sector name carries the place's tag, so the sectorName asserted below can only come
        // from this row.
        int sector = Db.Insert($"INSERT INTO Sector (SectorName) VALUES ('East {place.Tag}')");
        // Alpha is inserted with every field set; beta goes through Jobs.AddParty, which hands
        // back its id for the update and delete steps.
        string alpha = Unique("Alpha"), beta = Unique("Beta");
        (await _client.PostJson("/api/Party", new
        {
            partyCode = "A1", partyName = alpha, partyType = "Client", companyId = place.Company, sectorId = sector,
            address1 = "12 Main Road", districtId = place.District, cityId = place.City, areaId = place.Area,
            pincode = 711101, gstiNumber = "19ABCDE1234F1Z5", creditLimit = 50000, creditDays = 30,
        })).EnsureSuccessStatusCode();
        int betaId = await Jobs.AddParty(_client, beta, "Vendor", place.Company);

        // The list holds the parties of every test, so alpha is picked out by its unique name.
        var list = await _client.GetJson("/api/Party/List");
        var a = list.Single("partyName", alpha);
        Assert.Equal("Client", a.GetProperty("partyType").GetString());
        Assert.Equal($"East {place.Tag}", a.GetProperty("sectorName").GetString());
        Assert.Equal($"Howrah {place.Tag}", a.GetProperty("districtName").GetString());
        Assert.Equal($"Shibpur {place.Tag}", a.GetProperty("areaName").GetString());
        Assert.Equal(50000, Id(a, "creditLimit"));
        // The insert post sent no operational flag, yet the party comes back operational.
        Assert.True(a.GetProperty("operational").GetBoolean());
        // Alpha's id is taken from the list because the response of its insert post isn't read.
        int alphaId = Id(a, "partyId");

        var detail = await _client.GetJson($"/api/Party/{alphaId}");
        Assert.Equal("19ABCDE1234F1Z5", detail.GetProperty("gstiNumber").GetString());
        // The post sent only district, city and area ids, yet the detail reports the place's
        // state, reached through those links.
        Assert.Equal(place.State, Id(detail, "stateId"));

        // The registered address is read on its own endpoint and joins the city name in.
        var address = await _client.GetJson($"/api/Party/RegisteredAddress/{alphaId}");
        Assert.Equal("12 Main Road", address.GetProperty("address1").GetString());
        Assert.Equal($"Howrah City {place.Tag}", address.GetProperty("cityName").GetString());
        Assert.Equal(711101, Id(address, "pincode"));

        (await _client.PostJson("/api/Party", new
        {
            partyId = betaId, partyCode = "B2", partyName = beta + " Ltd", partyType = "Vendor", companyId = place.Company,
            districtId = place.District, pincode = 700001, creditDays = 45, operational = true,
        })).EnsureSuccessStatusCode();
        // The post above carried betaId, so the same endpoint that inserted parties updated beta
        // in place; reading it back shows the new name and credit days.
        var updated = await _client.GetJson($"/api/Party/{betaId}");
        Assert.Equal(beta + " Ltd", updated.GetProperty("partyName").GetString());
        Assert.Equal(45, Id(updated, "creditDays"));

        (await _client.DeleteAsync($"/api/Party/{betaId}")).EnsureSuccessStatusCode();
        // After the delete, no row of the full list has beta's id.
        Assert.DoesNotContain((await _client.GetJson("/api/Party/List")).EnumerateArray(), p => Id(p, "partyId") == betaId);

        // A party needs a name: the table refuses one without.
        var nameless = await _client.PostJson("/api/Party", new { partyCode = "X", partyType = "Client" });
        // The refusal surfaces as a 500 status, not a 400 validation answer.
        Assert.Equal(HttpStatusCode.InternalServerError, nameless.StatusCode);
    }

    [Fact]
    public async Task DropDownsGiveTheOperationalPartiesOfTheTypeCompanyAndState()
    {
        // Two places give two states, so the party in the second place's district sits outside the
        // first state.
        var here = Place();
        var there = Place();
        string client = Unique("Client"), vendor = Unique("Vendor"), closed = Unique("Closed"), away = Unique("Away");
        int clientId = await Jobs.AddParty(_client, client, "Client", here.Company, here.District);
        int vendorId = await Jobs.AddParty(_client, vendor, "Vendor", here.Company, here.District);
        // Created operational like the others, then switched off by the post below.
        int closedId = await Jobs.AddParty(_client, closed, "Client", here.Company, here.District);
        int awayId = await Jobs.AddParty(_client, away, "Client", here.Company, there.District);
        (await _client.PostJson("/api/Party", new
        {
            partyId = closedId, partyName = closed, partyType = "Client", companyId = here.Company,
            districtId = here.District, operational = false,
        })).EnsureSuccessStatusCode();
        // Confirms the post with closedId and operational false stored the flag before the
        // drop-downs are read.
        Assert.False((await _client.GetJson($"/api/Party/{closedId}")).GetProperty("operational").GetBoolean());

        // Filtered by type and company: the vendor fails the type, the closed party is left out as
        // not operational, and the away party stays in because this filter ignores district and
        // state.
        var clients = (await _client.GetJson($"/api/Party/DropDown?partyType=Client&companyId={here.Company}"))
            .EnumerateArray().Select(p => Id(p, "partyId")).ToList();
        // Both sides are sorted, so the endpoint's ordering doesn't matter to this assert.
        Assert.Equal(new[] { awayId, clientId }.Order(), clients.Order());

        // Filtered by company and state but not by type: the vendor is included, the away party
        // drops out because its district lies in the other state, and the closed party is still
        // left out.
        var inState = (await _client.GetJson($"/api/Party/PartyDropDownCountryWise?companyId={here.Company}&stateId={here.State}"))
            .EnumerateArray().Select(p => Id(p, "partyId")).ToList();
        Assert.Equal(new[] { clientId, vendorId }.Order(), inState.Order());
    }

    [Fact]
    public async Task KeepsTheBanksOfAParty()
    {
        var place = Place();
        string party = Unique("Banked");
        int partyId = await Jobs.AddParty(_client, party, "Client", place.Company);
        string url = "/api/PartyBank";
        (await _client.PostJson(url, new { partyId, accountName = "Main account", bankName = "SBI", accountNo = "1001", routingNumber = 42 })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { partyId, accountName = "Salary account", bankName = "HDFC", accountNo = "2002" })).EnsureSuccessStatusCode();

        // Banks are listed by party id, and the count shows both posts added rows.
        var banks = await _client.GetJson($"{url}/{partyId}");
        Assert.Equal(2, banks.GetArrayLength());
        var main = banks.Single("accountName", "Main account");
        Assert.Equal(42, Id(main, "routingNumber"));
        // Each bank row carries the name of its party, joined from the party table.
        Assert.Equal(party, main.GetProperty("partyName").GetString());
        int salaryId = Id(banks.Single("accountName", "Salary account"), "bankId");
        // The party list reports how many banks each party has; the party is found by its id given
        // as a string.
        Assert.Equal(2, Id((await _client.GetJson("/api/Party/List")).Single("partyId", partyId.ToString()), "bankCount"));

        var detail = await _client.GetJson($"{url}/BankDetails/{salaryId}");
        Assert.Equal("2002", detail.GetProperty("accountNo").GetString());

        // An account taken out of operation stays listed but leaves the drop-down.
        (await _client.PostJson(url, new { bankId = salaryId, partyId, accountName = "Salary account", bankName = "HDFC", accountNo = "2003", operational = false })).EnsureSuccessStatusCode();
        // The post carried salaryId as bankId, so it updated that account: the new account number
        // and the operational flag are stored.
        detail = await _client.GetJson($"{url}/BankDetails/{salaryId}");
        Assert.Equal("2003", detail.GetProperty("accountNo").GetString());
        Assert.False(detail.GetProperty("operational").GetBoolean());
        // The drop-down keeps only operational accounts, so the main account is all that's left in
        // it.
        var dropDown = await _client.GetJson($"{url}/DropDown/{partyId}");
        Assert.Equal(new[] { "Main account" }, dropDown.EnumerateArray().Select(b => b.GetProperty("accountName").GetString()));

        (await _client.DeleteAsync($"{url}/{salaryId}")).EnsureSuccessStatusCode();
        // After deleting the salary account, the party's list holds just the main account.
        Assert.Equal(1, (await _client.GetJson($"{url}/{partyId}")).GetArrayLength());

        var nameless = await _client.PostJson(url, new { partyId, bankName = "No account name" });
        // A bank without an account name is refused with a 500 status.
        Assert.Equal(HttpStatusCode.InternalServerError, nameless.StatusCode);
    }

    [Fact]
    public async Task KeepsTheDocumentsOfAParty()
    {
        var place = Place();
        int partyId = await Jobs.AddParty(_client, Unique("Documented"), "Client", place.Company);
        string siteName = Unique("Dock Site"), gstName = Unique("GST certificate");
        // The site gets a unique name so the siteName joined into each document row can be
        // checked.
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId) VALUES ('{siteName}', {place.Company})");
        int gst = await Jobs.AddDocumentType(_client, gstName);
        int pan = await Jobs.AddDocumentType(_client, Unique("PAN card"));
        string url = "/api/PartyDocument";
        (await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = gst, documentUrl = "docs/gst.pdf" })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = pan, documentUrl = "docs/pan.pdf" })).EnsureSuccessStatusCode();

        // Documents are listed by party and carry the names of their document type and site.
        var documents = await _client.GetJson($"{url}/{partyId}");
        Assert.Equal(2, documents.GetArrayLength());
        var gstDocument = documents.Single("documentUrl", "docs/gst.pdf");
        Assert.Equal(gstName, gstDocument.GetProperty("documentTypeName").GetString());
        Assert.Equal(siteName, gstDocument.GetProperty("siteName").GetString());
        // Documents are told apart by URL because both share the same party and site.
        int panId = Id(documents.Single("documentUrl", "docs/pan.pdf"), "partyDocumentId");

        (await _client.PostJson(url, new { partyDocumentId = panId, partyId, siteId = site, documentTypeId = pan, documentUrl = "docs/pan-2.pdf" })).EnsureSuccessStatusCode();
        // The post carried panId as partyDocumentId, so it updated that document; the detail shows
        // the new URL with the type kept.
        var detail = await _client.GetJson($"{url}/Detail/{panId}");
        Assert.Equal("docs/pan-2.pdf", detail.GetProperty("documentUrl").GetString());
        Assert.Equal(pan, Id(detail, "documentTypeId"));

        (await _client.DeleteAsync($"{url}/{panId}")).EnsureSuccessStatusCode();
        // After deleting the PAN document only the GST one is listed.
        Assert.Equal(new[] { "docs/gst.pdf" }, (await _client.GetJson($"{url}/{partyId}")).EnumerateArray().Select(d => d.GetProperty("documentUrl").GetString()));

        var withoutFile = await _client.PostJson(url, new { partyId, siteId = site, documentTypeId = gst });
        // A document without a URL is refused with a 500 status.
        Assert.Equal(HttpStatusCode.InternalServerError, withoutFile.StatusCode);
    }

    // A work order of a new site of the company, for a new client; gives its id (and the site's).
    async Task<(int WorkOrder, int Site)> AddWorkOrder(int companyId, string number, string types = "1")
    {
        // Each call adds a new site and a new client, so the work order it returns is the only one
        // for that site and that client.
        int site = Db.Insert($"INSERT INTO Site (SiteName, CompanyId) VALUES ('{Unique("Site")}', {companyId})");
        int party = await Jobs.AddParty(_client, Unique("Client"), "Client", companyId);
        // Types is a comma-separated string of type ids, "1" by default; of the three dates
        // passed, the second is the one the list later shows as the from-date.
        return (await Jobs.AddWorkOrder(_client, companyId, party, site, number, "2026-01-02", "2026-01-05", "2026-12-31", types), site);
    }

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesWorkOrders()
    {
        var place = Place();
        // Two types with unique names, so the joined type names asserted below belong to this test
        // alone.
        int manpower = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Manpower")}')");
        int machinery = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Machinery")}')");
        // The names are read back in the order of the ids, then joined with ", " to form the text
        // the list is expected to show for a work order of both types.
        string typeNames = string.Join(", ", new[] { manpower, machinery }.Select(t => Db.Scalar($"SELECT WorkOrderTypeName FROM WorkOrderType WHERE WorkOrderTypeId = {t}")));
        var (first, site) = await AddWorkOrder(place.Company, Unique("WO"), $"{manpower},{machinery}");
        // The fresh company has one party, the client the helper made, so Single picks it and
        // gives the name the work order should show.
        string partyName = (await _client.GetJson("/api/Party/List")).EnumerateArray()
            .Single(p => p.GetProperty("companyId").ToString() == place.Company.ToString()).GetProperty("partyName").GetString()!;
        // The second work order ends ten days from today, so its days-to-expire comes out as 10.
        var today = DateTime.Today;
        var response = await _client.PostJson("/api/WorkOrder", new
        {
            companyId = place.Company, partyType = "Client", partyId = 0, siteId = site, workOrderTypeId = $"{manpower}",
            workOrderNo = "WO-SECOND", workOrderDate = today, workOrderFromDate = today, workOrderToDate = today.AddDays(10),
            totalValue = 99000.75m, licenseNo = "LIC-7", licenseExpiryDate = "2027-03-31",
        });
        // The insert answers with a JSON body whose messageBody holds the new work order's id.
        int second = Id(JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement, "messageBody");

        var list = await _client.GetJson($"/api/WorkOrder/{place.Company}");
        // The company's list holds both work orders; sorting both sides ignores the endpoint's
        // ordering.
        Assert.Equal(new[] { first, second }.Order(), list.EnumerateArray().Select(w => Id(w, "workOrderId")).Order());
        var one = list.Single("workOrderId", first.ToString());
        Assert.Equal(typeNames, one.GetProperty("workOrderTypeName").GetString());
        Assert.Equal(partyName, one.GetProperty("partyName").GetString());
        // Dates are also given as strings in day/month/year form.
        Assert.Equal("05/01/2026", one.GetProperty("workOrderFromDateString").GetString());
        // The temporary number is "TWO/" plus the id padded to at least five digits: id 42 gives
        // "TWO/00042".
        Assert.Equal($"TWO/{first:00000}", one.GetProperty("temporaryWorkOrderNo").GetString());
        var two = list.Single("workOrderId", second.ToString());
        // Counted from today to the to-date set ten days ahead.
        Assert.Equal(10, Id(two, "remainingDaysToExpire"));
        Assert.Equal("31/03/2027", two.GetProperty("licenseExpiryDateString").GetString());

        // The detail keeps the decimal value and the licence number as posted.
        var detail = await _client.GetJson($"/api/WorkOrder/Details/{second}");
        Assert.Equal(99000.75m, detail.GetProperty("totalValue").GetDecimal());
        Assert.Equal("LIC-7", detail.GetProperty("licenseNo").GetString());

        (await _client.PostJson("/api/WorkOrder", new
        {
            workOrderId = second, workOrderTypeId = $"{machinery}", workOrderNo = "WO-SECOND-A", workOrderDate = "2026-02-01",
            workOrderFromDate = "2026-02-01", workOrderToDate = "2026-06-30", totalValue = 5m,
        })).EnsureSuccessStatusCode();
        // The update post sent no site, company or party, yet the site stays as it was, as the
        // siteId assert shows.
        detail = await _client.GetJson($"/api/WorkOrder/Details/{second}");
        Assert.Equal("WO-SECOND-A", detail.GetProperty("workOrderNo").GetString());
        Assert.Equal(new DateTime(2026, 6, 30), detail.GetProperty("workOrderToDate").GetDateTime());
        Assert.Equal(site, Id(detail, "siteId"));

        // The site's drop-down lists both work orders, first then second, and this assert depends
        // on that order.
        var dropDown = await _client.GetJson($"/api/WorkOrder/DropDown/{site}");
        Assert.Equal(new[] { first, second }, dropDown.EnumerateArray().Select(w => Id(w, "workOrderId")));

        (await _client.DeleteAsync($"/api/WorkOrder/{second}")).EnsureSuccessStatusCode();
        // After deleting the second, the company's list holds only the first.
        Assert.Equal(new[] { first }, (await _client.GetJson($"/api/WorkOrder/{place.Company}")).EnumerateArray().Select(w => Id(w, "workOrderId")));

        // A work order whose dates are not dates is refused before it reaches the database.
        var badDate = await _client.PostJson("/api/WorkOrder", new { companyId = place.Company, workOrderDate = "soon" });
        Assert.Equal(HttpStatusCode.BadRequest, badDate.StatusCode);
    }

    [Fact]
    public async Task AWorkOrderNumberIsTakenOnceACompanyAndTheDropDownCarriesThePayTerms()
    {
        var place = Place();
        // The number is unique per run, so only this test's work orders can share it.
        string number = Unique("WO");
        var (workOrder, site) = await AddWorkOrder(place.Company, number);

        // The HTTP status of this repeat insert isn't checked; the refusal shows in the body
        // instead.
        var again = await _client.PostJson("/api/WorkOrder", new
        {
            companyId = place.Company, partyId = 1, siteId = site, workOrderNo = number,
            workOrderDate = "2026-01-02", workOrderFromDate = "2026-01-02", workOrderToDate = "2026-03-02",
        });
        var body = JsonDocument.Parse(await again.Content.ReadAsStringAsync()).RootElement;
        // A statusCode of 0 in the body marks the repeat as refused, and the list below still
        // holds one work order.
        Assert.Equal(0, Id(body, "statusCode"));
        Assert.Single((await _client.GetJson($"/api/WorkOrder/{place.Company}")).EnumerateArray());
        // Another company may use the same number.
        await AddWorkOrder(Place().Company, number);

        // Pay terms live in WorkOrderService; the row uses type 1, the type the helper gives by
        // default, and the drop-down is expected to carry them.
        Db.Exec($"INSERT INTO WorkOrderService (WorkOrderId, WorkOrderTypeId, PayType, PaidLeave, FestivalLeaveAndHoliday) VALUES ({workOrder}, 1, 'Monthly', 12, 8)");
        var option = (await _client.GetJson($"/api/WorkOrder/DropDown/{site}")).Single("workOrderId", workOrder.ToString());
        Assert.Equal(number, option.GetProperty("workOrderNo").GetString());
        Assert.Equal("Monthly", option.GetProperty("payType").GetString());
        Assert.Equal(12, Id(option, "paidLeave"));
        Assert.Equal(8, Id(option, "festivalLeaveAndHoliday"));

        string guardName = Unique("Guard");
        // Designations get unique names so the guard row can be found by name below.
        int guard = Db.Insert($"INSERT INTO Designation (DesignationName) VALUES ('{guardName}')");
        int supervisor = Db.Insert($"INSERT INTO Designation (DesignationName) VALUES ('{Unique("Supervisor")}')");
        // Two requisition rows for the one work order: six guards and one supervisor.
        Db.Exec($"INSERT INTO WorkOrderManpowerRequisition (WorkOrderId, DesignationId, NumberOfEmployees) VALUES ({workOrder}, {guard}, 6), ({workOrder}, {supervisor}, 1)");
        var manpower = await _client.GetJson($"/api/WorkOrder/ManpowerRequisition/{workOrder}");
        Assert.Equal(6, Id(manpower.Single("designationName", guardName), "numberOfEmployees"));
        // The supervisor row is found by its designation id, given as a string.
        var supervisors = manpower.Single("designationId", supervisor.ToString());
        Assert.Equal(1, Id(supervisors, "numberOfEmployees"));
        // Each requisition row also carries the from-date of its work order, the second date the
        // helper passed.
        Assert.Equal(new DateTime(2026, 1, 5), supervisors.GetProperty("workOrderFromDate").GetDateTime());
    }

    // Items to budget and requisition: a consumable bought at 10 from January and 12 from June, and a machine at 90.
    record Stock(int Goods, int Machinery, int ConsumableType, int MachineType, int Consumable, int Machine, int Litre, int Nos, string MachineName, string Tag);

    /// <summary>
    /// The tag ends the names of the item types, stock group and units, but the consumable is
    /// always called Phenyl, so tests can find it by name only inside one work order or
    /// requisition.
    /// </summary>
    async Task<Stock> AddStock()
    {
        int goods = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Goods")}')");
        int machinery = Db.Insert($"INSERT INTO WorkOrderType (WorkOrderTypeName) VALUES ('{Unique("Machinery")}')");
        string tag = Guid.NewGuid().ToString("N")[..8];
        int consumableType = Db.Insert($"INSERT INTO ItemType (ItemTypeName) VALUES ('Consumable {tag}')");
        int machineType = Db.Insert($"INSERT INTO ItemType (ItemTypeName) VALUES ('Machine {tag}')");
        int stockGroup = Db.Insert($"INSERT INTO StockGroup (StockGroupName) VALUES ('Cleaning {tag}')");
        int consumable = Db.Insert($"INSERT INTO Consumable (ConsumableName, StockGroupId) VALUES ('Phenyl', {stockGroup})");
        // Two purchase rates with different active dates; the tests check which one a given day
        // picks and which is latest.
        Db.Exec($"INSERT INTO ConsumableDetail (ConsumableId, PurchaseRate, RateActiveDate) VALUES ({consumable}, 10, '2026-01-01'), ({consumable}, 12, '2026-06-01')");
        // The machine's purchase rate and name come from AddMachine, which also gives each machine
        // its own group and type.
        var machine = await AddMachine();
        int litre = await Jobs.AddUnit(_client, $"Litre {tag}");
        int nos = await Jobs.AddUnit(_client, $"Nos {tag}");
        return new Stock(goods, machinery, consumableType, machineType, consumable, machine.Machine, litre, nos, machine.Name, tag);
    }

    // A scrubber (of a floor care group) made by Karcher, bought at 90 (MRP 100) from January 2026; the names of its
    // group and type, and its number (given with its detail), end in a tag of its own.
    async Task<(int Group, int Type, int Machine, string Number, string Name)> AddMachine()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        // The group description is read back later by the log tests.
        int group = await Jobs.AddMachineGroup(_client, $"Floor care {tag}", "Cleans floors");
        int type = await Jobs.AddMachineType(_client, group, $"Scrubber {tag}");
        int machine = await Jobs.AddMachine(_client, 1, 1, 1, group, type, "Karcher");
        (await _client.PostJson("/api/MachineDetail", new { machineId = machine, mrp = 100m, purchaseRate = 90m, rateActiveDate = "2026-01-01" }))
            .EnsureSuccessStatusCode();
        // A new machine has just the one detail row posted above, so the first element of its list
        // is it; its id is needed for the update that sets the machine number.
        int detail = Id((await _client.GetJson($"/api/MachineDetail/List/{machine}"))[0], "machineDetailId");
        (await _client.PostJson("/api/MachineDetail/Update", new { machineDetailId = detail, machineId = machine, machineNo = $"M-{tag}" }))
            .EnsureSuccessStatusCode();
        // The name is built as the listings show machines: type name, maker and machine number
        // joined by " - ".
        return (group, type, machine, $"M-{tag}", $"Scrubber {tag} - Karcher - M-{tag}");
    }

    // A user of the company, registered through the users job (which answers before its insert is done).
    async Task<(int Id, string Name)> AddUser(int companyId)
    {
        // A unique user name, so the polling below can tell this user apart.
        string name = Unique("operator");
        (await _client.PostJson("/api/Users/register", new { userName = name, password = "pw", companyId, emailTo = "operator@example.test", subject = "Hi " + name }))
            .EnsureSuccessStatusCode();
        // Polls up to 50 times, 100 ms apart, about five seconds in all, because the register call
        // answers before its insert is done.
        for (int i = 0; i < 50; i++)
        {
            // This endpoint wraps its list in messageBody.
            var users = (await _client.GetJson($"/api/UserList/UserList/{companyId}")).GetProperty("messageBody");
            var user = users.EnumerateArray().FirstOrDefault(u => u.GetProperty("userName").GetString() == name);
            // FirstOrDefault on JsonElements gives the default element when nothing matches, and
            // its ValueKind is Undefined, so this test means the user was found.
            if (user.ValueKind != JsonValueKind.Undefined)
                return (Id(user, "userId"), name);
            await Task.Delay(100);
        }
        // Fails the test when the user never shows up within the polling window.
        throw new InvalidOperationException(name + " was not registered");
    }

    /// <summary>
    /// Posts fields as a URL-encoded form for the endpoints that bind forms, fails on any
    /// non-success status, and returns the parsed JSON body.
    /// </summary>
    async Task<JsonElement> PostForm(string url, Dictionary<string, string> form)
    {
        var response = await _client.PostAsync(url, new FormUrlEncodedContent(form));
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    // A work order of a new company with a machine at its site, and a user who works it: the fields every site log posts.
    async Task<(int Company, int Machine, string MachineName, string UserName, Dictionary<string, string> Form)> SiteLog()
    {
        var place = Place();
        // A new place gives a company of its own, so the company-wide log listings hold only this
        // test's rows.
        var (workOrder, site) = await AddWorkOrder(place.Company, Unique("WO"));
        // The helper doesn't return the client's id, so it is read back from the work order's
        // detail.
        int party = Id(await _client.GetJson($"/api/WorkOrder/Details/{workOrder}"), "partyId");
        var machine = await AddMachine();
        // Registering the user polls until the user is listed, so its id is known before the form
        // is built.
        var user = await AddUser(place.Company);
        // Form values have to be strings, so every id is formatted into one.
        return (place.Company, machine.Machine, machine.Name, user.Name, new Dictionary<string, string>
        {
            ["companyId"] = $"{place.Company}", ["partyId"] = $"{party}", ["siteId"] = $"{site}", ["workOrderId"] = $"{workOrder}",
            ["machineGroupId"] = $"{machine.Group}", ["machineTypeId"] = $"{machine.Type}", ["machineId"] = $"{machine.Machine}",
            ["userId"] = $"{user.Id}",
        });
    }

    /// <summary>
    /// Builds a form from a base form plus extra fields without changing the base, so one SiteLog
    /// form can seed several posts.
    /// </summary>
    static Dictionary<string, string> With(Dictionary<string, string> form, params (string Key, string Value)[] fields)
    {
        // Copying first keeps the caller's dictionary as it was for the next post.
        var copy = new Dictionary<string, string>(form);
        // The indexer adds new keys and overwrites existing ones; the audit test relies on this to
        // swap in another userId.
        foreach (var (key, value) in fields)
            copy[key] = value;
        return copy;
    }

    // Budgets 10 litres of the consumable (goods, 500 in all) and 2 machines (machinery, 1000 in all) for the work order.
    async Task Budget(int workOrder, Stock stock)
    {
        // Rows of both types go to one endpoint; the type id decides which budget a row belongs
        // to.
        const string url = "/api/WorkOrderGoodsAndMachinery";
        (await _client.PostJson(url, new
        {
            workOrderId = workOrder, workOrderTypeId = stock.Goods, itemTypeId = stock.ConsumableType, consumableId = stock.Consumable,
            unitRate = 11m, quantity = 10, unitOfMeasurementId = stock.Litre, amount = 110m, totalBudget = 500m,
        })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new
        {
            workOrderId = workOrder, workOrderTypeId = stock.Machinery, itemTypeId = stock.MachineType, machineId = stock.Machine,
            unitRate = 95m, quantity = 2, unitOfMeasurementId = stock.Nos, amount = 190m, totalBudget = 1000m,
        })).EnsureSuccessStatusCode();
    }

    [Fact]
    public async Task BudgetsTheGoodsAndMachineryOfAWorkOrder()
    {
        // Stock is made before the place, so its work order types can be given to the work order
        // as a comma-separated pair.
        var stock = await AddStock();
        var place = Place();
        var (workOrder, _) = await AddWorkOrder(place.Company, Unique("WO"), $"{stock.Goods},{stock.Machinery}");
        // Gives the goods type a pay type, which the goods rows below are expected to carry.
        Db.Exec($"INSERT INTO WorkOrderService (WorkOrderId, WorkOrderTypeId, PayType) VALUES ({workOrder}, {stock.Goods}, 'Lump sum')");
        await Budget(workOrder, stock);
        const string url = "/api/WorkOrderGoodsAndMachinery";

        // Rows are listed by work order and type, so each type's list holds just its own row.
        var goods = await _client.GetJson($"{url}/{workOrder}/{stock.Goods}");
        var phenyl = Assert.Single(goods.EnumerateArray());
        Assert.Equal("Phenyl", phenyl.GetProperty("itemName").GetString());
        Assert.Equal($"Consumable {stock.Tag}", phenyl.GetProperty("itemTypeName").GetString());
        Assert.Equal($"Litre {stock.Tag}", phenyl.GetProperty("unitName").GetString());
        Assert.Equal($"Cleaning {stock.Tag}", phenyl.GetProperty("stockGroup").GetString());
        Assert.Equal("Lump sum", phenyl.GetProperty("payType").GetString());
        // The latest rate is the newer of the consumable's two rates, 12, not the 11 posted as the
        // unit rate.
        Assert.Equal(12m, phenyl.GetProperty("latestRate").GetDecimal());
        // The amount is stored as posted: 11 times 10 is 110.
        Assert.Equal(110m, phenyl.GetProperty("amount").GetDecimal());
        var machinery = Assert.Single((await _client.GetJson($"{url}/{workOrder}/{stock.Machinery}")).EnumerateArray());
        Assert.Equal(stock.MachineName, machinery.GetProperty("itemName").GetString());
        // The group name ends in AddMachine's own tag, so only its fixed start is checked.
        Assert.StartsWith("Floor care ", machinery.GetProperty("machineGroup").GetString());
        int machineRow = Id(machinery, "goodsMachineryId");

        var detail = await _client.GetJson($"{url}/Details/{machineRow}");
        Assert.Equal(stock.Machine, Id(detail, "machineId"));
        Assert.Equal(2, Id(detail, "quantity"));
        // For the machine the latest rate is its purchase rate of 90, not its MRP of 100.
        Assert.Equal(90m, detail.GetProperty("latestRate").GetDecimal());

        (await _client.PostJson(url, new
        {
            goodsMachineryId = machineRow, workOrderId = workOrder, workOrderTypeId = stock.Machinery, itemTypeId = stock.MachineType,
            machineId = stock.Machine, unitRate = 95m, quantity = 3, unitOfMeasurementId = stock.Nos, amount = 285m, totalBudget = 1000m,
        })).EnsureSuccessStatusCode();
        // The post carried goodsMachineryId, so it updated the machine row: the quantity becomes 3
        // and the posted amount 285, which is 95 times 3.
        detail = await _client.GetJson($"{url}/Details/{machineRow}");
        Assert.Equal(3, Id(detail, "quantity"));
        Assert.Equal(285m, detail.GetProperty("amount").GetDecimal());

        // An amendment gives the whole type a new total budget, and leaves the other type alone.
        (await _client.PostJson($"{url}/Update", new
        {
            workOrderId = workOrder, workOrderTypeId = stock.Machinery, amendmentTotalBudget = 1200m, isAmendment = true, remarks = "Third machine",
        })).EnsureSuccessStatusCode();
        // The amendment went to the Update endpoint with a work order and a type, so it sets the
        // type's new total budget without naming a row.
        detail = await _client.GetJson($"{url}/Details/{machineRow}");
        Assert.Equal(1200m, detail.GetProperty("totalBudget").GetDecimal());
        Assert.True(detail.GetProperty("isAmendment").GetBoolean());
        Assert.Equal("Third machine", detail.GetProperty("remarks").GetString());
        // The goods row keeps its total budget of 500 and isn't marked as an amendment.
        var goodsAfter = Assert.Single((await _client.GetJson($"{url}/{workOrder}/{stock.Goods}")).EnumerateArray());
        Assert.Equal(500m, goodsAfter.GetProperty("totalBudget").GetDecimal());
        Assert.False(goodsAfter.GetProperty("isAmendment").GetBoolean());

        // Type 0 lists the rows of every type, here the goods and the machinery row.
        Assert.Equal(2, (await _client.GetJson($"{url}/{workOrder}/0")).GetArrayLength());
        (await _client.DeleteAsync($"{url}/{machineRow}")).EnsureSuccessStatusCode();
        // After the delete the machinery type has no rows.
        Assert.Empty((await _client.GetJson($"{url}/{workOrder}/{stock.Machinery}")).EnumerateArray());

        // An id that is not there gives an empty row.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/Details/{machineRow}"), "goodsMachineryId"));
    }

    [Fact]
    public async Task TheBudgetListForARequisitionTakesTheRatesAndTheRequisitionOfItsDay()
    {
        var stock = await AddStock();
        var place = Place();
        var (workOrder, site) = await AddWorkOrder(place.Company, Unique("WO"), $"{stock.Goods},{stock.Machinery}");
        await Budget(workOrder, stock);
        // The list takes a day after the work order id, and the rates and requisition it shows
        // depend on that day.
        string url = $"/api/WorkOrderGoodsAndMachinery/List/{workOrder}";

        // A day after the first rate starts but before the second: both budget rows come back.
        var march = await _client.GetJson($"{url}/2026-03-01");
        Assert.Equal(2, march.GetArrayLength());
        var phenyl = march.Single("itemName", "Phenyl");
        // The purchase rate is the one in force on the day, 10, while the latest rate is the
        // newest, 12.
        Assert.Equal(10m, phenyl.GetProperty("purchaseRate").GetDecimal());
        Assert.Equal(12m, phenyl.GetProperty("latestRate").GetDecimal());
        // The required quantity is the budgeted 10 litres.
        Assert.Equal(10, Id(phenyl, "requiredQuantity"));
        // Each row carries both type totals, 500 for goods and 1000 for machinery.
        Assert.Equal(500m, phenyl.GetProperty("goodsTotalBudget").GetDecimal());
        Assert.Equal(1000m, phenyl.GetProperty("machineriesTotalBudget").GetDecimal());
        // No requisition exists yet, so the count is 0 and the requisition number is empty.
        Assert.Equal(0, Id(phenyl, "detailsCount"));
        Assert.Equal("", phenyl.GetProperty("requisitionNo").GetString());
        // A day after the second rate starts, the rate in force becomes 12.
        Assert.Equal(12m, (await _client.GetJson($"{url}/2026-07-01")).Single("itemName", "Phenyl").GetProperty("purchaseRate").GetDecimal());

        string number = Unique("REQ");
        (await _client.PostJson("/api/MaterialAndMachineRequisition", new
        {
            companyId = place.Company, partyId = 1, siteId = site, workOrderId = workOrder, requisitionNo = number, requisitionDate = "2026-03-01",
            detailList = new[] { new { consumableId = stock.Consumable, requiredQuantity = 4 }, new { consumableId = stock.Consumable, requiredQuantity = 1 } },
        })).EnsureSuccessStatusCode();
        // After a requisition on the same day as the list, rows show its number.
        var machine = (await _client.GetJson($"{url}/2026-03-01")).Single("itemName", stock.MachineName);
        Assert.Equal(number, machine.GetProperty("requisitionNo").GetString());
        // Both details are for the consumable, yet the machine row counts 2, so the count is of
        // the requisition's details, not the item's.
        Assert.Equal(2, Id(machine, "detailsCount"));
        // The next day has no requisition, so its count is back to 0.
        Assert.Equal(0, Id((await _client.GetJson($"{url}/2026-03-02")).Single("itemName", stock.MachineName), "detailsCount"));
    }

    [Fact]
    public async Task RaisesListsUpdatesAndDeletesRequisitions()
    {
        var stock = await AddStock();
        var place = Place();
        var (workOrder, site) = await AddWorkOrder(place.Company, Unique("WO"));
        // The client the helper made is read back so the requisitions can name it.
        int party = Id(await _client.GetJson($"/api/WorkOrder/Details/{workOrder}"), "partyId");
        const string url = "/api/MaterialAndMachineRequisition";
        string first = Unique("REQ"), second = Unique("REQ");
        (await _client.PostJson(url, new
        {
            companyId = place.Company, partyId = party, siteId = site, workOrderId = workOrder, requisitionNo = first,
            requisitionDate = "2026-04-10", totalBudget = 1500m, goodsBudget = 500m, machineryBudget = 1000m,
            detailList = new object[]
            {
                new { itemTypeId = stock.ConsumableType, consumableId = stock.Consumable, requiredQuantity = 4, unitOfMeasurementId = stock.Litre, unitRate = 11m, amount = 44m },
                new { itemTypeId = stock.MachineType, machineId = stock.Machine, requiredQuantity = 1, unitOfMeasurementId = stock.Nos, unitRate = 95m, amount = 95m },
            },
        })).EnsureSuccessStatusCode();
        // A requisition may be raised before its details are known.
        (await _client.PostJson(url, new
        {
            companyId = place.Company, partyId = party, siteId = site, workOrderId = workOrder, requisitionNo = second, requisitionDate = "2026-04-11",
            detailList = Array.Empty<object>(),
        })).EnsureSuccessStatusCode();

        // The company's list shows the later requisition first.
        var list = await _client.GetJson($"{url}/List/{place.Company}");
        Assert.Equal(new[] { second, first }, list.EnumerateArray().Select(r => r.GetProperty("requisitionNo").GetString()));
        var one = list.Single("requisitionNo", first);
        Assert.Equal("10/04/2026", one.GetProperty("requisitionDateString").GetString());
        // Goods and machinery amounts match the posted lines: 44, which is 4 times 11, and 95 for
        // the one machine.
        Assert.Equal(44m, one.GetProperty("goodsAmount").GetDecimal());
        Assert.Equal(95m, one.GetProperty("machineryAmount").GetDecimal());
        Assert.Equal(1000m, one.GetProperty("machineryBudget").GetDecimal());
        Assert.Equal(site, Id(one, "siteId"));
        int firstId = Id(one, "requisitionId"), secondId = Id(list.Single("requisitionNo", second), "requisitionId");
        // The requisition without details has a null goods amount, not 0.
        Assert.Equal(JsonValueKind.Null, list.Single("requisitionNo", second).GetProperty("goodsAmount").ValueKind);

        var detail = await _client.GetJson($"{url}/{firstId}");
        Assert.Equal(new DateTime(2026, 4, 10), detail.GetProperty("requisitionDate").GetDateTime());
        // A new requisition comes back not closed.
        Assert.False(detail.GetProperty("requisitionClose").GetBoolean());
        // Both posted detail lines were stored with the header.
        Assert.Equal(2, (await _client.GetJson($"/api/MaterialAndMachineRequisitionDetail/List/{firstId}")).GetArrayLength());

        (await _client.PostJson(url, new
        {
            requisitionId = secondId, companyId = place.Company, partyId = party, siteId = site, workOrderId = workOrder,
            requisitionNo = second + "A", requisitionDate = "2026-04-12", totalBudget = 700m,
        })).EnsureSuccessStatusCode();
        // The post carried secondId, so it updated that requisition's number and total budget.
        detail = await _client.GetJson($"{url}/{secondId}");
        Assert.Equal(second + "A", detail.GetProperty("requisitionNo").GetString());
        Assert.Equal(700m, detail.GetProperty("totalBudget").GetDecimal());

        // The work order's drop-down lists the first requisition before the second.
        var dropDown = await _client.GetJson($"{url}/DropDown?workOrderId={workOrder}");
        Assert.Equal(new[] { firstId, secondId }, dropDown.EnumerateArray().Select(r => Id(r, "requisitionId")));

        // Deleting a requisition takes its details with it.
        (await _client.DeleteAsync($"{url}/{firstId}")).EnsureSuccessStatusCode();
        Assert.Equal(new[] { secondId }, (await _client.GetJson($"{url}/List/{place.Company}")).EnumerateArray().Select(r => Id(r, "requisitionId")));
        Assert.Empty((await _client.GetJson($"/api/MaterialAndMachineRequisitionDetail/List/{firstId}")).EnumerateArray());

        var numberless = await _client.PostJson(url, new { companyId = place.Company, partyId = party, siteId = site, workOrderId = workOrder, requisitionDate = "2026-04-13" });
        // A requisition without a number is refused with a 500 status.
        Assert.Equal(HttpStatusCode.InternalServerError, numberless.StatusCode);
    }

    [Fact]
    public async Task KeepsTheItemsOfARequisitionAndWhatIsLeftToDeliver()
    {
        var stock = await AddStock();
        var place = Place();
        var (workOrder, site) = await AddWorkOrder(place.Company, Unique("WO"));
        string number = Unique("REQ");
        (await _client.PostJson("/api/MaterialAndMachineRequisition", new
        {
            companyId = place.Company, partyId = 1, siteId = site, workOrderId = workOrder, requisitionNo = number, requisitionDate = "2026-03-15",
            goodsBudget = 300m, machineryBudget = 900m, detailList = Array.Empty<object>(),
        })).EnsureSuccessStatusCode();
        // The response of the insert isn't read, so the requisition's id is found in the company's
        // list by its unique number.
        int requisition = Id((await _client.GetJson($"/api/MaterialAndMachineRequisition/List/{place.Company}")).Single("requisitionNo", number), "requisitionId");
        const string url = "/api/MaterialAndMachineRequisitionDetail";
        (await _client.PostJson(url, new
        {
            requisitionId = requisition, itemTypeId = stock.ConsumableType, consumableId = stock.Consumable, requiredQuantity = 5,
            unitOfMeasurementId = stock.Litre, unitRate = 11m, amount = 55m,
        })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new
        {
            requisitionId = requisition, itemTypeId = stock.MachineType, machineId = stock.Machine, requiredQuantity = 2,
            unitOfMeasurementId = stock.Nos, unitRate = 95m, amount = 190m,
        })).EnsureSuccessStatusCode();

        var items = await _client.GetJson($"{url}/List/{requisition}");
        var phenyl = items.Single("itemName", "Phenyl");
        // For a consumable line the item id is the consumable's id.
        Assert.Equal(stock.Consumable, Id(phenyl, "itemId"));
        Assert.Equal($"Consumable {stock.Tag}", phenyl.GetProperty("itemTypeName").GetString());
        Assert.Equal($"Litre {stock.Tag}", phenyl.GetProperty("unitName").GetString());
        Assert.Equal(0, Id(phenyl, "totalIssuedQuantity"));
        // Nothing has been issued yet, so what remains is the full 5 required: 5 minus 0.
        Assert.Equal(5, Id(phenyl, "remainingQuantity"));
        Assert.Equal(place.Company, Id(phenyl, "companyId"));
        // Each line carries the requisition's totals by type: the consumable line also shows the
        // machine line's 190.
        Assert.Equal(55m, phenyl.GetProperty("goodsAmount").GetDecimal());
        Assert.Equal(190m, phenyl.GetProperty("machineryAmount").GetDecimal());
        // The goods budget comes from the requisition header.
        Assert.Equal(300m, phenyl.GetProperty("goodsBudget").GetDecimal());
        int phenylId = Id(phenyl, "requisitionDetailId");
        int machineId = Id(items.Single("itemName", stock.MachineName), "requisitionDetailId");

        var detail = await _client.GetJson($"{url}/{phenylId}");
        // The requisition's day falls before the second rate starts, so the purchase rate is 10
        // while the latest rate is 12.
        Assert.Equal(10m, detail.GetProperty("purchaseRate").GetDecimal());
        Assert.Equal(12m, detail.GetProperty("latestRate").GetDecimal());
        Assert.Equal(55m, detail.GetProperty("amount").GetDecimal());
        var machine = await _client.GetJson($"{url}/{machineId}");
        Assert.Equal(stock.Machine, Id(machine, "machineId"));
        Assert.Equal(90m, machine.GetProperty("purchaseRate").GetDecimal());
        // The line's machine type matches the one the machine endpoint reports.
        Assert.Equal(Id(await _client.GetJson($"/api/Machine/{stock.Machine}"), "machineTypeId"), Id(machine, "machineTypeId"));

        // The delivery challan offers only what is still to deliver: nothing is left of an item asked for 0 times.
        (await _client.PostJson(url, new
        {
            requisitionDetailId = phenylId, requisitionId = requisition, itemTypeId = stock.ConsumableType, consumableId = stock.Consumable,
            requiredQuantity = 0, unitOfMeasurementId = stock.Litre, unitRate = 11m, amount = 0m,
        })).EnsureSuccessStatusCode();
        // The update stored a required quantity of 0.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{phenylId}"), "requiredQuantity"));
        var challan = await _client.GetJson($"{url}/MaterialandMachineDetailListForDeliveryChallan/{requisition}");
        Assert.Equal(new[] { machineId }, challan.EnumerateArray().Select(d => Id(d, "requisitionDetailId")));
        // The machine line still has 2 left: 2 required minus 0 issued.
        Assert.Equal(2, Id(challan[0], "remainingQuantity"));

        (await _client.DeleteAsync($"{url}/{machineId}")).EnsureSuccessStatusCode();
        // After deleting the machine line only the consumable line is listed.
        Assert.Equal(new[] { phenylId }, (await _client.GetJson($"{url}/List/{requisition}")).EnumerateArray().Select(d => Id(d, "requisitionDetailId")));

        // An id that is not there gives an empty item.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{machineId}"), "requisitionDetailId"));
    }

    [Fact]
    public async Task LogsTheWorkingOfMachines()
    {
        var log = await SiteLog();
        const string url = "/api/MachineLogSheet";
        // Times are sent as local date-time strings; the first log sets a status and an area, the
        // second a handed-over-to instead.
        var saved = await PostForm(url, With(log.Form, ("logDate", "2026-03-01"), ("machineStartTime", "2026-03-01T08:00"),
            ("machineEndTime", "2026-03-01T12:30"), ("operatingHours", "4.5"), ("operatedBy", "Ravi"), ("status", "Running"), ("areaName", "Lobby")));
        // A statusCode of 1 in the body marks a saved log.
        Assert.Equal(1, Id(saved, "statusCode"));
        Assert.Equal(1, Id(await PostForm(url, With(log.Form, ("logDate", "2026-03-02"), ("machineStartTime", "2026-03-02T14:00"),
            ("machineEndTime", "2026-03-02T16:00"), ("operatingHours", "2"), ("operatedBy", "Sunil"), ("handedOverTo", "Ravi"))), "statusCode"));

        // The company's list comes wrapped with its own statusCode and a messageBody array.
        var list = await _client.GetJson($"{url}/GetMachineLogSheetList/{log.Company}");
        Assert.Equal(1, Id(list, "statusCode"));
        var logs = list.GetProperty("messageBody");
        // The later log day comes first.
        Assert.Equal(new[] { "Sunil", "Ravi" }, logs.EnumerateArray().Select(l => l.GetProperty("operatedBy").GetString()));
        // The second element is the first day's log.
        var ravi = logs[1];
        Assert.Equal(log.MachineName, ravi.GetProperty("machineName").GetString());
        Assert.Equal(log.UserName, ravi.GetProperty("userName").GetString());
        Assert.Equal("01/03/2026", ravi.GetProperty("logDateString").GetString());
        // End times are also given as strings in day/month/year and 24-hour time.
        Assert.Equal("01/03/2026 12:30", ravi.GetProperty("machineEndTimeString").GetString());
        // The form string "4.5" is stored as a decimal.
        Assert.Equal(4.5m, ravi.GetProperty("operatingHours").GetDecimal());
        Assert.Equal("Lobby", ravi.GetProperty("areaName").GetString());

        // The full list spans every company, so it is cut down to this test's machine.
        var all = (await _client.GetJson($"{url}/List")).GetProperty("messageBody").EnumerateArray()
            .Where(l => Id(l, "machineId") == log.Machine).ToList();
        Assert.Equal(2, all.Count);
        // The group description is the one AddMachine gave the machine's group.
        Assert.Equal("Cleans floors", all[0].GetProperty("machineGroupDesc").GetString());
        // Here too the later log comes first.
        Assert.Equal("Ravi", all[0].GetProperty("handedOverTo").GetString());
        Assert.Equal(new DateTime(2026, 3, 2, 14, 0, 0), all[0].GetProperty("machineStartTime").GetDateTime());

        // Who operated the machine must be told: the log is refused, and the answer says why.
        var refused = await PostForm(url, With(log.Form, ("logDate", "2026-03-03"), ("machineStartTime", "2026-03-03T08:00"), ("machineEndTime", "2026-03-03T09:00")));
        // A statusCode of 3 marks the refusal, and the message names the missing field.
        Assert.Equal(3, Id(refused, "statusCode"));
        Assert.Contains("OperatedBy", refused.GetProperty("messageBody").GetString());
        // The company still has just two logs, so nothing was saved.
        Assert.Equal(2, (await _client.GetJson($"{url}/GetMachineLogSheetList/{log.Company}")).GetProperty("messageBody").GetArrayLength());
    }

    [Fact]
    public async Task LogsTheMaintenanceOfMachines()
    {
        var log = await SiteLog();
        // Checking points carry no tag, so they are told apart by their ids, not their names.
        int oil = Db.Insert("INSERT INTO CheckingPoint (CheckingPointFor, CheckingPoint) VALUES ('Scrubber', 'Oil level')");
        int brush = Db.Insert("INSERT INTO CheckingPoint (CheckingPointFor, CheckingPoint) VALUES ('Scrubber', 'Brush wear')");
        const string url = "/api/MachineMaintenanceLog";
        var saved = await PostForm(url, With(log.Form, ("maintenanceMonth", "3"), ("maintenanceYear", "2026"), ("checkingPointId", $"{oil}"),
            ("frequencyOfVisit", "Weekly"), ("status", "OK")));
        // This endpoint nests its statusCode under result, unlike the log sheet.
        Assert.Equal(1, Id(saved.GetProperty("result"), "statusCode"));
        await PostForm(url, With(log.Form, ("maintenanceMonth", "4"), ("maintenanceYear", "2026"), ("checkingPointId", $"{brush}"),
            ("frequencyOfVisit", "Monthly"), ("status", "Not OK"), ("breakdownDetails", "Brush worn out")));

        var list = (await _client.GetJson($"{url}/MachineMaintenanceLogList/{log.Company}")).GetProperty("messageBody");
        // The later-saved log, for the later month, comes first.
        Assert.Equal(new[] { "Brush wear", "Oil level" }, list.EnumerateArray().Select(l => l.GetProperty("checkingPoint").GetString()));
        var brushLog = list[0];
        Assert.Equal("Scrubber", brushLog.GetProperty("checkingPointFor").GetString());
        Assert.Equal(log.MachineName, brushLog.GetProperty("machineName").GetString());
        Assert.Equal(log.UserName, brushLog.GetProperty("userName").GetString());
        // The month posted as a form string comes back as a number.
        Assert.Equal(4, Id(brushLog, "maintenanceMonth"));
        int brushId = Id(brushLog, "maintenanceLogId");

        // The full list spans every company, so it is cut down to this test's machine.
        var all = (await _client.GetJson($"{url}/List")).GetProperty("messageBody").EnumerateArray()
            .Where(l => Id(l, "machineId") == log.Machine).ToList();
        Assert.Equal(2, all.Count);
        // In the full list too the oil log comes after the brush log.
        Assert.Equal("Oil level", all[1].GetProperty("checkingPoint").GetString());

        // One log comes back as a one-element array inside messageBody.
        var detail = Assert.Single((await _client.GetJson($"{url}/{brushId}")).GetProperty("messageBody").EnumerateArray());
        Assert.Equal("Brush worn out", detail.GetProperty("breakdownDetails").GetString());
        Assert.Equal("Not OK", detail.GetProperty("status").GetString());
        Assert.Equal("Cleans floors", detail.GetProperty("machineGroupDesc").GetString());

        // A log that is not there gives an empty list.
        var missing = await _client.GetJson($"{url}/{brushId + 100000}");
        // An id that doesn't exist still answers with statusCode 1.
        Assert.Equal(1, Id(missing, "statusCode"));
        Assert.Empty(missing.GetProperty("messageBody").EnumerateArray());
    }

    [Fact]
    public async Task KeepsThePlumbingAuditsOfASiteAndTheirObservations()
    {
        var log = await SiteLog();
        // A second user of the same company, so audits can be filtered by user.
        var other = await AddUser(log.Company);
        // The site id is reused from the form as the listing filter.
        string site = log.Form["siteId"];
        const string url = "/api/PlumbingWaterSiteAudit";
        // Indexed keys such as detailList[0].observation are bound by ASP.NET Core into a list of
        // observations; the second observation also sets remaks.
        var audit = With(log.Form, ("auditDate", "2026-05-04"), ("checkin", "2026-05-04T09:00"), ("checkout", "2026-05-04T10:15"),
            ("detailList[0].statementTextId", "1"), ("detailList[0].statementText", "Do the taps leak?"), ("detailList[0].observation", "No"),
            ("detailList[1].statementTextId", "2"), ("detailList[1].statementText", "Do the drains run freely?"), ("detailList[1].observation", "Slowly"),
            ("detailList[1].remaks", "Clean the trap"));
        (await _client.PostAsync(url, new FormUrlEncodedContent(audit))).EnsureSuccessStatusCode();
        // An audit may be saved before anything is observed.
        (await _client.PostAsync(url, new FormUrlEncodedContent(With(log.Form, ("userId", $"{other.Id}"), ("auditDate", "2026-05-05"),
            ("checkin", "2026-05-05T11:00"), ("checkout", "2026-05-05T11:30"))))).EnsureSuccessStatusCode();

        // Audits are listed by site without a date filter.
        var audits = await _client.GetJson($"{url}?siteId={site}");
        // The later audit date comes first.
        Assert.Equal(new[] { "05/05/2026", "04/05/2026" }, audits.EnumerateArray().Select(a => a.GetProperty("auditDateString").GetString()));
        var first = audits[1];
        // Check-out times are also given in day/month/year and 24-hour time.
        Assert.Equal("04/05/2026 10:15", first.GetProperty("checkoutString").GetString());
        Assert.Equal(log.UserName, first.GetProperty("userName").GetString());
        // The company name is read straight from the database to compare.
        Assert.Equal(Db.Scalar($"SELECT CompanyName FROM Company WHERE CompanyId = {log.Company}"), first.GetProperty("companyName").GetString());
        Assert.Equal(new DateTime(2026, 5, 4, 9, 0, 0), first.GetProperty("checkin").GetDateTime());

        // A date filter leaves just that day's audit, the one saved by the other user.
        var onDay = await _client.GetJson($"{url}?siteId={site}&auditDate=2026-05-05");
        Assert.Equal(other.Name, Assert.Single(onDay.EnumerateArray()).GetProperty("userName").GetString());
        // Filtering by the first user and the work order leaves only the first audit.
        var byUser = await _client.GetJson($"{url}?siteId={site}&userId={log.Form["userId"]}&workOrderId={log.Form["workOrderId"]}");
        Assert.Equal(Id(first, "plumbingWaterSiteAuditId"), Id(Assert.Single(byUser.EnumerateArray()), "plumbingWaterSiteAuditId"));

        // Observations come back in the order they were posted.
        var observations = await _client.GetJson($"{url}/DetailList/{Id(first, "plumbingWaterSiteAuditId")}");
        Assert.Equal(new[] { "No", "Slowly" }, observations.EnumerateArray().Select(o => o.GetProperty("observation").GetString()));
        Assert.Equal("Clean the trap", observations[1].GetProperty("remaks").GetString());
        // The second audit was saved without observations, so its list is empty.
        Assert.Empty((await _client.GetJson($"{url}/DetailList/{Id(audits[0], "plumbingWaterSiteAuditId")}")).EnumerateArray());

        // An audit without its check-out time is refused, and nothing is saved.
        var refused = await _client.PostAsync(url, new FormUrlEncodedContent(With(log.Form, ("auditDate", "2026-05-06"), ("checkin", "2026-05-06T09:00"))));
        // An audit without a check-out time is refused with a 500 status.
        Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
        // Still two audits for the site, so the refused one left no row.
        Assert.Equal(2, (await _client.GetJson($"{url}?siteId={site}")).GetArrayLength());
    }
}
