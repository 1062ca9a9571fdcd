/*
 * Declares the supervisor attendance contract: a typed list of all records and an insert that
 * returns only a Task.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISupervisorAttendanceRepository
    {
        Task<List<SupervisorAttendanceModel>> GetAll();
        Task InsertSupervisorAttendanceAsync(SupervisorAttendanceModel objSupervisorAttandance);
    }
}
