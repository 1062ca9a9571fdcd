/*
 * Declares one async bulk insert of a DataTable, reporting success as a bool.
 */
using System.Data;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IExcelUploadRepository
    {
        Task<bool> BulkInsertExcelData(DataTable dt);
    }
}
