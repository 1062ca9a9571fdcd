using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class MastersTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    // Names of this run, so rows left by other runs or tests never match.
    readonly string _run = Guid.NewGuid().ToString("N")[..8];

    public MastersTests(ApiFactory factory) => _client = factory.CreateClient();

    string Name(string text) => $"{text} {_run}";

    async Task Post(string url, object body) => (await _client.PostJson(url, body)).EnsureSuccessStatusCode();

    async Task Delete(string url) => (await _client.DeleteAsync(url)).EnsureSuccessStatusCode();

    static bool HasId(JsonElement list, string property, int id) =>
        list.EnumerateArray().Any(e => e.GetProperty(property).GetInt32() == id);

    [Fact]
    public async Task DocumentTypes()
    {
        const string url = "/api/DocumentType";
        await Post(url, new { documentTypeName = Name("Aadhaar"), userId = 1 });
        await Post(url, new { documentTypeName = Name("Voter card") });

        var all = await _client.GetJson(url);
        int aadhaarId = all.Single("documentTypeName", Name("Aadhaar")).GetProperty("documentTypeId").GetInt32();
        int voterId = all.Single("documentTypeName", Name("Voter card")).GetProperty("documentTypeId").GetInt32();
        Assert.Equal(Name("Aadhaar"), (await _client.GetJson($"{url}/{aadhaarId}")).GetProperty("documentTypeName").GetString());

        await Post(url, new { documentTypeId = voterId, documentTypeName = Name("Voter ID") });
        Assert.Equal(Name("Voter ID"), (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeName").GetString());
        Assert.Equal(voterId, (await _client.GetJson($"{url}/Dropdown")).Single("documentTypeName", Name("Voter ID"))
            .GetProperty("documentTypeId").GetInt32());

        await Delete($"{url}/{voterId}");
        Assert.False(HasId(await _client.GetJson(url), "documentTypeId", voterId));
        Assert.Equal(0, (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeId").GetInt32());

        // A document type needs a name: the table refuses a row without one.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { userId = 1 })).StatusCode);
        await Delete($"{url}/{aadhaarId}");
    }

    [Fact]
    public async Task EmployeeCategoriesTakeTheNatureOfWorkOfTheirDepartment()
    {
        const string url = "/api/EmployeeCategory";
        int natureId = Db.Insert($"INSERT INTO NatureOfWork (NatureOfWork) VALUES ('{Name("Security")}')");
        int guardsId = Db.Insert($"INSERT INTO Department (DepartmentName, NatureOfWorkId) VALUES ('{Name("Guards")}', {natureId})");
        int officeId = Db.Insert($"INSERT INTO Department (DepartmentName) VALUES ('{Name("Office")}')");
        await Post(url, new { employeeCategoryName = Name("Skilled"), departmentId = guardsId, userId = 1 });
        await Post(url, new { employeeCategoryName = Name("Clerk"), departmentId = officeId });

        var all = await _client.GetJson(url);
        var skilled = all.Single("employeeCategoryName", Name("Skilled"));
        Assert.Equal(Name("Guards"), skilled.GetProperty("departmentName").GetString());
        Assert.Equal(Name("Security"), skilled.GetProperty("natureOfWork").GetString());
        int skilledId = skilled.GetProperty("employeeCategoryId").GetInt32();
        int clerkId = all.Single("employeeCategoryName", Name("Clerk")).GetProperty("employeeCategoryId").GetInt32();
        var detail = await _client.GetJson($"{url}/{skilledId}");
        Assert.Equal(guardsId, detail.GetProperty("departmentId").GetInt32());
        Assert.Equal(natureId, detail.GetProperty("natureOfWorkId").GetInt32());

        // Moved to the guards' department, the clerk shows in its drop-down and no longer in the office's.
        await Post(url, new { employeeCategoryId = clerkId, employeeCategoryName = Name("Clerical"), departmentId = guardsId });
        var guards = await _client.GetJson($"{url}/DropDown/{guardsId}");
        Assert.Equal(clerkId, guards.Single("employeeCategoryName", Name("Clerical")).GetProperty("employeeCategoryId").GetInt32());
        Assert.Empty((await _client.GetJson($"{url}/DropDown/{officeId}")).EnumerateArray());
        Assert.Equal(Name("Security"), (await _client.GetJson(url)).Single("employeeCategoryId", clerkId.ToString())
            .GetProperty("natureOfWork").GetString());

        await Delete($"{url}/{clerkId}");
        Assert.False(HasId(await _client.GetJson(url), "employeeCategoryId", clerkId));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { departmentId = guardsId })).StatusCode);
        await Delete($"{url}/{skilledId}");
    }

    [Fact]
    public async Task MachineGroups()
    {
        const string url = "/api/MachineGroup";
        await Post(url, new { machineGroupName = Name("Earth"), machineGroupDesc = Name("Earth movers"), userId = 1 });
        await Post(url, new { machineGroupName = Name("Lift"), machineGroupDesc = Name("Lifting") });

        var all = await _client.GetJson(url);
        int earthId = all.Single("machineGroupName", Name("Earth")).GetProperty("machineGroupId").GetInt32();
        int liftId = all.Single("machineGroupName", Name("Lift")).GetProperty("machineGroupId").GetInt32();
        Assert.Equal(Name("Earth movers"), (await _client.GetJson($"{url}/{earthId}")).GetProperty("machineGroupDesc").GetString());

        await Post(url, new { machineGroupId = liftId, machineGroupName = Name("Lifts"), machineGroupDesc = Name("Cranes") });
        var lift = await _client.GetJson($"{url}/{liftId}");
        Assert.Equal(Name("Lifts"), lift.GetProperty("machineGroupName").GetString());
        // The drop-down names each group by its description.
        Assert.Equal(liftId, (await _client.GetJson($"{url}/DropDown")).Single("machineGroupDesc", Name("Cranes"))
            .GetProperty("machineGroupId").GetInt32());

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
        int earthId = Db.Insert($"INSERT INTO MachineGroup (MachineGroupName, MachineGroupDesc) VALUES ('{Name("Earth")}', '{Name("Earth movers")}')");
        int liftId = Db.Insert($"INSERT INTO MachineGroup (MachineGroupName, MachineGroupDesc) VALUES ('{Name("Lift")}', '{Name("Lifting")}')");
        await Post(url, new { machineGroupId = earthId, machineTypeName = Name("Excavator"), userId = 1 });
        await Post(url, new { machineGroupId = liftId, machineTypeName = Name("Crane") });

        var all = await _client.GetJson(url);
        var excavator = all.Single("machineTypeName", Name("Excavator"));
        Assert.Equal(Name("Earth"), excavator.GetProperty("machineGroupName").GetString());
        Assert.Equal(Name("Earth movers"), excavator.GetProperty("machineGroupDesc").GetString());
        int excavatorId = excavator.GetProperty("machineTypeId").GetInt32();
        int craneId = all.Single("machineTypeName", Name("Crane")).GetProperty("machineTypeId").GetInt32();
        Assert.Equal(liftId, (await _client.GetJson($"{url}/{craneId}")).GetProperty("machineGroupId").GetInt32());
        Assert.Equal(new[] { excavatorId },
            (await _client.GetJson($"{url}/DropDown/{earthId}")).EnumerateArray().Select(t => t.GetProperty("machineTypeId").GetInt32()));

        await Post(url, new { machineTypeId = craneId, machineGroupId = earthId, machineTypeName = Name("Loader") });
        var crane = await _client.GetJson($"{url}/{craneId}");
        Assert.Equal((earthId, Name("Loader")), (crane.GetProperty("machineGroupId").GetInt32(), crane.GetProperty("machineTypeName").GetString()));
        Assert.Equal(2, (await _client.GetJson($"{url}/DropDown/{earthId}")).GetArrayLength());
        Assert.Empty((await _client.GetJson($"{url}/DropDown/{liftId}")).EnumerateArray());

        await Delete($"{url}/{craneId}");
        Assert.False(HasId(await _client.GetJson(url), "machineTypeId", craneId));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { machineGroupId = earthId })).StatusCode);
        await Delete($"{url}/{excavatorId}");
    }
}
