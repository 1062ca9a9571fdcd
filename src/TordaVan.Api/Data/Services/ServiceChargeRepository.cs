/*
 * Wraps the service-charge stored procedures of a SQL Server database behind
 * IServiceChargeRepository and returns every outcome as a ResultMessage instead of throwing. Each
 * public method opens its own SqlConnection from the configured connection string, runs one
 * procedure, and disposes the connection and command when it returns. GetAll and
 * GetServiceChargeDetails call the same select procedure and differ only in whether
 * @ServiceChargeId is passed; they hand each row to MapToList or MapToDetail respectively. The
 * insert, update and delete methods judge their outcome from the count that ExecuteNonQueryAsync
 * reports. The only shared state is the connection string, so calls need no particular order.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class ServiceChargeRepository : IServiceChargeRepository
    {
        /// <summary>
        /// Holds the DefaultConnection string from configuration. Every method builds a fresh
        /// SqlConnection from it, so no connection stays open between calls.
        /// </summary>
        private readonly string _connectionString;
        public ServiceChargeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Runs the select procedure with no parameters and maps each returned row through
        /// MapToList. The resulting list of ServiceChargeDto becomes the MessageBody, and zero rows
        /// give an empty list.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspServiceChargeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<ServiceChargeDto> response = new List<ServiceChargeDto>();
                    try
                    {
                        // The connection is opened inside the try, so a connection or login
                        // failure is caught below and returned as Fail rather than thrown.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // A mapping error, such as a NULL in one of the int columns,
                                // throws inside this loop and is also reported as Fail. Any rows
                                // already read are then discarded.
                                response.Add(MapToList(reader));
                            }                               
                        }

                         if (response != null)
                             return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                         return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // The caller receives only ex.Message; the exception type and stack trace
                        // are not passed on.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }

        }
        /// <summary>
        /// Builds the list-view DTO from the current reader row by column name, so the select
        /// procedure has to return all fourteen columns named here or the indexer throws. The five
        /// id columns are cast straight to int and must be non-NULL. FixedRate, Percentage and
        /// RateEffectiveDate become null when the column is DBNull. The text columns go through
        /// ToString, so a NULL CompanyName, for example, arrives as an empty string rather than
        /// null.
        /// </summary>
        ServiceChargeDto MapToList(SqlDataReader reader)
        {
            ServiceChargeDto response = new ServiceChargeDto
            {
                ServiceChargeId = (int)reader["ServiceChargeId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                ApplicableFor = reader["ApplicableFor"].ToString(),
                FixedRate = Convert.IsDBNull(reader["FixedRate"]) ? null : (decimal?)reader["FixedRate"],
                Percentage = Convert.IsDBNull(reader["Percentage"]) ? null : (decimal?)reader["Percentage"],
                RateEffectiveDate = Convert.IsDBNull(reader["RateEffectiveDate"]) ? null : (DateTime?)reader["RateEffectiveDate"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                RateEffectiveDateString = reader["RateEffectiveDateString"].ToString(),
            };
            return response;
        }
        public async Task<ResultMessage> GetServiceChargeDetails(int serviceChargeId)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspServiceChargeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@ServiceChargeId", serviceChargeId));

                    ServiceChargeModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // When more than one row comes back, each row overwrites the previous
                            // one, so the last row read is returned. Zero rows leave response
                            // null.
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }

                        // A null response means no row matched the id, which yields NoRecordFound
                        // with the status value itself as the body.
                        if (response != null)
                             return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                         return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {

                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }

        }

        /// <summary>
        /// Maps only the nine editable columns into ServiceChargeModel and skips the display names
        /// and the formatted date that MapToList reads. The same NULL rules apply here: the int
        /// columns must be non-NULL, while the rate and date columns may be NULL.
        /// </summary>
        ServiceChargeModel MapToDetail(SqlDataReader reader)
        {
            ServiceChargeModel response = new ServiceChargeModel
            {
                ServiceChargeId = (int)reader["ServiceChargeId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                ApplicableFor = reader["ApplicableFor"].ToString(),
                FixedRate = Convert.IsDBNull(reader["FixedRate"]) ? null : (decimal?)reader["FixedRate"],
                Percentage = Convert.IsDBNull(reader["Percentage"]) ? null : (decimal?)reader["Percentage"],
                RateEffectiveDate = Convert.IsDBNull(reader["RateEffectiveDate"]) ? null : (DateTime?)reader["RateEffectiveDate"],
            };
            return response;
        }
        /// <summary>
        /// Sends every field of the model except ServiceChargeId to the insert procedure, together
        /// with the caller's UserId. The new row's id is not read back, so on success the body is
        /// only the count from ExecuteNonQueryAsync.
        /// </summary>
        public async Task<ResultMessage> InsertServiceCharge(ServiceChargeModel objServiceCharge)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspServiceChargeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objServiceCharge.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objServiceCharge.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objServiceCharge.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objServiceCharge.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ApplicableFor", objServiceCharge.ApplicableFor));
                    cmd.Parameters.Add(new SqlParameter("@FixedRate", objServiceCharge.FixedRate));                   
                    cmd.Parameters.Add(new SqlParameter("@Percentage", objServiceCharge.Percentage));                   
                    cmd.Parameters.Add(new SqlParameter("@RateEffectiveDate", objServiceCharge.RateEffectiveDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objServiceCharge.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        var response = await cmd.ExecuteNonQueryAsync();
                        // ExecuteNonQueryAsync returns -1 when the procedure reports no row
                        // counts, for example under SET NOCOUNT ON. Only a negative value is
                        // treated as success here; any count of zero or more is returned as
                        // NoRecordFound.
                        if (response < 0) // Success
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };                        

                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };                        
                    }
                    catch (Exception ex)
                    {
                        // Any exception from opening the connection or executing the procedure,
                        // whatever its cause, is returned with the DuplicateRecord status and the
                        // exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };                        
                    }
                }
            }

        }
        public async Task<ResultMessage> UpdateServiceCharge(ServiceChargeModel objServiceCharge)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspServiceChargeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ServiceChargeId", objServiceCharge.ServiceChargeId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objServiceCharge.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objServiceCharge.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objServiceCharge.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objServiceCharge.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ApplicableFor", objServiceCharge.ApplicableFor));
                    cmd.Parameters.Add(new SqlParameter("@FixedRate", objServiceCharge.FixedRate));                   
                    cmd.Parameters.Add(new SqlParameter("@Percentage", objServiceCharge.Percentage));                   
                    cmd.Parameters.Add(new SqlParameter("@RateEffectiveDate", objServiceCharge.RateEffectiveDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objServiceCharge.UserId));
                    
                    try
                    {
                        await sql.OpenAsync();
                        var response = await cmd.ExecuteNonQueryAsync();
                        if (response < 0) // Success
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };                        

                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };                        
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };                        
                    }
                }
            }

        }
        /// <summary>
        /// Deletes by id through the delete procedure and applies the same count rule as insert and
        /// update. A failure here, however, is reported as Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteServiceCharge(int serviceChargeId)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspServiceChargeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ServiceChargeId", serviceChargeId));
                    try
                    {
                        await sql.OpenAsync();
                        var response = await cmd.ExecuteNonQueryAsync();
                        if (response < 0) // Success
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };                        

                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };                        
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };                        
                    }
                }
            }

        }
    }
}
