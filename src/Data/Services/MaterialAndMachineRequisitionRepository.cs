/*
 * Reads and writes material-and-machine requisition records in SQL Server, always through stored
 * procedures. Every public method builds its own connection from the connection string captured at
 * construction, adds parameters to a stored-procedure command, opens the connection, runs it, and
 * lets `using` dispose both on return, so no connection or reader is shared between calls. Read
 * methods loop over a SqlDataReader and pass each row to a private mapper that pulls columns by
 * name into a DTO or model. The same select procedure serves the company list (called with
 * @CompanyId) and the single-record detail (called with @RequisitionId).
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MaterialAndMachineRequisitionRepository : IMaterialAndMachineRequisitionRepository
    {
        /// <summary>
        /// Filled once from the "DefaultConnection" setting. Each method opens a fresh
        /// SqlConnection from it instead of holding one open.
        /// </summary>
        private readonly string _connectionString;

        public MaterialAndMachineRequisitionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one DTO per row, in the order the procedure yields them. An empty list, not
        /// null, comes back when no rows match the company.
        /// </summary>
        public async Task<List<MaterialAndMachineRequisitionDto>> GetAll(int companyId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionSelect", sql);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

            List<MaterialAndMachineRequisitionDto> response = new List<MaterialAndMachineRequisitionDto>();

            // The connection opens only after the command and its parameters are set up. The
            // reader is closed by its using block before the command and connection are disposed
            // at method exit.
            await sql.OpenAsync();
            using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
            {
                while (await reader.ReadAsync())
                {
                    response.Add(MapToList(reader));
                }
            }
            return response;
        }

        /// <summary>
        /// Every listed column must be in the result set, or the indexer throws. Integer columns
        /// are cast directly, so a DBNull there throws InvalidCastException. The nullable budget,
        /// amount and close-flag columns are first checked with Convert.IsDBNull and become null
        /// instead. Text columns go through ToString, which includes the display names joined by
        /// the procedure and a date that arrives already formatted as text.
        /// </summary>
        private MaterialAndMachineRequisitionDto MapToList(SqlDataReader reader)
        {
            return new MaterialAndMachineRequisitionDto
            {
                RequisitionId = (int)reader["RequisitionId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                RequisitionNo = reader["RequisitionNo"].ToString(),
                RequisitionDateString = reader["RequisitionDateString"].ToString(),
                TotalBudget = Convert.IsDBNull(reader["TotalBudget"]) ? null : (decimal?)reader["TotalBudget"],
                GoodsBudget = Convert.IsDBNull(reader["GoodsBudget"]) ? null : (decimal?)reader["GoodsBudget"],
                MachineryBudget = Convert.IsDBNull(reader["MachineryBudget"]) ? null : (decimal?)reader["MachineryBudget"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                RequisitionClose = Convert.IsDBNull(reader["RequisitionClose"]) ? (bool?)null : (bool?)reader["RequisitionClose"],
                GoodsAmount = Convert.IsDBNull(reader["GoodsAmount"]) ? null : (decimal?)reader["GoodsAmount"],
                MachineryAmount = Convert.IsDBNull(reader["MachineryAmount"]) ? null : (decimal?)reader["MachineryAmount"],
            };
        }

        /// <summary>
        /// Each row read replaces the previous result, so the last row wins. For example, three
        /// matching rows give the model built from the third. With no rows, the method returns a
        /// new model with default values (RequisitionId 0), not null.
        /// </summary>
        public async Task<MaterialAndMachineRequisitionModel> GetMaterialAndMachineRequisitionDetails(int materialRequisitionId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionSelect", sql);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@RequisitionId", materialRequisitionId));

            var response = new MaterialAndMachineRequisitionModel();

            await sql.OpenAsync();
            using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
            {
                while (await reader.ReadAsync())
                {
                    response = MapToDetail(reader);
                }
            }
            return response;
        }

        /// <summary>
        /// Reads a smaller set of columns than MapToList and casts RequisitionDate to DateTime
        /// instead of reading a preformatted string. A DBNull date therefore throws. Names and the
        /// goods and machinery amounts are not read here.
        /// </summary>
        private MaterialAndMachineRequisitionModel MapToDetail(SqlDataReader reader)
        {
            return new MaterialAndMachineRequisitionModel
            {
                RequisitionId = (int)reader["RequisitionId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                RequisitionNo = reader["RequisitionNo"].ToString(),
                RequisitionDate = (DateTime)reader["RequisitionDate"],
                TotalBudget = Convert.IsDBNull(reader["TotalBudget"]) ? null : (decimal?)reader["TotalBudget"],
                GoodsBudget = Convert.IsDBNull(reader["GoodsBudget"]) ? null : (decimal?)reader["GoodsBudget"],
                MachineryBudget = Convert.IsDBNull(reader["MachineryBudget"]) ? null : (decimal?)reader["MachineryBudget"],
                RequisitionClose = Convert.IsDBNull(reader["RequisitionClose"]) ? (bool?)null : (bool?)reader["RequisitionClose"]
            };
        }

        public async Task<int> InsertMaterialAndMachineRequisition(MaterialAndMachineRequisitionModel objMaterialAndMachineRequisition)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionInsert", sql);

            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@CompanyId", objMaterialAndMachineRequisition.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objMaterialAndMachineRequisition.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objMaterialAndMachineRequisition.SiteId));
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMaterialAndMachineRequisition.WorkOrderId));
            cmd.Parameters.Add(new SqlParameter("@RequisitionNo", objMaterialAndMachineRequisition.RequisitionNo));
            cmd.Parameters.Add(new SqlParameter("@RequisitionDate", objMaterialAndMachineRequisition.RequisitionDate));
            // Boxing a nullable decimal with no value gives null, so the coalesce turns an empty
            // budget into DBNull.Value. A plain null would leave the parameter without a value.
            // The same pattern applies to the next two budgets and in the update.
            cmd.Parameters.Add(new SqlParameter("@TotalBudget", (object)objMaterialAndMachineRequisition.TotalBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@GoodsBudget", (object)objMaterialAndMachineRequisition.GoodsBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@MachineryBudget", (object)objMaterialAndMachineRequisition.MachineryBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@UserId", objMaterialAndMachineRequisition.UserId));

            await sql.OpenAsync();
            // ExecuteScalarAsync yields the first column of the first row. It is converted through
            // its text, so a scalar of 42 becomes "42" and then the int 42. This accepts any
            // numeric type whose text is a whole number, but text such as "42.5" makes
            // Convert.ToInt32 throw FormatException.
            var insertedId = await cmd.ExecuteScalarAsync();
            int requisitionId = Convert.ToInt32(insertedId.ToString());
            return requisitionId;
        }

        public async Task UpdateMaterialAndMachineRequisition(MaterialAndMachineRequisitionModel objMaterialAndMachineRequisition)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionUpdate", sql);

            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@RequisitionId", objMaterialAndMachineRequisition.RequisitionId));
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objMaterialAndMachineRequisition.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objMaterialAndMachineRequisition.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objMaterialAndMachineRequisition.SiteId));
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMaterialAndMachineRequisition.WorkOrderId));
            cmd.Parameters.Add(new SqlParameter("@RequisitionNo", objMaterialAndMachineRequisition.RequisitionNo));
            cmd.Parameters.Add(new SqlParameter("@RequisitionDate", objMaterialAndMachineRequisition.RequisitionDate));
            cmd.Parameters.Add(new SqlParameter("@TotalBudget", (object)objMaterialAndMachineRequisition.TotalBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@GoodsBudget", (object)objMaterialAndMachineRequisition.GoodsBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@MachineryBudget", (object)objMaterialAndMachineRequisition.MachineryBudget ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@UserId", objMaterialAndMachineRequisition.UserId));

            await sql.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
        }    

        /// <summary>
        /// Passes only the id. As with the update, the row count is ignored, so the caller cannot
        /// tell whether a row was actually removed.
        /// </summary>
        public async Task DeleteMaterialAndMachineRequisition(int requisitionId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionDelete", sql);

            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@RequisitionId", requisitionId));

            await sql.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
        }

        /// <summary>
        /// Lists the requisitions tied to one work order for a dropdown. It returns an empty list
        /// when the work order has none.
        /// </summary>
        public async Task<List<MaterialAndMachineRequisitionDropdownModel>> GetMaterialAndMachineRequisitionForDdl(int workOrderId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspMaterialAndMachineRequisitionDdlSelect", sql);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));

            List<MaterialAndMachineRequisitionDropdownModel> response = new List<MaterialAndMachineRequisitionDropdownModel>();

            await sql.OpenAsync();
            using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
            {
                while (await reader.ReadAsync())
                {
                    response.Add(MapValueForDdl(reader));
                }
            }

            return response;
        }

        /// <summary>
        /// Reads only the id and number columns, so the dropdown procedure needs to return at least
        /// those two. A DBNull id throws on the int cast.
        /// </summary>
        private MaterialAndMachineRequisitionDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new MaterialAndMachineRequisitionDropdownModel
            {
                RequisitionId = (int)reader["RequisitionId"],
                RequisitionNo = reader["RequisitionNo"].ToString()
            };
        }
    }
}
