/*
 * Declares async operations on employee attendance: a company-scoped DTO list, insert, update and
 * delete by id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAttendanceRepository
    {
        Task<List<EmployeeAttendanceDto>> GetAll(int companyId);
        /// <summary>
        /// The detail read returns EmployeeAttendanceUpdateModel, a different type from the
        /// EmployeeAttendanceModel that insert and update accept.
        /// </summary>
        Task<EmployeeAttendanceUpdateModel> GetEmployeeAttendanceDetails(int employeeAttendanceId);
        Task InsertEmployeeAttendance(EmployeeAttendanceModel objEmployeeAttendance);
        Task UpdateEmployeeAttendance(EmployeeAttendanceModel objEmployeeAttendance);
        Task DeleteEmployeeAttendance(int attendanceId);
    }
}
