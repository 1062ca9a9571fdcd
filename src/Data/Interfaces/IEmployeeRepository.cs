/*
 * Declares async operations on employees: temporary and company lists, profile and detail reads,
 * insert, update, delete, a temporary-status update, and several dropdown lists for allocation,
 * attendance and muster roll.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeRepository
    {
        Task<List<EmployeeDto>> GetEmployeeTemporaryList();
        /// <summary>
        /// The company listing returns a ResultMessage, while the temporary list returns typed
        /// DTOs.
        /// </summary>
        Task<ResultMessage> GetEmployee(int companyId);

        Task<List<EmployeeProfileDto>> GetEmployeeProfile(int employeeId);

        Task<EmployeeDto> GetEmployeeDetails(int employeeId);

        Task InsertEmployee(EmployeeDto objEmployee);
        Task UpdateEmployee(EmployeeDto objEmployee);

        /// <summary>
        /// Delete takes both the employee id and an address id.
        /// </summary>
        Task DeleteEmployee(int employeeId, int addressId);

        Task<List<EmployeeDropdownModel>> GetDatabankEmployeeForDdl(int companyId, int designationId);

        /// <summary>
        /// This allocated-employee dropdown narrows by work order, company, designation, month and
        /// year; the attendance variant adds an attendanceType string, and the muster roll variant
        /// takes a single date.
        /// </summary>
        Task<List<EmployeeDropdownModel>> GetAllocatedEmployeeForDdl(int workOrderId, int companyId, int designationId, int attendanceMonth, int attendanceYear);

        Task<List<WorkOrderWiseActiveEmployeeDropdownModel>> GetWorkOrderWiseActiveEmployeeDdl(int workOrderId, int month, int year);
        Task UpdateTemporaryEmployee(TemporaryEmployeeStatusUpdateModel objTempStatus);

        Task<List<MusterRollEmployeeModel>> GetAllocatedEmployeeForDdlForMusterRoll(int workOrderId, DateTime attendanceDate);

        Task<List<EmployeeDropdownModelCompanyWise>> GetEmployeeForDdlCompanyWise(int companyId);

        Task<List<AllocatedEmployeeDDlModelForEmployeeAttendance>> GetAllocatedEmployeeDdlForEmployeeAttendance(int workOrderId, int attendanceMonth, int attendanceYear, string attendanceType);


    }
}
