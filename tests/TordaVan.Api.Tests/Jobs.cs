/*
 * Each Add method posts a body to one job's endpoint and then reads a list back to find the new
 * row's id, so the post must land before the lookup runs. Most lookups match on name with Single,
 * which throws when the name is missing or repeated. Machines are matched on the highest id
 * instead. Work orders take their id from the post's own reply. Role and employee lists sit inside
 * a messageBody wrapper.
 */
using System.Text.Json;

namespace TordaVan.Api.Tests;

// Puts in rows of tables that a job writes, through that job's own endpoints, and gives the new row's id
// as the job's list or drop-down shows it for the (unique) name given.
static class Jobs
{
    /// <summary>
    /// Any non-success status throws, so a rejected insert fails at the post and not later at the
    /// lookup.
    /// </summary>
    static async Task Post(HttpClient client, string url, object body) => (await client.PostJson(url, body)).EnsureSuccessStatusCode();

    /// <summary>
    /// GetInt32 throws if the property is absent or is not a number that fits an int.
    /// </summary>
    static int Id(JsonElement row, string property) => row.GetProperty(property).GetInt32();

    public static async Task<int> AddUnit(HttpClient client, string name)
    {
        await Post(client, "/api/UnitOfMeasurement", new { unitName = name });
        // Single throws unless exactly one row has this name, so each test needs a unit name not
        // already in the drop-down.
        return Id((await client.GetJson("/api/UnitOfMeasurement/DropDown")).Single("unitName", name), "unitId");
    }

    public static async Task<int> AddDocumentType(HttpClient client, string name)
    {
        await Post(client, "/api/DocumentType", new { documentTypeName = name });
        return Id((await client.GetJson("/api/DocumentType/Dropdown")).Single("documentTypeName", name), "documentTypeId");
    }

    public static async Task<int> AddMachineGroup(HttpClient client, string name, string description)
    {
        await Post(client, "/api/MachineGroup", new { machineGroupName = name, machineGroupDesc = description });
        // This lookup reads the full list, not a drop-down, and matches on the group name.
        return Id((await client.GetJson("/api/MachineGroup")).Single("machineGroupName", name), "machineGroupId");
    }

    public static async Task<int> AddMachineType(HttpClient client, int machineGroupId, string name)
    {
        await Post(client, "/api/MachineType", new { machineGroupId, machineTypeName = name });
        // This drop-down is filtered by group, so the type name only has to be unique within that
        // group.
        return Id((await client.GetJson($"/api/MachineType/DropDown/{machineGroupId}")).Single("machineTypeName", name), "machineTypeId");
    }

    // The newest machine of the company and type.
    public static async Task<int> AddMachine(HttpClient client, int companyId, int vendorId, int unitId, int machineGroupId,
        int machineTypeId, string manufacturer)
    {
        await Post(client, "/api/Machine", new { companyId, vendorId, unitId, machineGroupId, machineTypeId, manufacturer });
        // No name is posted for a machine, so the highest machineId among the company's machines
        // of this type is returned. Max throws if that list is empty.
        return (await client.GetJson($"/api/Machine/DropDown/{companyId}/{machineTypeId}")).EnumerateArray().Max(m => Id(m, "machineId"));
    }

    public static async Task<int> AddUniformType(HttpClient client, string name)
    {
        await Post(client, "/api/UniformType", new { uniformTypeName = name });
        return Id((await client.GetJson("/api/UniformType/dropdown")).Single("uniformTypeName", name), "uniformTypeId");
    }

    public static async Task<int> AddRole(HttpClient client, string name)
    {
        await Post(client, "/api/Role", new { roleName = name });
        // Unlike the unit, type and group lists, the role rows are wrapped in a messageBody
        // property.
        var roles = (await client.GetJson("/api/Role/DropDown")).GetProperty("messageBody");
        return Id(roles.Single("roleName", name), "roleId");
    }

    public static async Task<int> AddEmployeeCategory(HttpClient client, string name, int departmentId)
    {
        await Post(client, "/api/EmployeeCategory", new { employeeCategoryName = name, departmentId });
        return Id((await client.GetJson($"/api/EmployeeCategory/DropDown/{departmentId}")).Single("employeeCategoryName", name),
            "employeeCategoryId");
    }

    public static async Task<int> AddParty(HttpClient client, string name, string type, int companyId, int districtId = 0)
    {
        // partyCode takes the name's last four characters, so a name such as "Party 0042" gives
        // "C-0042". Names under four characters make the range throw.
        await Post(client, "/api/Party", new
        {
            partyCode = "C-" + name[^4..], partyName = name, partyType = type, companyId, districtId, pincode = 711101,
        });
        // The drop-down is filtered by party type and company, so the name only has to be unique
        // within that pair.
        return Id((await client.GetJson($"/api/Party/DropDown?partyType={type}&companyId={companyId}")).Single("partyName", name), "partyId");
    }

    // A client's work order; the job answers with its id.
    public static async Task<int> AddWorkOrder(HttpClient client, int companyId, int partyId, int siteId, string number,
        string date, string fromDate, string toDate, string types = null)
    {
        // The status code is not checked here. Success is judged from the reply body instead.
        var response = await client.PostJson("/api/WorkOrder", new
        {
            companyId, partyType = "Client", partyId, siteId, workOrderTypeId = types, workOrderNo = number,
            workOrderDate = date, workOrderFromDate = fromDate, workOrderToDate = toDate,
        });
        var body = await response.ReadJson();
        // A statusCode of 1 marks success, and the messageBody then holds the new work order id as
        // an integer.
        Assert.Equal(1, Id(body, "statusCode"));
        return Id(body, "messageBody");
    }

    // An employee of the company, found in its list by its code.
    public static async Task<int> AddEmployee(HttpClient client, int companyId, string code, object employee)
    {
        // The employee object is posted as given, and its own code field must equal the code
        // argument for the lookup to find it.
        await Post(client, "/api/Employee", employee);
        var list = await client.GetJson($"/api/Employee/List/{companyId}");
        return Id(list.GetProperty("messageBody").Single("employeeCode", code), "employeeId");
    }
}
