/*
 * Reads and writes work orders in SQL Server by calling stored procedures, opening a new
 * connection for every call. Each public method builds a stored-procedure command with named
 * parameters and then either streams the result rows through a private mapper or runs a scalar or
 * non-query command. GetAll and GetWorkOrderDetails call the same select procedure with different
 * parameters and map different columns: GetAll uses preformatted date strings and
 * GetWorkOrderDetails uses raw DateTime values. The only state shared between calls is the
 * connection string, which is read once in the constructor.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public  class WorkOrderRepository:IWorkOrderRepository
    {
        /// <summary>
        /// Comes from the "DefaultConnection" entry in configuration. If that entry is missing, the
        /// constructor still succeeds and the error only appears when a method opens a connection.
        /// </summary>
        private readonly string _connectionString;
        public WorkOrderRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public  async Task<List<WorkOrderDto>> GetAll(int companyId)
        {
            // The nested using blocks dispose the reader, the command and the connection in that
            // order, even when opening the connection, executing the command or mapping a row
            // throws.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<WorkOrderDto> response = new List<WorkOrderDto>();
                    // The connection is opened only after the command is fully built, and it stays
                    // open until the last row has been read.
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
            }
        }
        /// <summary>
        /// Turns the current row into a list DTO, with dates already formatted as strings by the
        /// procedure. For an id column, a SQL NULL makes the direct cast throw
        /// InvalidCastException. For a text column, DBNull.ToString() returns "", so missing text
        /// comes back as an empty string rather than null. Nullable numbers and dates are checked
        /// with Convert.IsDBNull first. For example, a NULL RemainingDaysToExpire gives null, and a
        /// stored 12 gives 12. The direct casts also need the exact SQL type, so a bigint column
        /// read as (int) would throw.
        /// </summary>
        private  WorkOrderDto MapToList(SqlDataReader reader)
        {
           
            return new WorkOrderDto()
            {
                WorkOrderId =(int)reader["WorkOrderId"],
                CompanyId = (int)reader["CompanyId"],
                PartyType =reader["PartyType"].ToString(),
                PartyId = (int)reader["PartyId"],
                SiteId= (int)reader["SiteId"],
                WorkOrderTypeId= reader["WorkOrderTypeId"].ToString(),
                WorkOrderNo= reader["WorkOrderNo"].ToString(),
                TemporaryWorkOrderNo= reader["TemporaryWorkOrderNo"].ToString(),
                WorkOrderDateString=reader["WorkOrderDateString"].ToString(),
                WorkOrderFromDateString=reader["WorkOrderFromDateString"].ToString(),
                WorkOrderToDateString= reader["WorkOrderToDateString"].ToString(),
                RemainingDaysToExpire=Convert.IsDBNull(reader["RemainingDaysToExpire"])? null  :(int?)reader["RemainingDaysToExpire"],
                TotalValue=Convert.IsDBNull(reader["TotalValue"])? null: (decimal?)reader["TotalValue"],
                LicenseNo= reader["LicenseNo"].ToString(),
                LicenseExpiryDate=Convert.IsDBNull(reader["LicenseExpiryDate"])? null :(DateTime?)reader["LicenseExpiryDate"],
                LicenseApplicableFrom=Convert.IsDBNull(reader["LicenseApplicableFrom"])?  null: (DateTime?)reader["LicenseApplicableFrom"],
                LicenseUploadUrl= reader["LicenseUploadUrl"].ToString(),
                WorkOrderTypeName=reader["WorkOrderTypeName"].ToString(),
                SiteName= reader["SiteName"].ToString(),
                PartyName= reader["PartyName"].ToString(),
                CompanyName= reader["CompanyName"].ToString(),
                LicenseExpiryDateString= reader["LicenseExpiryDateString"].ToString(),
                LicenseApplicableFromString=reader["LicenseApplicableFromString"].ToString()
            };
        }
        public async Task<WorkOrderModel> GetWorkOrderDetails(int workOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    WorkOrderModel response = new WorkOrderModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response =MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Unlike MapToList, this reads the raw WorkOrderDate, WorkOrderFromDate and
        /// WorkOrderToDate columns as non-nullable DateTime, so the result set must include them
        /// and a NULL in any of them throws. It skips the display names and RemainingDaysToExpire.
        /// </summary>
        private WorkOrderModel MapToDetail(SqlDataReader reader)
        {

            return new WorkOrderModel()
            {
                WorkOrderId = (int)reader["WorkOrderId"],
                CompanyId = (int)reader["CompanyId"],
                PartyType = reader["PartyType"].ToString(),
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderTypeId = reader["WorkOrderTypeId"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                TemporaryWorkOrderNo = reader["TemporaryWorkOrderNo"].ToString(),
                WorkOrderDate = (DateTime)reader["WorkOrderDate"],
                WorkOrderFromDate = (DateTime)reader["WorkOrderFromDate"],
                WorkOrderToDate=(DateTime)reader["WorkOrderToDate"],
                TotalValue = Convert.IsDBNull(reader["TotalValue"]) ? null : (decimal?)reader["TotalValue"],
                LicenseNo = reader["LicenseNo"].ToString(),
                LicenseExpiryDate = Convert.IsDBNull(reader["LicenseExpiryDate"]) ? null : (DateTime?)reader["LicenseExpiryDate"],
                LicenseApplicableFrom = Convert.IsDBNull(reader["LicenseApplicableFrom"]) ? null : (DateTime?)reader["LicenseApplicableFrom"],
                LicenseUploadUrl = reader["LicenseUploadUrl"].ToString()
               
            };
        }
        public async Task<int> InsertWorkOrder(WorkOrderModel objWorkOrder)
        {
            try
            {
                using (SqlConnection sql = new SqlConnection(_connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("udspWorkOrderInsert", sql))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@CompanyId", objWorkOrder.CompanyId));
                        cmd.Parameters.Add(new SqlParameter("@PartyType", objWorkOrder.PartyType));
                        cmd.Parameters.Add(new SqlParameter("@PartyId", objWorkOrder.PartyId));
                        cmd.Parameters.Add(new SqlParameter("@SiteId", objWorkOrder.SiteId));
                        cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrder.WorkOrderTypeId));
                        cmd.Parameters.Add(new SqlParameter("@WorkOrderNo", objWorkOrder.WorkOrderNo));
                        cmd.Parameters.Add(new SqlParameter("@WorkOrderDate", objWorkOrder.WorkOrderDate));
                        cmd.Parameters.Add(new SqlParameter("@WorkOrderFromDate", objWorkOrder.WorkOrderFromDate));
                        cmd.Parameters.Add(new SqlParameter("@WorkOrderToDate", objWorkOrder.WorkOrderToDate));
                        // Nullable values such as TotalValue and the license dates are passed as
                        // they are. A C# null is not turned into DBNull.Value, and ADO.NET omits a
                        // parameter whose Value is null, so the procedure's default for that
                        // parameter applies.
                        cmd.Parameters.Add(new SqlParameter("@TotalValue", objWorkOrder.TotalValue));
                        cmd.Parameters.Add(new SqlParameter("@LicenseNo", objWorkOrder.LicenseNo));
                        cmd.Parameters.Add(new SqlParameter("@LicenseExpiryDate", objWorkOrder.LicenseExpiryDate));
                        cmd.Parameters.Add(new SqlParameter("@LicenseApplicableFrom", objWorkOrder.LicenseApplicableFrom));
                        cmd.Parameters.Add(new SqlParameter("@LicenseUploadUrl", objWorkOrder.LicenseUploadUrl));
                        cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrder.UserId));
                        await sql.OpenAsync();
                        object response;
                        int response2;
                        response = await cmd.ExecuteScalarAsync();
                        // ExecuteScalarAsync yields the first column of the first row, so the
                        // procedure must select at least one row for ToString to have a value to
                        // work on.
                        response2 = Convert.ToInt32(response.ToString());
                        return response2;
                    }

                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public  async Task UpdateWorkOrder(WorkOrderModel objWorkOrder)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objWorkOrder.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrder.WorkOrderTypeId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderNo", objWorkOrder.WorkOrderNo));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderDate", objWorkOrder.WorkOrderDate));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderFromDate", objWorkOrder.WorkOrderFromDate));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderToDate", objWorkOrder.WorkOrderToDate));
                    // The same null rule as in InsertWorkOrder applies: a null nullable property
                    // leaves its parameter out of the call, and the procedure's default is used.
                    cmd.Parameters.Add(new SqlParameter("@TotalValue", objWorkOrder.TotalValue));
                    cmd.Parameters.Add(new SqlParameter("@LicenseNo", objWorkOrder.LicenseNo));
                    cmd.Parameters.Add(new SqlParameter("@LicenseExpiryDate", objWorkOrder.LicenseExpiryDate));
                    cmd.Parameters.Add(new SqlParameter("@LicenseApplicableFrom", objWorkOrder.LicenseApplicableFrom));
                    cmd.Parameters.Add(new SqlParameter("@LicenseUploadUrl", objWorkOrder.LicenseUploadUrl));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrder.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Sends only the id. What deleting means, and what happens to related rows, is decided by
        /// udspWorkOrderDelete. As with updates, the row count is ignored, so an unknown id
        /// completes silently.
        /// </summary>
        public async Task DeleteWorkOrder(int workOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Returns the smaller shape used to pick a work order for one site, including pay and
        /// leave settings. The list is empty when the site has no rows.
        /// </summary>
        public async Task<List<WorkOrderDropdownModel>> GetWorkOrderForDdl(int siteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    List<WorkOrderDropdownModel> response = new List<WorkOrderDropdownModel>();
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
            }
        }
        /// <summary>
        /// PaidLeave and FestivalLeaveAndHoliday may be NULL. For example, a NULL PaidLeave gives
        /// null, while 10 gives 10. WorkOrderId is cast directly and must never be NULL, and
        /// PayType becomes "" when it is NULL.
        /// </summary>
        private WorkOrderDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new WorkOrderDropdownModel()
            {
                WorkOrderId=(int)reader["WorkOrderId"],
                WorkOrderNo=reader["WorkOrderNo"].ToString(),
                PayType=reader["PayType"].ToString(),
                PaidLeave=Convert.IsDBNull(reader["PaidLeave"])? null :(int?)reader["PaidLeave"],
                FestivalLeaveAndHoliday=Convert.IsDBNull(reader["FestivalLeaveAndHoliday"])? null: (int?)reader["FestivalLeaveAndHoliday"]
            };
        }
        /// <summary>
        /// Each row the procedure returns becomes one requisition entry, typically one per
        /// designation. No rows means an empty list.
        /// </summary>
        public async Task<List<WorkOrderManpowerRequisitionModel>> GetWorkOrderManpowerRequisition(int workorderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderWiseManpowerRequisitionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workorderId));
                    List<WorkOrderManpowerRequisitionModel> response = new List<WorkOrderManpowerRequisitionModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForManpowerRequisition(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// All five columns are cast directly, so a NULL in any id, count or date column throws
        /// InvalidCastException. The work order's from and to dates are read from every row, so
        /// each entry carries its own copy of the period.
        /// </summary>
        private WorkOrderManpowerRequisitionModel MapValueForManpowerRequisition(SqlDataReader reader)
        {
            return new WorkOrderManpowerRequisitionModel()
            {
                DesignationId= (int)reader["DesignationId"],
                DesignationName=reader["DesignationName"].ToString(),
                NumberOfEmployees=(int)reader["NumberOfEmployees"],
                WorkOrderFromDate=(DateTime)reader["WorkOrderFromDate"],
                WorkOrderToDate=(DateTime)reader["WorkOrderToDate"]
            };
        }

    }
}
