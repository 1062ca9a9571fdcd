/*
 * Integration tests drive the master-data HTTP API end to end through a client from the shared
 * ApiFactory fixture. Each test creates rows by POST, or puts parent rows straight into tables
 * with Db.Insert, then reads them back through the list, single-row and drop-down routes. It edits
 * rows by posting again with their id and deletes them. Most tests also check that a row missing a
 * required column is refused. Every name carries a suffix drawn once per class instance, so
 * lookups by name match only the current test's rows. Most controllers answer with the entity JSON
 * itself, while Uniform, Role and RoleWiseMenu wrap it in a status and message body that Result
 * and Body unpack.
 */
using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

/// <summary>
/// xUnit builds one ApiFactory for all tests of this class but a fresh MastersTests per test, so
/// each test gets its own client and its own _run suffix over the same factory.
/// </summary>
public class MastersTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    // Names of this run, so rows left by other runs or tests never match.
    readonly string _run = Guid.NewGuid().ToString("N")[..8];

    public MastersTests(ApiFactory factory) => _client = factory.CreateClient();

    /// <summary>
    /// With a run of "1a2b3c4d", Name("Shirt") gives "Shirt 1a2b3c4d"; every name written and every
    /// name searched for goes through here, so searches by name stay within this test.
    /// </summary>
    string Name(string text) => $"{text} {_run}";

    /// <summary>
    /// EnsureSuccessStatusCode throws HttpRequestException on any non-2xx answer, so a failed
    /// create or update stops the test at the call rather than at a later lookup; the response body
    /// is dropped, which is why tests find new ids by listing.
    /// </summary>
    async Task Post(string url, object body) => (await _client.PostJson(url, body)).EnsureSuccessStatusCode();

    /// <summary>
    /// Same as Post: any non-2xx status on delete throws at once.
    /// </summary>
    async Task Delete(string url) => (await _client.DeleteAsync(url)).EnsureSuccessStatusCode();

    /// <summary>
    /// True when any element of the array has the property equal to id; GetInt32 throws if an
    /// element lacks the property or holds a non-number, so every row of the list must carry it.
    /// </summary>
    static bool HasId(JsonElement list, string property, int id) =>
        list.EnumerateArray().Any(e => e.GetProperty(property).GetInt32() == id);

    [Fact]
    public async Task DocumentTypes()
    {
        const string url = "/api/DocumentType";
        // The first create sends userId and the second leaves it out, so the endpoint must accept
        // both shapes of body.
        await Post(url, new { documentTypeName = Name("Aadhaar"), userId = 1 });
        await Post(url, new { documentTypeName = Name("Voter card") });

        var all = await _client.GetJson(url);
        // POST gives back nothing the test reads, so new ids are taken from the full list by their
        // suffixed names.
        int aadhaarId = all.Single("documentTypeName", Name("Aadhaar")).GetProperty("documentTypeId").GetInt32();
        int voterId = all.Single("documentTypeName", Name("Voter card")).GetProperty("documentTypeId").GetInt32();
        Assert.Equal(Name("Aadhaar"), (await _client.GetJson($"{url}/{aadhaarId}")).GetProperty("documentTypeName").GetString());

        // Posting with an existing id renames that row in place; the same id must then come back
        // under the new name.
        await Post(url, new { documentTypeId = voterId, documentTypeName = Name("Voter ID") });
        Assert.Equal(Name("Voter ID"), (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeName").GetString());
        // The drop-down must list the renamed row under its new name with the unchanged id.
        Assert.Equal(voterId, (await _client.GetJson($"{url}/Dropdown")).Single("documentTypeName", Name("Voter ID"))
            .GetProperty("documentTypeId").GetInt32());

        await Delete($"{url}/{voterId}");
        Assert.False(HasId(await _client.GetJson(url), "documentTypeId", voterId));
        // A GET for a deleted id still answers with success, but with an object whose id is 0.
        Assert.Equal(0, (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeId").GetInt32());

        // A document type needs a name: the table refuses a row without one.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { userId = 1 })).StatusCode);
        // Cleanup runs last, so a failed assert earlier leaves this test's rows in place; the
        // suffix keeps them from matching any later run.
        await Delete($"{url}/{aadhaarId}");
    }

    [Fact]
    public async Task EmployeeCategoriesTakeTheNatureOfWorkOfTheirDepartment()
    {
        const string url = "/api/EmployeeCategory";
        // NatureOfWork and Department rows are put straight into the tables; the id Db.Insert
        // gives back is what links the department to its nature of work.
        int natureId = Db.Insert($"INSERT INTO NatureOfWork (NatureOfWork) VALUES ('{Name("Security")}')");
        int guardsId = Db.Insert($"INSERT INTO Department (DepartmentName, NatureOfWorkId) VALUES ('{Name("Guards")}', {natureId})");
        // The office department is given no nature of work.
        int officeId = Db.Insert($"INSERT INTO Department (DepartmentName) VALUES ('{Name("Office")}')");
        // As in the other tests, one create carries userId and one does not.
        await Post(url, new { employeeCategoryName = Name("Skilled"), departmentId = guardsId, userId = 1 });
        await Post(url, new { employeeCategoryName = Name("Clerk"), departmentId = officeId });

        var all = await _client.GetJson(url);
        var skilled = all.Single("employeeCategoryName", Name("Skilled"));
        // The list joins each category to its department's name and, through the department, to
        // that department's nature of work.
        Assert.Equal(Name("Guards"), skilled.GetProperty("departmentName").GetString());
        Assert.Equal(Name("Security"), skilled.GetProperty("natureOfWork").GetString());
        int skilledId = skilled.GetProperty("employeeCategoryId").GetInt32();
        int clerkId = all.Single("employeeCategoryName", Name("Clerk")).GetProperty("employeeCategoryId").GetInt32();
        var detail = await _client.GetJson($"{url}/{skilledId}");
        // The single-row read gives ids rather than names: the department id and the
        // nature-of-work id reached through it.
        Assert.Equal(guardsId, detail.GetProperty("departmentId").GetInt32());
        Assert.Equal(natureId, detail.GetProperty("natureOfWorkId").GetInt32());

        // Moved to the guards' department, the clerk shows in its drop-down and no longer in the office's.
        await Post(url, new { employeeCategoryId = clerkId, employeeCategoryName = Name("Clerical"), departmentId = guardsId });
        // DropDown/{departmentId} lists only the categories of that department.
        var guards = await _client.GetJson($"{url}/DropDown/{guardsId}");
        Assert.Equal(clerkId, guards.Single("employeeCategoryName", Name("Clerical")).GetProperty("employeeCategoryId").GetInt32());
        // The office department belongs to this test alone and lost its only category, so its
        // drop-down must be empty.
        Assert.Empty((await _client.GetJson($"{url}/DropDown/{officeId}")).EnumerateArray());
        // The clerk now lists the guards' nature of work; Single is given the id as text to match
        // on it.
        Assert.Equal(Name("Security"), (await _client.GetJson(url)).Single("employeeCategoryId", clerkId.ToString())
            .GetProperty("natureOfWork").GetString());

        await Delete($"{url}/{clerkId}");
        Assert.False(HasId(await _client.GetJson(url), "employeeCategoryId", clerkId));
        // A category with a department but no name must fail with status 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { departmentId = guardsId })).StatusCode);
        await Delete($"{url}/{skilledId}");
    }

    [Fact]
    public async Task MachineGroups()
    {
        const string url = "/api/MachineGroup";
        // A machine group carries both a name and a description, and both take the suffix.
        await Post(url, new { machineGroupName = Name("Earth"), machineGroupDesc = Name("Earth movers"), userId = 1 });
        await Post(url, new { machineGroupName = Name("Lift"), machineGroupDesc = Name("Lifting") });

        var all = await _client.GetJson(url);
        int earthId = all.Single("machineGroupName", Name("Earth")).GetProperty("machineGroupId").GetInt32();
        int liftId = all.Single("machineGroupName", Name("Lift")).GetProperty("machineGroupId").GetInt32();
        // The single-row read returns the description as well as the name.
        Assert.Equal(Name("Earth movers"), (await _client.GetJson($"{url}/{earthId}")).GetProperty("machineGroupDesc").GetString());

        // The update changes both name and description of the second group at once.
        await Post(url, new { machineGroupId = liftId, machineGroupName = Name("Lifts"), machineGroupDesc = Name("Cranes") });
        var lift = await _client.GetJson($"{url}/{liftId}");
        Assert.Equal(Name("Lifts"), lift.GetProperty("machineGroupName").GetString());
        // The drop-down names each group by its description.
        Assert.Equal(liftId, (await _client.GetJson($"{url}/DropDown")).Single("machineGroupDesc", Name("Cranes"))
            .GetProperty("machineGroupId").GetInt32());

        // After delete the list must not hold the id, and a nameless group must be refused with
        // 500.
        await Delete($"{url}/{liftId}");
        Assert.False(HasId(await _client.GetJson(url), "machineGroupId", liftId));
        Assert.Equal(HttpStatusCode.InternalServerError,
            (await _client.PostJson(url, new { machineGroupDesc = Name("no name") })).StatusCode);
        await Delete($"{url}/{earthId}");
    }

    [Fact]
    public async Task MachineTypesListWithTheirGroupAndDropDownByGroup()
    {
        const string url = "/api/MachineType";
        // The helper's return value is the new group's id, used directly as machineGroupId below.
        int earthId = await Jobs.AddMachineGroup(_client, Name("Earth"), Name("Earth movers"));
        int liftId = await Jobs.AddMachineGroup(_client, Name("Lift"), Name("Lifting"));
        await Post(url, new { machineGroupId = earthId, machineTypeName = Name("Excavator"), userId = 1 });
        await Post(url, new { machineGroupId = liftId, machineTypeName = Name("Crane") });

        var all = await _client.GetJson(url);
        // The list joins each type to its group's name and description.
        var excavator = all.Single("machineTypeName", Name("Excavator"));
        Assert.Equal(Name("Earth"), excavator.GetProperty("machineGroupName").GetString());
        Assert.Equal(Name("Earth movers"), excavator.GetProperty("machineGroupDesc").GetString());
        int excavatorId = excavator.GetProperty("machineTypeId").GetInt32();
        int craneId = all.Single("machineTypeName", Name("Crane")).GetProperty("machineTypeId").GetInt32();
        // The single-row read keeps the group as an id.
        Assert.Equal(liftId, (await _client.GetJson($"{url}/{craneId}")).GetProperty("machineGroupId").GetInt32());
        // The drop-down for the earth group is compared as an exact sequence; the group belongs to
        // this test, so it must hold the excavator and nothing else.
        Assert.Equal(new[] { excavatorId },
            (await _client.GetJson($"{url}/DropDown/{earthId}")).EnumerateArray().Select(t => t.GetProperty("machineTypeId").GetInt32()));

        // Moving the crane to the earth group while renaming it should empty the lift group's
        // drop-down and grow the earth group's to two.
        await Post(url, new { machineTypeId = craneId, machineGroupId = earthId, machineTypeName = Name("Loader") });
        var crane = await _client.GetJson($"{url}/{craneId}");
        Assert.Equal((earthId, Name("Loader")), (crane.GetProperty("machineGroupId").GetInt32(), crane.GetProperty("machineTypeName").GetString()));
        Assert.Equal(2, (await _client.GetJson($"{url}/DropDown/{earthId}")).GetArrayLength());
        Assert.Empty((await _client.GetJson($"{url}/DropDown/{liftId}")).EnumerateArray());

        await Delete($"{url}/{craneId}");
        Assert.False(HasId(await _client.GetJson(url), "machineTypeId", craneId));
        // A type with a group but no name must fail with status 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { machineGroupId = earthId })).StatusCode);
        await Delete($"{url}/{excavatorId}");
    }

    // A company with a vendor, a unit and an excavator type to hold machines.
    async Task<(int Company, int Vendor, int Unit, int Group, int Type)> MachineSetup()
    {
        // Company has no endpoint used here, so it is inserted directly; the vendor is added as a
        // party of kind "Vendor" within that company.
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Name("Works")}')");
        int vendor = await Jobs.AddParty(_client, Name("Vendor"), "Vendor", company);
        int unit = await Jobs.AddUnit(_client, Name("Nos"));
        // The group description is not suffixed, as nothing searches by it.
        int group = await Jobs.AddMachineGroup(_client, Name("Earth"), "Earth movers");
        int type = await Jobs.AddMachineType(_client, group, Name("Excavator"));
        return (company, vendor, unit, group, type);
    }

    [Fact]
    public async Task MachinesOfACompany()
    {
        const string url = "/api/Machine";
        // Every machine test starts from its own fresh company, vendor, unit, group and type.
        var (company, vendor, unit, group, type) = await MachineSetup();
        // A second company is needed to check that moving a machine changes which company lists
        // it.
        int otherCompany = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Name("Other works")}')");
        // Builds a full machine body; an id of 0 creates a new row, any other id updates that row.
        object Machine(int id, int companyId, string manufacturer) => new
        {
            machineId = id, companyId, vendorId = vendor, unitId = unit, machineGroupId = group, machineTypeId = type,
            manufacturer, userId = 1
        };
        await Post(url, Machine(0, company, Name("JCB")));
        await Post(url, Machine(0, company, Name("CAT")));

        // The company is new to this test, so its list must hold exactly the two machines just
        // posted.
        var list = await _client.GetJson($"{url}/List/{company}");
        Assert.Equal(2, list.GetArrayLength());
        var jcb = list.Single("manufacturer", Name("JCB"));
        // The list joins vendor, company, unit, group and type names onto each machine.
        Assert.Equal(Name("Vendor"), jcb.GetProperty("vendorName").GetString());
        Assert.Equal(Name("Works"), jcb.GetProperty("companyName").GetString());
        Assert.Equal(Name("Nos"), jcb.GetProperty("unitName").GetString());
        Assert.Equal(Name("Earth"), jcb.GetProperty("machineGroupName").GetString());
        Assert.Equal(Name("Excavator"), jcb.GetProperty("machineTypeName").GetString());
        // detailCount counts the machine's detail rows; none have been added yet.
        Assert.Equal(0, jcb.GetProperty("detailCount").GetInt32());
        int jcbId = jcb.GetProperty("machineId").GetInt32();
        int catId = list.Single("manufacturer", Name("CAT")).GetProperty("machineId").GetInt32();
        var detail = await _client.GetJson($"{url}/{catId}");
        // The single-row read gives back ids for company, vendor and type.
        Assert.Equal((company, vendor, type), (detail.GetProperty("companyId").GetInt32(), detail.GetProperty("vendorId").GetInt32(),
            detail.GetProperty("machineTypeId").GetInt32()));

        // Without details a machine has no MRP and a purchase rate of 0.
        var dropDown = (await _client.GetJson($"{url}/DropDown/{company}/{type}")).Single("machineId", jcbId.ToString());
        // The drop-down names a machine as its type name and manufacturer joined by " - ".
        Assert.Equal($"{Name("Excavator")} - {Name("JCB")}", dropDown.GetProperty("machineName").GetString());
        Assert.Equal(JsonValueKind.Null, dropDown.GetProperty("mrp").ValueKind);
        Assert.Equal(0m, dropDown.GetProperty("purchaseRate").GetDecimal());
        // The drop-down carries the machine's unit id.
        Assert.Equal(unit, dropDown.GetProperty("unitId").GetInt32());

        // Reposting with the second machine's id moves it to the other company and renames its
        // manufacturer in one call.
        await Post(url, Machine(catId, otherCompany, Name("Caterpillar")));
        Assert.Equal(Name("Caterpillar"), (await _client.GetJson($"{url}/{catId}")).GetProperty("manufacturer").GetString());
        // The moved machine leaves the first company's list and shows in the other company's
        // drop-down for the same type.
        Assert.False(HasId(await _client.GetJson($"{url}/List/{company}"), "machineId", catId));
        Assert.True(HasId(await _client.GetJson($"{url}/DropDown/{otherCompany}/{type}"), "machineId", catId));

        await Delete($"{url}/{catId}");
        // The other company held only the deleted machine, so its list is now empty.
        Assert.Empty((await _client.GetJson($"{url}/List/{otherCompany}")).EnumerateArray());
        // An unknown machine comes back empty.
        Assert.Equal(0, (await _client.GetJson($"{url}/{catId}")).GetProperty("machineId").GetInt32());
        // Cleanup of the first machine.
        await Delete($"{url}/{jcbId}");
    }

    [Fact]
    public async Task MachineDetails()
    {
        const string url = "/api/MachineDetail";
        var (company, vendor, unit, group, type) = await MachineSetup();
        // The machine's manufacturer is not suffixed; the machine belongs to this test's own
        // company.
        int machine = await Jobs.AddMachine(_client, company, vendor, unit, group, type, "JCB");
        // The first detail carries quantity and a rate-active date; the second has neither, to
        // show what the API gives for absent values.
        await Post(url, new { machineId = machine, quantity = 2, mrp = 100m, purchaseRate = 90m, rateActiveDate = "2024-01-01", userId = 1 });
        await Post(url, new { machineId = machine, mrp = 120.5m, purchaseRate = 110m });

        var list = await _client.GetJson($"{url}/List/{machine}");
        Assert.Equal(2, list.GetArrayLength());
        // The list formats the rate-active date as text, with day, month and four-digit year
        // separated by slashes.
        var first = list.Single("rateActiveDateString", "01/01/2024");
        Assert.Equal(2, first.GetProperty("quantity").GetInt32());
        // With no machine number set, the detail list names the machine as type and manufacturer.
        Assert.Equal($"{Name("Excavator")} - JCB", first.GetProperty("machineName").GetString());
        int firstId = first.GetProperty("machineDetailId").GetInt32();
        // The list gives mrp as text with two decimals, so 120.5 is found as "120.50".
        int secondId = list.Single("mrp", "120.50").GetProperty("machineDetailId").GetInt32();
        var second = await _client.GetJson($"{url}/{secondId}");
        Assert.Equal(110m, second.GetProperty("purchaseRate").GetDecimal());
        // A quantity never sent is read back as JSON null.
        Assert.Equal(JsonValueKind.Null, second.GetProperty("quantity").ValueKind);

        // POST with an id changes quantity and rates; POST Update the installation, warranty and machine numbers.
        await Post(url, new { machineDetailId = secondId, machineId = machine, quantity = 3, mrp = 130m, purchaseRate = 115m, rateActiveDate = "2024-07-01" });
        // Installation, warranty and machine numbers go through the separate Update route.
        await Post($"{url}/Update", new
        {
            machineDetailId = secondId, machineId = machine, machineNo = "M-7", machineSrlNo = "SN123", dateOfInstallation = "2024-07-05",
            underAmcOrWarranty = "Warranty", warrantyFromDate = "2024-07-05", warrantyToDate = "2025-07-04"
        });
        // Both edits must be present together: the Update call did not clear the quantity and
        // rates set just before it.
        second = await _client.GetJson($"{url}/{secondId}");
        Assert.Equal((3, 130m, 115m), (second.GetProperty("quantity").GetInt32(), second.GetProperty("mrp").GetDecimal(),
            second.GetProperty("purchaseRate").GetDecimal()));
        Assert.Equal(("M-7", "SN123", "Warranty"), (second.GetProperty("machineNo").GetString(), second.GetProperty("machineSrlNo").GetString(),
            second.GetProperty("underAmcOrWarranty").GetString()));
        Assert.Equal(new DateTime(2024, 7, 5), second.GetProperty("dateOfInstallation").GetDateTime());
        var listed = (await _client.GetJson($"{url}/List/{machine}")).Single("machineDetailId", secondId.ToString());
        // The warranty end date is listed as day/month/year text.
        Assert.Equal("04/07/2025", listed.GetProperty("warrantyToDateString").GetString());
        // Once a machine number is set, it is appended to the listed name after another " - ".
        Assert.Equal($"{Name("Excavator")} - JCB - M-7", listed.GetProperty("machineName").GetString());

        await Delete($"{url}/{firstId}");
        Assert.False(HasId(await _client.GetJson($"{url}/List/{machine}"), "machineDetailId", firstId));
        // As with other masters, a deleted detail reads back with id 0.
        Assert.Equal(0, (await _client.GetJson($"{url}/{firstId}")).GetProperty("machineDetailId").GetInt32());
        await Delete($"{url}/{secondId}");
    }

    [Fact]
    public async Task AMachineTakesItsNumberCountAndLatestRatesFromItsDetails()
    {
        var (company, vendor, unit, group, type) = await MachineSetup();
        // The machine is posted without machineId or userId, so it is created.
        await Post("/api/Machine", new { companyId = company, vendorId = vendor, unitId = unit, machineGroupId = group, machineTypeId = type, manufacturer = "JCB" });
        // Taking [0] relies on the company being new and holding this one machine only.
        int machine = (await _client.GetJson($"/api/Machine/List/{company}"))[0].GetProperty("machineId").GetInt32();
        // The latest rate-active date wins, not the latest entered.
        await Post("/api/MachineDetail", new { machineId = machine, mrp = 130m, purchaseRate = 120m, rateActiveDate = "2024-07-01" });
        // The older rate-active date is posted second.
        await Post("/api/MachineDetail", new { machineId = machine, mrp = 100m, purchaseRate = 90m, rateActiveDate = "2024-01-01" });
        // Whichever detail the list gives first receives the machine and serial numbers; the
        // machine row is expected to show them either way.
        int detail = (await _client.GetJson($"/api/MachineDetail/List/{machine}"))[0].GetProperty("machineDetailId").GetInt32();
        await Post("/api/MachineDetail/Update", new { machineDetailId = detail, machineId = machine, machineNo = "M-9", machineSrlNo = "SN9" });

        var listed = (await _client.GetJson($"/api/Machine/List/{company}"))[0];
        // The machine list takes its machine and serial numbers from its detail and counts both
        // details.
        Assert.Equal(("M-9", "SN9", 2), (listed.GetProperty("machineNo").GetString(), listed.GetProperty("machineSrlNo").GetString(),
            listed.GetProperty("detailCount").GetInt32()));
        var dropDown = (await _client.GetJson($"/api/Machine/DropDown/{company}/{type}"))[0];
        // The drop-down name also gains the machine number.
        Assert.Equal($"{Name("Excavator")} - JCB - M-9", dropDown.GetProperty("machineName").GetString());
        // The mrp and purchase rate are 130 and 120 from the later rate-active date, although that
        // detail was posted first.
        Assert.Equal((130m, 120m), (dropDown.GetProperty("mrp").GetDecimal(), dropDown.GetProperty("purchaseRate").GetDecimal()));
        // type + 1 is a different type id, which has no machine in this company, so the drop-down
        // filters by type.
        Assert.Empty((await _client.GetJson($"/api/Machine/DropDown/{company}/{type + 1}")).EnumerateArray());
    }

    [Fact]
    public async Task OldMachines()
    {
        // The older machine model has its own route and keeps name, price and warranty on the
        // machine itself.
        const string url = "/api/MachineControllerOld";
        int group = await Jobs.AddMachineGroup(_client, Name("Earth"), "Earth movers");
        int type = await Jobs.AddMachineType(_client, group, Name("Excavator"));
        // The first machine fills every field; the second sends only type and name.
        await Post(url, new
        {
            machineTypeId = type, machineName = Name("Digger"), manufacturer = "JCB", modelNo = "3DX", machineNo = "D1",
            manufacturedDate = "2020-02-03", unitPrice = 1500000.5m, underWarrantyOrAmc = true, warrantyOrAmcPeriod = "2 years",
            warrantyOrAmcStartDate = "2021-01-01", assetCode = "A-1"
        });
        await Post(url, new { machineTypeId = type, machineName = Name("Pump") });

        var all = await _client.GetJson(url);
        var digger = all.Single("machineName", Name("Digger"));
        Assert.Equal(Name("Excavator"), digger.GetProperty("machineTypeName").GetString());
        // The list joins the type name and returns the boolean and the date as typed JSON values.
        Assert.True(digger.GetProperty("underWarrantyOrAmc").GetBoolean());
        Assert.Equal(new DateTime(2020, 2, 3), digger.GetProperty("manufacturedDate").GetDateTime());
        int diggerId = digger.GetProperty("machineId").GetInt32();
        int pumpId = all.Single("machineName", Name("Pump")).GetProperty("machineId").GetInt32();
        var pump = await _client.GetJson($"{url}/{pumpId}");
        // A missing unit price reads back as null and the warranty flag as false.
        Assert.Equal(JsonValueKind.Null, pump.GetProperty("unitPrice").ValueKind);
        Assert.False(pump.GetProperty("underWarrantyOrAmc").GetBoolean());
        // The drop-down shows a machine without a price at 0.
        var dropDown = await _client.GetJson($"{url}/DropDown");
        Assert.Equal(0m, dropDown.Single("machineId", pumpId.ToString()).GetProperty("unitPrice").GetDecimal());
        // The given price comes back to the cent in the drop-down: 1500000.5 stays 1500000.5.
        Assert.Equal(1500000.5m, dropDown.Single("machineId", diggerId.ToString()).GetProperty("unitPrice").GetDecimal());

        // Posting with the pump's id sets its name, price and warranty flag together.
        await Post(url, new { machineId = pumpId, machineTypeId = type, machineName = Name("Water pump"), unitPrice = 2500m, underWarrantyOrAmc = true });
        pump = await _client.GetJson($"{url}/{pumpId}");
        Assert.Equal((Name("Water pump"), 2500m, true), (pump.GetProperty("machineName").GetString(), pump.GetProperty("unitPrice").GetDecimal(),
            pump.GetProperty("underWarrantyOrAmc").GetBoolean()));

        await Delete($"{url}/{pumpId}");
        Assert.False(HasId(await _client.GetJson(url), "machineId", pumpId));
        // A machine with a type but no name must fail with status 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { machineTypeId = type })).StatusCode);
        await Delete($"{url}/{diggerId}");
    }

    [Fact]
    public async Task UniformTypes()
    {
        const string url = "/api/UniformType";
        // One create with userId and one without, as in the other masters.
        await Post(url, new { uniformTypeName = Name("Shirt"), userId = 1 });
        await Post(url, new { uniformTypeName = Name("Trouser") });

        var all = await _client.GetJson(url);
        int shirtId = all.Single("uniformTypeName", Name("Shirt")).GetProperty("uniformTypeId").GetInt32();
        int trouserId = all.Single("uniformTypeName", Name("Trouser")).GetProperty("uniformTypeId").GetInt32();
        Assert.Equal(Name("Shirt"), (await _client.GetJson($"{url}/{shirtId}")).GetProperty("uniformTypeName").GetString());

        await Post(url, new { uniformTypeId = trouserId, uniformTypeName = Name("Trousers") });
        Assert.Equal(Name("Trousers"), (await _client.GetJson($"{url}/{trouserId}")).GetProperty("uniformTypeName").GetString());
        // The drop-down is requested in lower case; ASP.NET Core matches literal route segments
        // regardless of case.
        Assert.Equal(trouserId, (await _client.GetJson($"{url}/dropdown")).Single("uniformTypeName", Name("Trousers"))
            .GetProperty("uniformTypeId").GetInt32());

        await Delete($"{url}/{trouserId}");
        Assert.False(HasId(await _client.GetJson(url), "uniformTypeId", trouserId));
        // A type with no name must fail with status 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { userId = 1 })).StatusCode);
        await Delete($"{url}/{shirtId}");
    }

    // The ResultMessage of a job that answers with one: its status (1 success, 3 refused insert or update) and body.
    async Task<(int Status, JsonElement Body)> Result(Task<HttpResponseMessage> request)
    {
        // A non-2xx status throws first, so a refused insert with status 3 still arrives as HTTP
        // success.
        var response = await request;
        response.EnsureSuccessStatusCode();
        var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        // messageBody is kept as a raw element because it holds a list, an object or a message
        // string depending on the call.
        return (json.GetProperty("statusCode").GetInt32(), json.GetProperty("messageBody"));
    }

    /// <summary>
    /// Reads a GET through Result and asserts status 1, so callers get the body only after a
    /// success.
    /// </summary>
    async Task<JsonElement> Body(string url)
    {
        var (status, body) = await Result(_client.GetAsync(url));
        Assert.Equal(1, status);
        return body;
    }

    [Fact]
    public async Task UniformsAndTheirDropDownByGender()
    {
        const string url = "/api/Uniform";
        // Two fresh uniform types, so each uniform can be found by its type id.
        int shirt = await Jobs.AddUniformType(_client, Name("Shirt"));
        int trouser = await Jobs.AddUniformType(_client, Name("Trouser"));
        // Create, update and delete here answer with a status that must be 1.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { uniformTypeId = shirt, gender = "Male", uniformSize = "L", uniformColor = "Blue", userId = 1 }))).Status);
        Assert.Equal(1, (await Result(_client.PostJson(url, new { uniformTypeId = trouser, gender = "Female", uniformSize = "M" }))).Status);

        var all = await Body($"{url}/List");
        // Uniforms have no name of their own; each of this test's types has exactly one uniform,
        // so Single on the type id finds it.
        var blue = all.EnumerateArray().Single(u => u.GetProperty("uniformTypeId").GetInt32() == shirt);
        Assert.Equal(Name("Shirt"), blue.GetProperty("uniformTypeName").GetString());
        int blueId = blue.GetProperty("uniformId").GetInt32();
        int trouserUniformId = all.EnumerateArray().Single(u => u.GetProperty("uniformTypeId").GetInt32() == trouser).GetProperty("uniformId").GetInt32();
        var detail = await Body($"{url}/{trouserUniformId}");
        Assert.Equal(("Female", "M"), (detail.GetProperty("gender").GetString(), detail.GetProperty("uniformSize").GetString()));
        // The drop-down names a uniform as type, size and color joined by " - ", giving "Shirt
        // 1a2b3c4d - L - Blue" for a run of "1a2b3c4d", and filters by gender.
        Assert.Equal($"{Name("Shirt")} - L - Blue", (await Body($"{url}/DropDown/Male")).Single("uniformId", blueId.ToString())
            .GetProperty("uniformName").GetString());
        // The female trouser must not be in the male drop-down.
        Assert.False(HasId(await Body($"{url}/DropDown/Male"), "uniformId", trouserUniformId));

        // The update switches the trouser uniform to male and changes its size and color.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { uniformId = trouserUniformId, uniformTypeId = trouser, gender = "Male", uniformSize = "S", uniformColor = "Black" }))).Status);
        Assert.Equal($"{Name("Trouser")} - S - Black", (await Body($"{url}/DropDown/Male")).Single("uniformId", trouserUniformId.ToString())
            .GetProperty("uniformName").GetString());
        // After the switch, the uniform leaves the female drop-down.
        Assert.False(HasId(await Body($"{url}/DropDown/Female"), "uniformId", trouserUniformId));

        Assert.Equal(1, (await Result(_client.DeleteAsync($"{url}/{trouserUniformId}"))).Status);
        Assert.False(HasId(await Body($"{url}/List"), "uniformId", trouserUniformId));
        // A uniform needs a gender: the refused insert comes back as status 3 with the database's message.
        var (status, message) = await Result(_client.PostJson(url, new { uniformTypeId = shirt }));
        Assert.Equal(3, status);
        // The message body is the database's error text, which names the missing column.
        Assert.Contains("Gender", message.GetString());
        // Cleanup ignores the status.
        await Result(_client.DeleteAsync($"{url}/{blueId}"));
    }

    [Fact]
    public async Task ProfessionalTaxSlabsOfAState()
    {
        const string url = "/api/ProfessionalTaxSlab";
        // Country, states and financial year are inserted directly; each state points to the
        // country.
        int country = Db.Insert($"INSERT INTO Country (CountryName) VALUES ('{Name("India")}')");
        int bengal = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('{Name("West Bengal")}', {country})");
        int maharashtra = Db.Insert($"INSERT INTO State (StateName, CountryId) VALUES ('{Name("Maharashtra")}', {country})");
        int year = Db.Insert($"INSERT INTO FinancialYear (FinancialYear) VALUES ('{Name("2024-25")}')");
        // Only the first slab is given a month, which later tells the two slabs apart.
        await Post(url, new { financialYearId = year, financialMonth = "April", stateId = bengal, salaryFrom = 10001, salaryTo = 15000, taxAmount = 110, userId = 1 });
        await Post(url, new { financialYearId = year, stateId = bengal, salaryFrom = 15001, salaryTo = 2500000, taxAmount = 1300 });

        // The list spans every state, so only this test's state is kept.
        var mine = (await _client.GetJson(url)).EnumerateArray().Where(s => s.GetProperty("stateId").GetInt32() == bengal).ToList();
        Assert.Equal(2, mine.Count);
        // The list gives the amounts as text: 15001 becomes "15,001".
        var top = mine.Single(s => s.GetProperty("salaryFroms").GetString() == "15,001");
        // The list gives the amounts as text, grouped the Indian way, with the names of year, state and country.
        Assert.Equal(("25,00,000", "1,300"), (top.GetProperty("salaryTos").GetString(), top.GetProperty("taxAmounts").GetString()));
        // The list joins the financial year's text and the names of state and country.
        Assert.Equal((Name("2024-25"), Name("West Bengal"), Name("India")), (top.GetProperty("financialYear").GetString(),
            top.GetProperty("stateName").GetString(), top.GetProperty("countryName").GetString()));
        int topId = top.GetProperty("ptaxSlabId").GetInt32();
        // Only the low slab has a month, so it is found by that.
        int lowId = mine.Single(s => s.GetProperty("financialMonth").GetString() == "April").GetProperty("ptaxSlabId").GetInt32();
        var detail = await _client.GetJson($"{url}/{topId}");
        // The single-row read gives plain numbers and also the country id reached through the
        // state.
        Assert.Equal((year, 15001, 2500000, 1300, country), (detail.GetProperty("financialYearId").GetInt32(), detail.GetProperty("salaryFrom").GetInt32(),
            detail.GetProperty("salaryTo").GetInt32(), detail.GetProperty("taxAmount").GetInt32(), detail.GetProperty("countryId").GetInt32()));
        // The drop-down for a state is compared as an ordered sequence of "from - to : tax"
        // strings without digit grouping, low slab first.
        Assert.Equal(new[] { (lowId, "10001 - 15000 : 110"), (topId, "15001 - 2500000 : 1300") },
            (await _client.GetJson($"{url}/DropDown/{bengal}")).EnumerateArray()
            .Select(s => (s.GetProperty("ptaxSlabId").GetInt32(), s.GetProperty("ptaxSlab").GetString())));

        // Reposting with the top slab's id moves it to the other state and changes its range and
        // tax.
        await Post(url, new { ptaxSlabId = topId, financialYearId = year, stateId = maharashtra, salaryFrom = 15001, salaryTo = 25000, taxAmount = 150 });
        Assert.Equal(150, (await _client.GetJson($"{url}/{topId}")).GetProperty("taxAmount").GetInt32());
        Assert.Equal(topId, (await _client.GetJson($"{url}/DropDown/{maharashtra}")).Single("ptaxSlab", "15001 - 25000 : 150").GetProperty("ptaxSlabId").GetInt32());
        // The first state now keeps only the low slab.
        Assert.Equal(1, (await _client.GetJson($"{url}/DropDown/{bengal}")).GetArrayLength());

        await Delete($"{url}/{topId}");
        Assert.False(HasId(await _client.GetJson(url), "ptaxSlabId", topId));
        // An unknown slab comes back empty.
        Assert.Equal(0, (await _client.GetJson($"{url}/{topId}")).GetProperty("ptaxSlabId").GetInt32());
        // Cleanup of the low slab.
        await Delete($"{url}/{lowId}");
    }

    [Fact]
    public async Task RolesWithUniqueNames()
    {
        const string url = "/api/Role";
        // Role calls go through Result, and a success is status 1.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { roleName = Name("Admin"), userId = 1 }))).Status);
        Assert.Equal(1, (await Result(_client.PostJson(url, new { roleName = Name("Supervisor") }))).Status);

        var all = await Body($"{url}/List");
        int adminId = all.Single("roleName", Name("Admin")).GetProperty("roleId").GetInt32();
        int supervisorId = all.Single("roleName", Name("Supervisor")).GetProperty("roleId").GetInt32();
        Assert.Equal(Name("Supervisor"), (await Body($"{url}/{supervisorId}")).GetProperty("roleName").GetString());

        // A second role of the same name, new or renamed, is refused (status 3, the database's message).
        var (status, message) = await Result(_client.PostJson(url, new { roleName = Name("Admin") }));
        Assert.Equal(3, status);
        // The message is the database's duplicate-key text.
        Assert.Contains("Duplicate", message.GetString());
        // Renaming another role to a taken name is refused as well, and the row keeps its old
        // name.
        Assert.Equal(3, (await Result(_client.PostJson(url, new { roleId = supervisorId, roleName = Name("Admin") }))).Status);
        Assert.Equal(Name("Supervisor"), (await Body($"{url}/{supervisorId}")).GetProperty("roleName").GetString());

        // A rename to a free name succeeds and keeps the id.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { roleId = supervisorId, roleName = Name("Manager") }))).Status);
        Assert.Equal(supervisorId, (await Body($"{url}/DropDown")).Single("roleName", Name("Manager")).GetProperty("roleId").GetInt32());

        Assert.Equal(1, (await Result(_client.DeleteAsync($"{url}/{supervisorId}"))).Status);
        Assert.False(HasId(await Body($"{url}/List"), "roleId", supervisorId));
        // A GET for a deleted role answers with status 2 instead of 1.
        Assert.Equal(2, (await Result(_client.GetAsync($"{url}/{supervisorId}"))).Status);
        // Cleanup ignores the status.
        await Result(_client.DeleteAsync($"{url}/{adminId}"));
    }

    [Fact]
    public async Task RoleWiseMenusNameTheSeededMenusTheyGive()
    {
        const string url = "/api/RoleWiseMenu";
        // The company is inserted directly and the roles are created through the API.
        int company = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('{Name("Works")}')");
        int admin = await Jobs.AddRole(_client, Name("Admin"));
        int supervisor = await Jobs.AddRole(_client, Name("Supervisor"));
        // Menus are given as comma-separated ids in one text field.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { companyId = company, roleId = admin, menuIds = "1,2,3,12", userId = 1 }))).Status);
        // The supervisor's ids come with a space and out of order.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { companyId = company, roleId = supervisor, menuIds = "7, 1" }))).Status);

        // Both rows belong to this test's new company, so the list holds exactly two.
        var list = await Body($"{url}/List/{company}");
        Assert.Equal(2, list.GetArrayLength());
        var adminMenus = list.Single("roleId", admin.ToString());
        // menuIds comes back exactly as sent, joined with the role and company names.
        Assert.Equal(("1,2,3,12", Name("Admin"), Name("Works")), (adminMenus.GetProperty("menuIds").GetString(),
            adminMenus.GetProperty("roleName").GetString(), adminMenus.GetProperty("companyName").GetString()));
        // The names of the menus, in their display order.
        Assert.Equal("Dashboard, Masters, Company, Users and Roles", adminMenus.GetProperty("menuName").GetString());
        // Each role's menu row has its own id, separate from the role id.
        int supervisorRow = list.Single("roleId", supervisor.ToString()).GetProperty("id").GetInt32();
        var detail = await Body($"{url}/{supervisorRow}");
        // The stored text keeps its space and order, while the space does not stop id 1 from
        // resolving to its menu name.
        Assert.Equal(("7, 1", "Dashboard, Employees"), (detail.GetProperty("menuIds").GetString(), detail.GetProperty("menuName").GetString()));
        // Looks up the one row for a company and role through query-string parameters.
        var menus = await Body($"{url}/CompanyRoleWiseMenu?companyId={company}&roleId={supervisor}");
        Assert.Equal("Dashboard, Employees", Assert.Single(menus.EnumerateArray()).GetProperty("menuName").GetString());

        // A role has one row of menus in a company.
        Assert.Equal(3, (await Result(_client.PostJson(url, new { companyId = company, roleId = supervisor, menuIds = "9" }))).Status);
        // Posting with the row's id replaces its menus instead.
        Assert.Equal(1, (await Result(_client.PostJson(url, new { id = supervisorRow, companyId = company, roleId = supervisor, menuIds = "8,9" }))).Status);
        menus = await Body($"{url}/CompanyRoleWiseMenu?companyId={company}&roleId={supervisor}");
        // Reading the row again shows the new ids and the menu names they resolve to.
        Assert.Equal(("8,9", "Work Orders, Payroll"), (menus[0].GetProperty("menuIds").GetString(), menus[0].GetProperty("menuName").GetString()));

        Assert.Equal(1, (await Result(_client.DeleteAsync($"{url}/{supervisorRow}"))).Status);
        Assert.False(HasId(await Body($"{url}/List/{company}"), "id", supervisorRow));
        // After delete, the company and role lookup returns an empty list.
        Assert.Empty((await Body($"{url}/CompanyRoleWiseMenu?companyId={company}&roleId={supervisor}")).EnumerateArray());
    }
}
