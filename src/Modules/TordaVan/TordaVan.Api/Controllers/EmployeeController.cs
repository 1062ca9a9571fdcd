/*
 * Exposes employee data over HTTP by passing route and query values to the injected employee
 * repository and wrapping its results in responses. Most reads return the repository result as is
 * under 200 OK. The profile and detail reads instead return an object with a numeric status and a
 * data field. Writes return no body, and one POST both inserts and updates, chosen by the employee
 * id. Only the company-list read catches exceptions; the other actions let repository errors
 * propagate.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeController : ControllerBase
    {
       
        /// <summary>
        /// One repository instance, set in the constructor, serves every action.
        /// </summary>
        private readonly IEmployeeRepository _employeeRepo;

        public EmployeeController(IEmployeeRepository employeeRepository)
        {
            // A missing repository fails at construction, so no action has to check it for null.
            this._employeeRepo = employeeRepository ?? throw new ArgumentNullException(nameof(employeeRepository));
        }

        [HttpGet]
        [Route("EmployeeTemporaryList")]
        public async Task<ActionResult<IEnumerable<EmployeeDto>>> GetEmployeeTemporaryList()
        {
            return Ok(await this._employeeRepo.GetEmployeeTemporaryList());
        }


        [HttpGet]
        [Route("List/{companyId}")]
        public async Task<ActionResult> GetEmployee(int companyId)
        {
            // Any exception from the repository becomes 400 Bad Request carrying only the
            // exception message.
            try
            {
                var result = await this._employeeRepo.GetEmployee(companyId);

                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet]
        [Route("Profile/{employeeId}")]
        public async Task<ActionResult<IEnumerable<EmployeeProfileDto>>> GetEmployeeProfile(int employeeId)
        {

            var result = await this._employeeRepo.GetEmployeeProfile(employeeId);

            // The first result only decides the branch; when it is non-null, the repository is
            // called again and that second result is returned as data.
            if (result!=null)
            {
                var dataList = await this._employeeRepo.GetEmployeeProfile(employeeId);

                return Ok(new { status = 1, data = dataList });
            }
            // Both outcomes are HTTP 200; callers tell them apart by status 1 or 0, and on 0 the
            // data field is a string rather than the repository result.
            return Ok(new { status = 0, data = ("No Data Found") });
        }

        [HttpGet]
        [Route("EmployeeDetail/{employeeId}")]
        public async Task<ActionResult<EmployeeDto>> GetEmployeeDetails(int employeeId)
        {
            var result = await this._employeeRepo.GetEmployeeDetails(employeeId);


            // Same envelope as the profile action: status 1 with the second lookup's result, or
            // status 0 with a message string, both under 200 OK.
            if (result != null)
            {
                var data = await this._employeeRepo.GetEmployeeDetails(employeeId);

                return Ok(new { status = 1, data = data });
            }
            return Ok(new { status = 0, data = ("No Data Found") });
        }

        [HttpPost]
        public async Task Post([FromBody] EmployeeDto objEmployee)
        {
            // An EmployeeId of 0 marks a new record and goes to insert; any other value, including
            // a negative one, goes to update.
            if (objEmployee.EmployeeId == 0)
            {
                await this._employeeRepo.InsertEmployee(objEmployee);
            }
            else
            {
                await this._employeeRepo.UpdateEmployee(objEmployee);
            }
        }


        /// <summary>
        /// Both ids are route segments, e.g. DELETE api/Employee/5/12 passes employee 5 and address
        /// 12.
        /// </summary>
        [HttpDelete("{employeeId}/{addressId}")]
        public async Task Delete(int employeeId, int addressId)
        {
            await this._employeeRepo.DeleteEmployee(employeeId, addressId);
        }

        [HttpGet("DatabankEmployeeDdl/{companyId}/{designationId}")]
        public async Task<ActionResult<IEnumerable<EmployeeDropdownModel>>> GetDatabankEmployeeForDdl(int companyId, int designationId)
        {
            return Ok(await this._employeeRepo.GetDatabankEmployeeForDdl(companyId, designationId));
        }

        /// <summary>
        /// The route has no placeholders, so under the ApiController defaults all five ints bind
        /// from the query string.
        /// </summary>
        [HttpGet("AllocatedEmployeeDdl")]
        public async Task<ActionResult<IEnumerable<EmployeeDropdownModel>>> GetAllocatedEmployeeForDdl(int workOrderId, int companyId, int designationId, int attendanceMonth, int attendanceYear)
        {
            return Ok(await this._employeeRepo.GetAllocatedEmployeeForDdl(workOrderId, companyId, designationId, attendanceMonth, attendanceYear));
        }

        /// <summary>
        /// Work order, month and year all bind from the query string, since the route has no
        /// placeholders.
        /// </summary>
        [HttpGet("WorkOrderWiseActiveEmployeeEmployeeDdl")]
        public async Task<ActionResult<IEnumerable<WorkOrderWiseActiveEmployeeDropdownModel>>> GetWorkOrderWiseActiveEmployeeDdl(int workOrderId, int month, int year)
        {
            return Ok(await this._employeeRepo.GetWorkOrderWiseActiveEmployeeDdl(workOrderId, month, year));
        }

        [HttpPost("TempStatusUpdate")]
        public async Task UpdateTemporaryEmployee([FromBody] TemporaryEmployeeStatusUpdateModel objTempStatus)
        {
            await this._employeeRepo.UpdateTemporaryEmployee(objTempStatus);
        }

        /// <summary>
        /// workOrderId comes from the route, while attendanceDate binds from the query string.
        /// </summary>
        [HttpGet("AllocatedEmployeeDdlForMusterRoll/{workOrderId}")]
        public async Task<ActionResult<IEnumerable<MusterRollEmployeeModel>>> GetAllocatedEmployeeForDdlForMusterRoll(int workOrderId, DateTime attendanceDate)
        {
            return Ok(await this._employeeRepo.GetAllocatedEmployeeForDdlForMusterRoll(workOrderId, attendanceDate));
        }

        [HttpGet("EmployeeDdl/{companyId}")]
        public async Task<ActionResult<IEnumerable<EmployeeDropdownModelCompanyWise>>> GetEmployeeForDdlCompanyWise(int companyId)
        {
            return Ok(await this._employeeRepo.GetEmployeeForDdlCompanyWise(companyId));
        }

        /// <summary>
        /// attendanceType is a route segment, while work order, month and year bind from the query
        /// string.
        /// </summary>
        [HttpGet("AllocatedEmployeeDdlForEmployeeAttendance/{attendanceType}")]
        public async Task<ActionResult<IEnumerable<AllocatedEmployeeDDlModelForEmployeeAttendance>>> GetAllocatedEmployeeDdlForEmployeeAttendance(int workOrderId, int attendanceMonth, int attendanceYear, string attendanceType)
        {
            return Ok(await this._employeeRepo.GetAllocatedEmployeeDdlForEmployeeAttendance(workOrderId, attendanceMonth, attendanceYear,attendanceType));
        }
    }
}
