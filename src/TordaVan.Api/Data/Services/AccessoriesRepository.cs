/*
 * Reads and writes accessory records through SQL Server stored procedures and wraps each outcome
 * in a ResultMessage rather than returning raw data. Every public method opens its own connection
 * from the stored connection string and builds a stored-procedure command with named parameters;
 * both are disposed when the method returns. Read methods stream rows through a private mapper
 * that casts each column by name into a DTO or model. Write methods run a non-query and pick the
 * status from the returned count. Failures from opening the connection onward are caught and
 * returned as a status with the exception message, so callers inspect StatusCode instead of
 * catching.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no per-call state, so one instance can serve concurrent calls; each method creates and
    /// disposes its own connection and command.
    /// </summary>
    public class AccessoriesRepository : IAccessoriesRepository
    {
        /// <summary>
        /// The only field, read once at construction and reused by every method to build a fresh
        /// connection.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Looks up the connection named "DefaultConnection" from configuration. A missing entry is
        /// not rejected here; it only surfaces when a method tries to use the connection.
        /// </summary>
        public AccessoriesRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every accessory row the select procedure yields for one company, each mapped to
        /// an AccessoriesDto with joined names and a detail count.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            // The using blocks close the connection even when the catch returns early, so no
            // connection is left open on failure.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @CompanyId is sent here, while the detail lookup sends only
                    // @AccessoryId to the same procedure; which filter applies depends on which
                    // parameter the procedure receives.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    // Created before the try, so the list exists even if no rows are read.
                    var response = new List<AccessoriesDto>();
                    try
                    {
                        // Opening sits inside the try, so an unreachable server or bad credentials
                        // come back as a Fail status with the exception message instead of an
                        // exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped as it is read, so the list keeps the order in
                                // which the procedure returns rows.
                                response.Add(MapToList(reader));
                            }
                        }
                        // The list is created above and never reassigned, so this branch is taken
                        // even when no rows came back; the caller then gets Success with an empty
                        // list.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Covers both database errors and mapping errors, such as a cast failing
                        // on a null column in MapToList.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Casts each column by name to its expected type. An integer column holding a database
        /// null makes the direct cast throw, which the caller's catch turns into a Fail result.
        /// Text columns go through ToString instead of a cast.
        /// </summary>
        private AccessoriesDto MapToList(SqlDataReader reader)
        {
            return new AccessoriesDto()
            {
                AccessoryId = (int)reader["AccessoryId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineId = (int)reader["MachineId"],
                AccessoryName = reader["AccessoryName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                UnitId = (int)reader["UnitId"],
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineTypeName = reader["MachineTypeName"].ToString(),
                MachineName = reader["MachineName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                DetailCount = (int)reader["DetailCount"],
                VendorName = reader["VendorName"].ToString()

            };
        }

        /// <summary>
        /// Fetches one accessory by id, mapped to the editable AccessoriesModel, which lacks the
        /// joined display names that the list DTO carries.
        /// </summary>
        public async Task<ResultMessage> GetAccessoriesDetails(int accessoryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", accessoryId));
                    // Stays null unless at least one row is read; that null is what routes the
                    // method to the NoRecordFound result below.
                    AccessoriesModel? response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Assigns rather than adds, so if the procedure returns several
                                // rows only the last one is kept.
                                response = MapToDetail(reader);
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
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
        /// Maps only the editable columns; the user id that the write methods send is not read back
        /// here.
        /// </summary>
        private AccessoriesModel MapToDetail(SqlDataReader reader)
        {
            return new AccessoriesModel()
            {
                AccessoryId = (int)reader["AccessoryId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineId = (int)reader["MachineId"],
                AccessoryName = reader["AccessoryName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                UnitId = (int)reader["UnitId"]
            };
        }

        /// <summary>
        /// Sends every field of the model except AccessoryId, which the insert does not take, to
        /// the insert procedure.
        /// </summary>
        public async Task<ResultMessage> InsertAccessories(AccessoriesModel objAccessories)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objAccessories.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@VendorId", objAccessories.VendorId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objAccessories.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objAccessories.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objAccessories.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryName", objAccessories.AccessoryName));
                    cmd.Parameters.Add(new SqlParameter("@Manufacturer", objAccessories.Manufacturer));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objAccessories.UnitId));
                    // The user id is passed through unchanged from the model; this class does not
                    // check it.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objAccessories.UserId));
                    try
                    {
                        await sql.OpenAsync();

                        // Success depends on this count being negative. For example, a count of -1
                        // gives Success with -1 as the body, while a count of 1 gives
                        // NoRecordFound.
                        var returnValue = await cmd.ExecuteNonQueryAsync();

                        if (returnValue < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = returnValue };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Any exception here, including a failed connection open, is reported with
                        // the DuplicateRecord status and the exception message.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        public async Task<ResultMessage> UpdateAccessories(AccessoriesModel objAccessories)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Taken from the model, so a caller that leaves AccessoryId unset sends its
                    // default value of zero.
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objAccessories.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objAccessories.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@VendorId", objAccessories.VendorId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objAccessories.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objAccessories.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objAccessories.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryName", objAccessories.AccessoryName));
                    cmd.Parameters.Add(new SqlParameter("@Manufacturer", objAccessories.Manufacturer));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objAccessories.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objAccessories.UserId));
                    try
                    {
                        await sql.OpenAsync();

                        var returnValue = await cmd.ExecuteNonQueryAsync();

                        if (returnValue < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = returnValue };
                        }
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
        /// Removes one accessory by id and returns a status in the same shape as the other write
        /// methods.
        /// </summary>
        public async Task<ResultMessage> DeleteAccessories(int accessoryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", accessoryId));
                    try
                    {
                        await sql.OpenAsync();

                        // Uses the same rule as insert and update: only a negative count is
                        // reported as Success, and the count itself is returned as the body.
                        var returnValue = await cmd.ExecuteNonQueryAsync();

                        if (returnValue < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = returnValue };
                        }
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
        /// Fetches the accessories offered for one machine within one company, with prices and
        /// unit, as a list of AccessoriesDropDownModel.
        /// </summary>
        public async Task<ResultMessage> GetAccessoriesForDdl(int machineId, int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAccessoriesDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The parameters are named, so their order here does not have to match the
                    // method's argument order, which puts machineId first.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", machineId));
                    // As in GetAll, an empty read still returns Success with an empty list,
                    // because this reference is never null.
                    var response = new List<AccessoriesDropDownModel>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToDropDown(reader));
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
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
        /// Mrp is the only column checked for a database null and becomes a null decimal when
        /// absent. PurchaseRate, AccessoryId and UnitId are cast directly, so a null in any of them
        /// throws and the caller returns Fail.
        /// </summary>
        private AccessoriesDropDownModel MapToDropDown(SqlDataReader reader)
        {
            return new AccessoriesDropDownModel
            {
                AccessoryId = (int)reader["AccessoryId"],
                AccessoryName = reader["AccessoryName"].ToString(),
                Mrp = !Convert.IsDBNull(reader["Mrp"]) ? (decimal?)reader["Mrp"] : null,
                PurchaseRate = (decimal)reader["PurchaseRate"],
                UnitId = (int)reader["UnitId"],
                UnitName = reader["UnitName"].ToString()


            };
        }
    }
}
