using System.Globalization;
using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class EmployeesTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public EmployeesTests(ApiFactory factory) => _client = factory.CreateClient();

    // A company of its own with a designation, places, two sites, a party and a work order, so that each test
    // finds its own rows by company or work order. Rows of tables that no job writes are put in directly; the
    // employee category, party and work order through their jobs.
    record World(int Company, int Designation, int Department, int NatureOfWork, int Category, int State,
        int District, int City, int Site, int OtherSite, int Party, int WorkOrder, string Tag);

    async Task<World> NewWorld()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        var ids = Db.Scalar($"""
            INSERT INTO Company (CompanyName) VALUES ('Company {tag}'); SET @company = LAST_INSERT_ID();
            INSERT INTO Department (DepartmentName) VALUES ('Security {tag}'); SET @department = LAST_INSERT_ID();
            INSERT INTO Designation (DesignationName, DepartmentId) VALUES ('Guard {tag}', @department);
            SET @designation = LAST_INSERT_ID();
            INSERT INTO NatureOfWork (NatureOfWork) VALUES ('Skilled {tag}'); SET @nature = LAST_INSERT_ID();
            INSERT INTO Country (CountryName) VALUES ('Country {tag}'); SET @country = LAST_INSERT_ID();
            INSERT INTO State (StateName, CountryId) VALUES ('State {tag}', @country); SET @state = LAST_INSERT_ID();
            INSERT INTO District (DistrictName, StateId) VALUES ('District {tag}', @state); SET @district = LAST_INSERT_ID();
            INSERT INTO City (CityName, StateId) VALUES ('City {tag}', @state); SET @city = LAST_INSERT_ID();
            INSERT INTO Site (SiteName, CompanyId) VALUES ('North {tag}', @company); SET @site = LAST_INSERT_ID();
            INSERT INTO Site (SiteName, CompanyId) VALUES ('South {tag}', @company); SET @other = LAST_INSERT_ID();
            SELECT CONCAT_WS(',', @company, @designation, @department, @nature, @state, @district, @city, @site, @other);
            """).Split(',').Select(int.Parse).ToArray();
        int company = ids[0], department = ids[2], district = ids[5], site = ids[7];
        int category = await Jobs.AddEmployeeCategory(_client, $"Field {tag}", department);
        int party = await Jobs.AddParty(_client, $"Party {tag}", "Client", company, district);
        int workOrder = await Jobs.AddWorkOrder(_client, company, party, site, $"WO {tag}", "2024-01-01", "2024-01-01", "2030-12-31");
        return new World(company, ids[1], department, ids[3], category, ids[4], district, ids[6], site, ids[8], party,
            workOrder, tag);
    }

    static object EmployeeBody(World w, string code, string firstName, int? companyId, int employeeId = 0,
        int addressId = 0, int pincode = 711101) => new
    {
        employeeId, addressId, employeeCode = code, firstName, lastName = "Das", siteId = w.Site,
        employeeStatus = "Active", designationId = w.Designation, gender = "Male", dateOfBirth = "1990-05-04",
        contactNo = "9800000000", emailId = $"{code}@example.com", aadharNo = 123456789012L,
        universalAccountNumber = "100200300400", bankAccountNumber = "12345678901234",
        esiStartDate = "2020-01-01", epfStartDate = "2020-02-01", dateOfJoining = "2021-03-01", companyId,
        employeeCategoryId = w.Category, departmentId = w.Department, natureOfWorkId = w.NatureOfWork,
        permanentAddress1 = "12 Lake Road", permanentDistrictId = w.District, permanentCityId = w.City,
        permanentPincode = pincode, sameAsPermanentAddress = true,
    };

    async Task<JsonElement> CompanyEmployees(int companyId)
    {
        var result = await _client.GetJson($"/api/Employee/List/{companyId}");
        Assert.Equal(1, result.GetProperty("statusCode").GetInt32());
        return result.GetProperty("messageBody");
    }

    // Puts in an employee of the world's company and gives its id.
    Task<int> NewEmployee(World w, string code, string firstName) =>
        Jobs.AddEmployee(_client, w.Company, code, EmployeeBody(w, code, firstName, w.Company));

    static int Id(JsonElement row, string property) => row.GetProperty(property).GetInt32();

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEmployees()
    {
        var w = await NewWorld();
        int raviId = await NewEmployee(w, $"E1-{w.Tag}", "Ravi");
        await NewEmployee(w, $"E2-{w.Tag}", "Mina");

        var list = await CompanyEmployees(w.Company);
        Assert.Equal(2, list.GetArrayLength());
        var ravi = list.Single("employeeId", raviId.ToString());
        Assert.Equal("Ravi Das", ravi.GetProperty("employeeName").GetString());
        Assert.Equal($"Guard {w.Tag}", ravi.GetProperty("designationName").GetString());
        Assert.Equal($"Field {w.Tag}", ravi.GetProperty("employeeCategoryName").GetString());
        Assert.Equal($"Company {w.Tag}", ravi.GetProperty("companyName").GetString());
        Assert.Equal("1990-05-04", ravi.GetProperty("dateOfBirthString").GetString());
        // State and country follow from the permanent district.
        Assert.Equal(w.State, Id(ravi, "permanentStateId"));
        Assert.Equal($"Country {w.Tag}", ravi.GetProperty("permanentCountry").GetString());
        int addressId = Id(ravi, "addressId");

        var detail = await _client.GetJson($"/api/Employee/EmployeeDetail/{raviId}");
        Assert.Equal(1, detail.GetProperty("status").GetInt32());
        Assert.Equal($"District {w.Tag}", detail.GetProperty("data").GetProperty("permanentDistrict").GetString());
        Assert.Equal(123456789012L, detail.GetProperty("data").GetProperty("aadharNo").GetInt64());

        var profile = (await _client.GetJson($"/api/Employee/Profile/{raviId}")).GetProperty("data");
        Assert.Equal(raviId, Id(profile.EnumerateArray().Single(), "employeeId"));
        Assert.Equal("100200300400", profile[0].GetProperty("universalAccountNumber").GetString());
        Assert.Equal($"North {w.Tag}", profile[0].GetProperty("siteName").GetString());

        (await _client.PostJson("/api/Employee",
            EmployeeBody(w, $"E1-{w.Tag}", "Ravindra", w.Company, raviId, addressId, 711202))).EnsureSuccessStatusCode();
        var updated = (await _client.GetJson($"/api/Employee/EmployeeDetail/{raviId}")).GetProperty("data");
        Assert.Equal("Ravindra", updated.GetProperty("firstName").GetString());
        Assert.Equal(711202, updated.GetProperty("permanentPincode").GetInt32());

        (await _client.DeleteAsync($"/api/Employee/{raviId}/{addressId}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await CompanyEmployees(w.Company)).EnumerateArray(), e => Id(e, "employeeId") == raviId);

        // The table needs a first name: the insert fails and nothing is added.
        var noName = await _client.PostJson("/api/Employee", EmployeeBody(w, $"E3-{w.Tag}", null!, w.Company));
        Assert.Equal(HttpStatusCode.InternalServerError, noName.StatusCode);
        Assert.Equal(1, (await CompanyEmployees(w.Company)).GetArrayLength());

        // An employee without ESI and EPF start dates has a profile too.
        var noEsi = JsonSerializer.SerializeToNode(EmployeeBody(w, $"E4-{w.Tag}", "Asha", w.Company))!.AsObject();
        noEsi.Remove("esiStartDate");
        noEsi.Remove("epfStartDate");
        int ashaId = await Jobs.AddEmployee(_client, w.Company, $"E4-{w.Tag}", noEsi);
        var asha = (await _client.GetJson($"/api/Employee/Profile/{ashaId}")).GetProperty("data")[0];
        Assert.Equal(JsonValueKind.Null, asha.GetProperty("esiStartDate").ValueKind);
    }

    [Fact]
    public async Task InsertsListsAndDeletesEmployeeDocuments()
    {
        var w = await NewWorld();
        int employeeId = await NewEmployee(w, $"D1-{w.Tag}", "Asha");
        int aadhaar = await Jobs.AddDocumentType(_client, $"Aadhaar {w.Tag}");
        int pan = await Jobs.AddDocumentType(_client, $"PAN {w.Tag}");
        const string url = "/api/EmployeeDocument";
        (await _client.PostJson(url, new { employeeId, documentTypeId = aadhaar, documentUrl = "/docs/aadhaar.pdf" })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { employeeId, documentTypeId = pan, documentUrl = "/docs/pan.pdf" })).EnsureSuccessStatusCode();

        var documents = await _client.GetJson($"{url}/{employeeId}");
        Assert.Equal(2, documents.GetArrayLength());
        var aadhaarRow = documents.Single("documentTypeName", $"Aadhaar {w.Tag}");
        Assert.Equal("/docs/aadhaar.pdf", aadhaarRow.GetProperty("documentUrl").GetString());
        Assert.Equal("Asha Das", aadhaarRow.GetProperty("employeeName").GetString());
        int panDocumentId = Id(documents.Single("documentTypeName", $"PAN {w.Tag}"), "employeeDocumentId");

        var detail = await _client.GetJson($"{url}/Detail/{panDocumentId}");
        Assert.Equal(pan, Id(detail, "documentTypeId"));
        Assert.Equal("/docs/pan.pdf", detail.GetProperty("documentUrl").GetString());

        (await _client.DeleteAsync($"{url}/{panDocumentId}")).EnsureSuccessStatusCode();
        Assert.Equal(aadhaar, Id((await _client.GetJson($"{url}/{employeeId}")).EnumerateArray().Single(), "documentTypeId"));

        // A document needs its file: the insert fails.
        var noFile = await _client.PostJson(url, new { employeeId, documentTypeId = pan });
        Assert.Equal(HttpStatusCode.InternalServerError, noFile.StatusCode);
        Assert.Equal(1, (await _client.GetJson($"{url}/{employeeId}")).GetArrayLength());
    }

    static object Allocation(World w, int employeeId, int siteId, string fromDate, string? toDate, string shift = "Day",
        int allocationId = 0) => new
    {
        allocationId, companyId = w.Company, employeeId, siteId, workOrderId = w.WorkOrder,
        designationId = w.Designation, shift, fromDate, toDate,
    };

    static string Today(int days = 0) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEmployeeAllocations()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"A1-{w.Tag}", "Ravi");
        int mina = await NewEmployee(w, $"A2-{w.Tag}", "Mina");
        const string url = "/api/EmployeeAllocation";
        (await _client.PostJson(url, new[]
        {
            Allocation(w, ravi, w.Site, "2024-01-01", "2024-06-30"),
            Allocation(w, mina, w.OtherSite, Today(), null, "Night"),
        })).EnsureSuccessStatusCode();

        var list = await _client.GetJson($"{url}/List/{w.Company}");
        Assert.Equal(2, list.GetArrayLength());
        var raviRow = list.Single("employeeId", ravi.ToString());
        Assert.Equal("Ravi Das", raviRow.GetProperty("employeeName").GetString());
        Assert.Equal($"North {w.Tag}", raviRow.GetProperty("siteName").GetString());
        Assert.Equal($"WO {w.Tag}", raviRow.GetProperty("workOrderNo").GetString());
        Assert.Equal($"Party {w.Tag}", raviRow.GetProperty("partyName").GetString());
        Assert.Equal($"Guard {w.Tag}", raviRow.GetProperty("designationName").GetString());
        Assert.Equal("2024-06-30", raviRow.GetProperty("toDateString").GetString());
        int raviAllocation = Id(raviRow, "allocationId");

        var detail = await _client.GetJson($"{url}/{raviAllocation}");
        Assert.Equal(w.Site, Id(detail, "siteId"));
        Assert.Equal("Day", detail.GetProperty("shift").GetString());

        // Only the allocations that hold today are the site's allocated employees.
        var south = await _client.GetJson($"{url}/AllocatedEmployeeList/{w.OtherSite}");
        Assert.Equal(mina, Id(south.EnumerateArray().Single(), "employeeId"));
        Assert.Empty((await _client.GetJson($"{url}/AllocatedEmployeeList/{w.Site}")).EnumerateArray());

        (await _client.PostJson(url, new[]
        {
            Allocation(w, ravi, w.Site, "2024-01-01", "2024-09-30", "Night", raviAllocation),
        })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"{url}/{raviAllocation}");
        Assert.Equal("Night", updated.GetProperty("shift").GetString());
        Assert.Equal(new DateTime(2024, 9, 30), updated.GetProperty("toDate").GetDateTime());

        (await _client.DeleteAsync($"{url}/{raviAllocation}")).EnsureSuccessStatusCode();
        Assert.Equal(mina, Id((await _client.GetJson($"{url}/List/{w.Company}")).EnumerateArray().Single(), "employeeId"));

        // An unknown allocation gives an empty one.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{int.MaxValue}"), "allocationId"));
    }

    [Fact]
    public async Task AllocationReportShowsRequisitionAndTransfersOfTheWorkOrder()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"R1-{w.Tag}", "Ravi");
        int mina = await NewEmployee(w, $"R2-{w.Tag}", "Mina");
        Db.Exec($"INSERT INTO WorkOrderManpowerRequisition (WorkOrderId, DesignationId, NumberOfEmployees) VALUES ({w.WorkOrder}, {w.Designation}, 7)");
        (await _client.PostJson("/api/EmployeeAllocation", new[]
        {
            Allocation(w, ravi, w.Site, "2024-01-01", "2024-06-30"),
            Allocation(w, ravi, w.OtherSite, "2024-07-01", null),
            Allocation(w, mina, w.Site, "2024-03-01", null),
        })).EnsureSuccessStatusCode();

        string url = $"/api/EmployeeAllocationReport/EmployeeAllocationReport/{w.WorkOrder}";
        var report = await _client.GetJson($"{url}?designationId={w.Designation}");
        Assert.Equal(1, report.GetProperty("statusCode").GetInt32());
        var rows = report.GetProperty("messageBody");
        Assert.Equal(3, rows.GetArrayLength());
        Assert.All(rows.EnumerateArray(), r => Assert.Equal(7, Id(r, "numberOfEmployees")));

        // Ravi's move from the north site to the south site is a transfer; first postings are not.
        var moved = rows.Single("fromDateString", "2024-07-01");
        Assert.Equal($"North {w.Tag}", moved.GetProperty("transferFromSite").GetString());
        Assert.Equal($"South {w.Tag}", moved.GetProperty("transferToSite").GetString());
        Assert.Equal("2024-07-01", moved.GetProperty("transferDateString").GetString());
        Assert.Equal("", rows.Single("fromDateString", "2024-03-01").GetProperty("transferFromSite").GetString());

        // Designation 0 means any designation; another designation has none of these allocations.
        Assert.Equal(3, (await _client.GetJson(url)).GetProperty("messageBody").GetArrayLength());
        Assert.Empty((await _client.GetJson($"{url}?designationId={int.MaxValue}")).GetProperty("messageBody").EnumerateArray());
    }

    static object Attendance(World w, int employeeId, int month, int year, decimal attendedDays,
        decimal? paidLeaveTaken = null, decimal weeklyOffDays = 4, decimal? overtimeHours = null, int attendanceId = 0) => new
    {
        attendanceId, companyId = w.Company, partyId = w.Party, siteId = w.Site, workOrderId = w.WorkOrder, employeeId,
        payType = "Monthly", attendanceMonth = month, attendanceYear = year, attendedDays, paidLeaveTaken,
        weeklyOffDays, overtimeHours,
    };

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEmployeeAttendance()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"T1-{w.Tag}", "Ravi");
        int mina = await NewEmployee(w, $"T2-{w.Tag}", "Mina");
        const string url = "/api/EmployeeAttendance";
        (await _client.PostJson(url, new[]
        {
            Attendance(w, ravi, 8, 2024, 24, paidLeaveTaken: 1, overtimeHours: 6.5m),
            Attendance(w, mina, 8, 2024, 20),
        })).EnsureSuccessStatusCode();

        var list = await _client.GetJson($"{url}/List/{w.Company}");
        Assert.Equal(2, list.GetArrayLength());
        var raviRow = list.Single("employeeId", ravi.ToString());
        Assert.Equal("Ravi Das", raviRow.GetProperty("employeeName").GetString());
        Assert.Equal($"WO {w.Tag}", raviRow.GetProperty("workOrderNo").GetString());
        Assert.Equal($"Party {w.Tag}", raviRow.GetProperty("partyName").GetString());
        Assert.Equal($"Guard {w.Tag}", raviRow.GetProperty("designationName").GetString());
        Assert.Equal(6.5m, raviRow.GetProperty("overtimeHours").GetDecimal());
        Assert.False(raviRow.GetProperty("salaryProcessed").GetBoolean());
        // August has 31 days: 31 - 24 attended - 1 leave - 4 weekly off.
        Assert.Equal(2m, raviRow.GetProperty("absentDays").GetDecimal());
        int minaAttendance = Id(list.Single("employeeId", mina.ToString()), "attendanceId");

        var detail = await _client.GetJson($"{url}/{minaAttendance}");
        Assert.Equal(20m, detail.GetProperty("attendedDays").GetDecimal());
        Assert.Equal("Mina Das", detail.GetProperty("employeeName").GetString());

        (await _client.PostJson(url, new[] { Attendance(w, mina, 8, 2024, 22, paidLeaveTaken: 2, attendanceId: minaAttendance) }))
            .EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"{url}/{minaAttendance}");
        Assert.Equal(22m, updated.GetProperty("attendedDays").GetDecimal());
        Assert.Equal(2m, updated.GetProperty("paidLeaveTaken").GetDecimal());

        (await _client.DeleteAsync($"{url}/{minaAttendance}")).EnsureSuccessStatusCode();
        Assert.Equal(ravi, Id((await _client.GetJson($"{url}/List/{w.Company}")).EnumerateArray().Single(), "employeeId"));

        // An unknown attendance gives an empty one.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{int.MaxValue}"), "attendanceId"));
    }

    [Fact]
    public async Task AttendanceReportNumbersTheWorkOrdersAttendanceOfTheMonthsAsked()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"S1-{w.Tag}", "Ravi");
        int mina = await NewEmployee(w, $"S2-{w.Tag}", "Mina");
        (await _client.PostJson("/api/EmployeeAttendance", new[]
        {
            Attendance(w, ravi, 7, 2024, 25),
            Attendance(w, ravi, 8, 2024, 24, paidLeaveTaken: 1, overtimeHours: 6.5m),
            Attendance(w, mina, 8, 2024, 20),
            Attendance(w, mina, 10, 2024, 26),
        })).EnsureSuccessStatusCode();

        // Every day of a month inside the dates counts: mid-July to early September gives July and August.
        var report = await _client.GetJson(
            $"/api/EmployeeAttendanceReport/EmployeeAttendanceReport?workOrderId={w.WorkOrder}&fromDate=2024-07-15&toDate=2024-09-05");
        Assert.Equal(1, report.GetProperty("statusCode").GetInt32());
        var rows = report.GetProperty("messageBody").EnumerateArray().ToList();
        Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => Id(r, "srlNo")));
        Assert.Equal(new[] { 7, 8, 8 }, rows.Select(r => Id(r, "attendanceMonth")));
        var minaAugust = rows.Single(r => Id(r, "employeeId") == mina);
        Assert.Equal($"S2-{w.Tag}", minaAugust.GetProperty("employeeCode").GetString());
        Assert.Equal(0m, minaAugust.GetProperty("paidLeaveTaken").GetDecimal());
        Assert.Equal(0m, minaAugust.GetProperty("overtimeHours").GetDecimal());
        Assert.Equal(7m, minaAugust.GetProperty("absentDays").GetDecimal());
        Assert.False(minaAugust.GetProperty("locked").GetBoolean());
    }

    [Fact]
    public async Task TemporaryEmployeesJoinACompanyAndUnallocatedOnesAreInTheDatabank()
    {
        var w = await NewWorld();
        string tempCode = $"TMP-{w.Tag}";
        (await _client.PostJson("/api/Employee", EmployeeBody(w, tempCode, "Tina", null))).EnsureSuccessStatusCode();
        var temporary = (await _client.GetJson("/api/Employee/EmployeeTemporaryList")).Single("employeeCode", tempCode);
        int tina = Id(temporary, "employeeId");
        Assert.Empty((await _client.GetJson($"/api/Employee/EmployeeDdl/{w.Company}")).EnumerateArray());

        (await _client.PostJson("/api/Employee/TempStatusUpdate", new { employeeId = tina, companyId = w.Company })).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await _client.GetJson("/api/Employee/EmployeeTemporaryList")).EnumerateArray(),
            e => Id(e, "employeeId") == tina);
        var companyWise = (await _client.GetJson($"/api/Employee/EmployeeDdl/{w.Company}")).EnumerateArray().Single();
        Assert.Equal(tina, Id(companyWise, "employeeId"));
        Assert.Equal(tempCode, companyWise.GetProperty("empCode").GetString());
        Assert.Equal($"{tempCode} - Tina Das", companyWise.GetProperty("empName").GetString());

        // Allocated today, Ravi leaves the databank; Tina stays in it.
        int ravi = await NewEmployee(w, $"B1-{w.Tag}", "Ravi");
        (await _client.PostJson("/api/EmployeeAllocation", new[] { Allocation(w, ravi, w.Site, Today(-1), Today(1)) }))
            .EnsureSuccessStatusCode();
        var databank = await _client.GetJson($"/api/Employee/DatabankEmployeeDdl/{w.Company}/{w.Designation}");
        var only = databank.EnumerateArray().Single();
        Assert.Equal(tina, Id(only, "employeeId"));
        Assert.Equal($"Guard {w.Tag}", only.GetProperty("designationName").GetString());
        Assert.Empty((await _client.GetJson($"/api/Employee/DatabankEmployeeDdl/{w.Company}/{int.MaxValue}")).EnumerateArray());
    }

    [Fact]
    public async Task AllocatedEmployeeDropDownsFollowTheAllocationsAndAttendance()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"M1-{w.Tag}", "Ravi");
        int mina = await NewEmployee(w, $"M2-{w.Tag}", "Mina");
        (await _client.PostJson("/api/EmployeeAllocation", new[]
        {
            Allocation(w, ravi, w.Site, "2024-01-01", "2024-06-30"),
            Allocation(w, mina, w.Site, "2024-03-01", null),
        })).EnsureSuccessStatusCode();

        // The work order's service terms (no job writes them) give the pay type.
        Db.Exec($"INSERT INTO WorkOrderService (WorkOrderId, PayType) VALUES ({w.WorkOrder}, 'Daily')");
        async Task<List<JsonElement>> Allocated(int month) => (await _client.GetJson(
                $"/api/Employee/AllocatedEmployeeDdl?workOrderId={w.WorkOrder}&companyId={w.Company}&designationId={w.Designation}&attendanceMonth={month}&attendanceYear=2024"))
            .EnumerateArray().ToList();
        Assert.Equal(new[] { ravi }, (await Allocated(2)).Select(e => Id(e, "employeeId")));
        var july = (await Allocated(7)).Single();
        Assert.Equal(mina, Id(july, "employeeId"));
        Assert.Equal("Daily", july.GetProperty("payType").GetString());
        var active = await _client.GetJson($"/api/Employee/WorkOrderWiseActiveEmployeeEmployeeDdl?workOrderId={w.WorkOrder}&month=4&year=2024");
        Assert.Equal(new[] { ravi, mina }.Order(), active.EnumerateArray().Select(e => Id(e, "employeeId")).Order());

        // The muster roll (no job writes it) gives the day's and the month's days; the attendance job gives its own.
        Db.Exec($"""
            INSERT INTO MusterRoll (CompanyId, PartyId, SiteId, WorkOrderId, EmployeeId, AttendanceStatus, OvertimeHours, AttendanceDate)
            VALUES ({w.Company}, {w.Party}, {w.Site}, {w.WorkOrder}, {mina}, 'Present', 2, '2024-03-05'),
                   ({w.Company}, {w.Party}, {w.Site}, {w.WorkOrder}, {mina}, 'Present', 1.5, '2024-03-06'),
                   ({w.Company}, {w.Party}, {w.Site}, {w.WorkOrder}, {mina}, 'WeeklyOff', NULL, '2024-03-07')
            """);
        var day = await _client.GetJson($"/api/Employee/AllocatedEmployeeDdlForMusterRoll/{w.WorkOrder}?attendanceDate=2024-03-05");
        Assert.Equal(1m, day.Single("employeeId", mina.ToString()).GetProperty("present").GetDecimal());
        Assert.Equal(2m, day.Single("employeeId", mina.ToString()).GetProperty("otHours").GetDecimal());
        Assert.Equal(0m, day.Single("employeeId", ravi.ToString()).GetProperty("present").GetDecimal());

        (await _client.PostJson("/api/EmployeeAttendance", new[] { Attendance(w, mina, 3, 2024, 25, overtimeHours: 4) }))
            .EnsureSuccessStatusCode();
        string attendanceUrl = $"?workOrderId={w.WorkOrder}&attendanceMonth=3&attendanceYear=2024";
        var fromMusterRoll = (await _client.GetJson($"/api/Employee/AllocatedEmployeeDdlForEmployeeAttendance/MusterRoll{attendanceUrl}"))
            .Single("employeeId", mina.ToString());
        Assert.Equal(2m, decimal.Parse(fromMusterRoll.GetProperty("daysAttended").GetString()!, CultureInfo.InvariantCulture));
        Assert.Equal(1m, fromMusterRoll.GetProperty("weeklyOffDays").GetDecimal());
        Assert.Equal(3.5m, fromMusterRoll.GetProperty("overtimeHours").GetDecimal());
        var kept = (await _client.GetJson($"/api/Employee/AllocatedEmployeeDdlForEmployeeAttendance/Monthly{attendanceUrl}"))
            .Single("employeeId", mina.ToString());
        Assert.Equal(25m, decimal.Parse(kept.GetProperty("daysAttended").GetString()!, CultureInfo.InvariantCulture));
        Assert.Equal(4m, kept.GetProperty("overtimeHours").GetDecimal());
        Assert.Equal("Monthly", kept.GetProperty("payType").GetString());
    }

    // Works the employee's months of 2024 out on the world's work order, under an earning of its own, as salaries
    // are made: that records the advances' and fines' instalments.
    async Task WorkOut(World w, int employeeId, params int[] months)
    {
        (await _client.PostJson("/api/EmployeeEarning", new { companyId = w.Company, employeeId, workOrderId = w.WorkOrder, basicRate = 0m, effectiveDate = "2024-01-01" }))
            .EnsureSuccessStatusCode();
        int earning = Id((await _client.GetJson($"/api/EmployeeEarning/List/{w.Company}")).Single("employeeId", employeeId.ToString()), "earningId");
        foreach (int month in months)
            (await _client.GetAsync($"/api/EmployeeEarningDetail/EarningCalculation/{employeeId}/{month}/2024/{earning}/{w.WorkOrder}")).EnsureSuccessStatusCode();
    }

    static object Advance(World w, int employeeId, decimal advanceAmount, string purposeOfAdvance,
        int employeeAdvanceId = 0) => new
    {
        employeeAdvanceId, partyId = w.Party, siteId = w.Site, workOrderId = w.WorkOrder, employeeId, advanceAmount,
        noOfInstallments = 5, issueDate = "2024-08-10", remainingAmount = advanceAmount, purposeOfAdvance,
        monthOfDeductions = "9,10", yearOfDeduction = 2024,
    };

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEmployeeAdvances()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"V1-{w.Tag}", "Ravi");
        const string url = "/api/EmployeeAdvance";
        (await _client.PostJson(url, Advance(w, ravi, 5000, "Medical"))).EnsureSuccessStatusCode();
        (await _client.PostJson(url, Advance(w, ravi, 1200.5m, "Travel"))).EnsureSuccessStatusCode();

        // The company's advances are those on its work orders.
        var list = await _client.GetJson($"{url}/List/{w.Company}");
        Assert.Equal(2, list.GetArrayLength());
        var medical = list.Single("purposeOfAdvance", "Medical");
        Assert.Equal(5000m, medical.GetProperty("advanceAmount").GetDecimal());
        Assert.Equal("2024-08-10", medical.GetProperty("issueDateString").GetString());
        Assert.Equal("Ravi Das", medical.GetProperty("employeeName").GetString());
        Assert.Equal($"Company {w.Tag}", medical.GetProperty("companyName").GetString());
        Assert.Equal($"North {w.Tag}", medical.GetProperty("siteName").GetString());
        int travelId = Id(list.Single("purposeOfAdvance", "Travel"), "employeeAdvanceId");

        var detail = await _client.GetJson($"{url}/{travelId}");
        Assert.Equal(1200.5m, detail.GetProperty("advanceAmount").GetDecimal());
        Assert.Equal(new DateTime(2024, 8, 10), detail.GetProperty("issueDate").GetDateTime());

        (await _client.PostJson(url, Advance(w, ravi, 1500, "Travel", travelId))).EnsureSuccessStatusCode();
        Assert.Equal(1500m, (await _client.GetJson($"{url}/{travelId}")).GetProperty("remainingAmount").GetDecimal());

        (await _client.DeleteAsync($"{url}/{travelId}")).EnsureSuccessStatusCode();
        Assert.Equal("Medical", (await _client.GetJson($"{url}/List/{w.Company}")).EnumerateArray().Single()
            .GetProperty("purposeOfAdvance").GetString());

        // An unknown advance gives an empty one.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{int.MaxValue}"), "employeeAdvanceId"));
    }

    [Fact]
    public async Task ListsTheInstalmentsOfAnAdvanceAndDropsThemWithIt()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"I1-{w.Tag}", "Ravi");
        (await _client.PostJson("/api/EmployeeAdvance", Advance(w, ravi, 5000, $"Rent {w.Tag}"))).EnsureSuccessStatusCode();
        (await _client.PostJson("/api/EmployeeAdvance", Advance(w, ravi, 1500, $"Fees {w.Tag}"))).EnsureSuccessStatusCode();
        var advances = await _client.GetJson($"/api/EmployeeAdvance/List/{w.Company}");
        int rent = Id(advances.Single("purposeOfAdvance", $"Rent {w.Tag}"), "employeeAdvanceId");
        int fees = Id(advances.Single("purposeOfAdvance", $"Fees {w.Tag}"), "employeeAdvanceId");
        await WorkOut(w, ravi, 9, 10, 9); // September again replaces its instalments

        var instalments = (await _client.GetJson($"/api/EmployeeAdvanceDetail/List/{rent}")).EnumerateArray().ToList();
        Assert.Equal(new[] { new DateTime(2024, 9, 30), new DateTime(2024, 10, 31) }, instalments.Select(i => i.GetProperty("paidDate").GetDateTime()));
        Assert.All(instalments, i => Assert.Equal(1000m, i.GetProperty("paidAmount").GetDecimal()));

        (await _client.DeleteAsync($"/api/EmployeeAdvance/{rent}")).EnsureSuccessStatusCode();
        Assert.Empty((await _client.GetJson($"/api/EmployeeAdvanceDetail/List/{rent}")).EnumerateArray());
        Assert.Equal(300m, (await _client.GetJson($"/api/EmployeeAdvanceDetail/List/{fees}"))[0].GetProperty("paidAmount").GetDecimal());
    }

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesEmployeeDeductions()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"X1-{w.Tag}", "Ravi");
        const string url = "/api/EmployeeDeduction";
        (await _client.PostJson(url, new { deductionId = 3, employeeId = ravi, deductionMonth = 7, deductionYear = 2024, providentFundAmount = 1200m, totalDeduction = 1200m })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { deductionId = 3, employeeId = ravi, deductionMonth = 8, deductionYear = 2024, providentFundAmount = 1200m, esiAmount = 100.5m, totalDeduction = 1300.5m })).EnsureSuccessStatusCode();

        var list = await _client.GetJson($"{url}/List/{ravi}");
        Assert.Equal(2, list.GetArrayLength());
        var august = list.Single("deductionMonth", "8");
        Assert.Equal(100.5m, august.GetProperty("esiAmount").GetDecimal());
        Assert.Equal(JsonValueKind.Null, august.GetProperty("loanAmount").ValueKind);
        int julyId = Id(list.Single("deductionMonth", "7"), "deductionDetailId");

        var detail = await _client.GetJson($"{url}/{julyId}");
        Assert.Equal(1200m, detail.GetProperty("totalDeduction").GetDecimal());
        Assert.Equal(3, Id(detail, "deductionId"));

        (await _client.PostJson(url, new { deductionDetailId = julyId, deductionId = 3, employeeId = ravi, deductionMonth = 7, deductionYear = 2024, providentFundAmount = 1200m, fineAmount = 50m, totalDeduction = 1250m })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"{url}/{julyId}");
        Assert.Equal(50m, updated.GetProperty("fineAmount").GetDecimal());
        Assert.Equal(1250m, updated.GetProperty("totalDeduction").GetDecimal());

        (await _client.DeleteAsync($"{url}/{julyId}")).EnsureSuccessStatusCode();
        Assert.Equal(8, Id((await _client.GetJson($"{url}/List/{ravi}")).EnumerateArray().Single(), "deductionMonth"));

        // An unknown deduction gives an empty one.
        Assert.Equal(0, Id(await _client.GetJson($"{url}/{int.MaxValue}"), "deductionDetailId"));
    }

    static object FineOrDamage(World w, int employeeId, string type, string activity, decimal amount,
        int fineAndDamageId = 0) => new
    {
        fineAndDamageId, partyId = w.Party, siteId = w.Site, workOrderId = w.WorkOrder, employeeId, activity,
        reasonGiven = "Accident", fineAndDamageAmount = amount, noOfInstallments = 3,
        fineAndDamageRealisationDate = "2024-08-20", remainingAmount = amount, type,
    };

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesFinesAndDamagesByType()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"F1-{w.Tag}", "Ravi");
        const string url = "/api/EmployeeFineAndDamage";
        (await _client.PostJson(url, FineOrDamage(w, ravi, "Damage", $"Glass {w.Tag}", 750))).EnsureSuccessStatusCode();
        (await _client.PostJson(url, FineOrDamage(w, ravi, "Fine", $"Late {w.Tag}", 100))).EnsureSuccessStatusCode();

        // Each type lists only its own.
        var damages = await _client.GetJson($"{url}/List/Damage");
        var glass = damages.Single("activity", $"Glass {w.Tag}");
        Assert.Equal(750m, glass.GetProperty("fineAndDamageAmount").GetDecimal());
        Assert.Equal("2024-08-20", glass.GetProperty("fineAndDamageRealisationDateString").GetString());
        Assert.Equal("Ravi Das", glass.GetProperty("employeeName").GetString());
        Assert.Equal($"WO {w.Tag}", glass.GetProperty("workOrderNo").GetString());
        Assert.DoesNotContain(damages.EnumerateArray(), d => d.GetProperty("activity").GetString() == $"Late {w.Tag}");
        int lateId = Id((await _client.GetJson($"{url}/List/Fine")).Single("activity", $"Late {w.Tag}"), "fineAndDamageId");

        var detail = await _client.GetJson($"{url}/{lateId}");
        Assert.Equal("Fine", detail.GetProperty("type").GetString());
        Assert.Equal(new DateTime(2024, 8, 20), detail.GetProperty("fineAndDamageRealisationDate").GetDateTime());

        (await _client.PostJson(url, FineOrDamage(w, ravi, "Fine", $"Late {w.Tag}", 150, lateId))).EnsureSuccessStatusCode();
        Assert.Equal(150m, (await _client.GetJson($"{url}/{lateId}")).GetProperty("fineAndDamageAmount").GetDecimal());

        (await _client.DeleteAsync($"{url}/{lateId}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await _client.GetJson($"{url}/List/Fine")).EnumerateArray(), f => Id(f, "fineAndDamageId") == lateId);

        // A type that nothing has lists nothing.
        Assert.Empty((await _client.GetJson($"{url}/List/None-{w.Tag}")).EnumerateArray());
    }

    [Fact]
    public async Task ListsTheInstalmentsOfAFineOrDamageAndDropsThemWithIt()
    {
        var w = await NewWorld();
        int ravi = await NewEmployee(w, $"G1-{w.Tag}", "Ravi");
        (await _client.PostJson("/api/EmployeeFineAndDamage", FineOrDamage(w, ravi, "Damage", $"Door {w.Tag}", 600))).EnsureSuccessStatusCode();
        (await _client.PostJson("/api/EmployeeFineAndDamage", FineOrDamage(w, ravi, "Damage", $"Lock {w.Tag}", 270))).EnsureSuccessStatusCode();
        var damages = await _client.GetJson("/api/EmployeeFineAndDamage/List/Damage");
        int door = Id(damages.Single("activity", $"Door {w.Tag}"), "fineAndDamageId");
        int lockId = Id(damages.Single("activity", $"Lock {w.Tag}"), "fineAndDamageId");
        await WorkOut(w, ravi, 9, 10);

        var instalments = (await _client.GetJson($"/api/EmployeeFineAndDamageDetail/List/{door}")).EnumerateArray().ToList();
        Assert.Equal(new[] { new DateTime(2024, 9, 30), new DateTime(2024, 10, 31) }, instalments.Select(i => i.GetProperty("paidDate").GetDateTime()));
        Assert.All(instalments, i => Assert.Equal(200m, i.GetProperty("paidAmount").GetDecimal()));

        (await _client.DeleteAsync($"/api/EmployeeFineAndDamage/{door}")).EnsureSuccessStatusCode();
        Assert.Empty((await _client.GetJson($"/api/EmployeeFineAndDamageDetail/List/{door}")).EnumerateArray());
        Assert.Equal(90m, (await _client.GetJson($"/api/EmployeeFineAndDamageDetail/List/{lockId}"))[0].GetProperty("paidAmount").GetDecimal());
    }
}
