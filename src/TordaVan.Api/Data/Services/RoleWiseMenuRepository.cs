/*
 * Wraps the stored procedures that link a role within a company to a set of menus, returning every
 * outcome as a ResultMessage. Each method opens its own connection from the configured string,
 * runs one procedure, and disposes everything before it returns. Three private mappers turn reader
 * rows into different shapes. MapToList builds the list DTO with role, menu and company names,
 * MapToDetail builds the editable model, and MapToMenuList builds the slim menu DTO used for a
 * company and role pair. Writes judge success from the ExecuteNonQueryAsync count, and exceptions
 * are caught and returned as message text.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class RoleWiseMenuRepository : IRoleWiseMenuRepository
    {
        /// <summary>
        /// The only instance state, set once and used to create a fresh connection per call.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Reads "DefaultConnection"; a missing entry leaves the field null, and that surfaces as a
        /// Fail result on the first call.
        /// </summary>
        public RoleWiseMenuRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleWiseMenuSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<RoleWiseMenuDto> response = new List<RoleWiseMenuDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }

                        if (response != null)
                        {
                            // No matching rows still produces Success with an empty list.
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a cast failure on a NULL id column in
                        // MapToList, is returned as Fail with its message.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Id, CompanyId and RoleId must be non-null ints or the cast throws; MenuIds is taken as
        /// one string, and a NULL there or in a name column becomes "" through DBNull.ToString().
        /// </summary>
        private RoleWiseMenuDto MapToList(SqlDataReader reader)
        {
            return new RoleWiseMenuDto
            {
                Id = (int)reader["Id"],
                CompanyId = (int)reader["CompanyId"],
                RoleId = (int)reader["RoleId"],
                MenuIds = reader["MenuIds"].ToString(),
                RoleName = reader["RoleName"]?.ToString(),
                MenuName = reader["MenuName"]?.ToString(),
                CompanyName = reader["CompanyName"]?.ToString(),
            };
        }

        public async Task<ResultMessage> GetRoleWiseMenuDetails(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleWiseMenuSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));

                    RoleWiseMenuModel response = null;

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Later rows overwrite earlier ones, so if more than one row came
                                // back, the last one is returned.
                                response = MapToDetail(reader);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            // Reached only when no row was read; the body is the status value, not
                            // text.
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Reads the same id and menu columns as MapToList but leaves out RoleName and CompanyName;
        /// the casts have the same non-null requirement.
        /// </summary>
        private RoleWiseMenuModel MapToDetail(SqlDataReader reader)
        {
            return new RoleWiseMenuModel
            {
                Id = (int)reader["Id"],
                CompanyId = (int)reader["CompanyId"],
                RoleId = (int)reader["RoleId"],
                MenuIds = reader["MenuIds"].ToString(),
                MenuName = reader["MenuName"]?.ToString()
            };
        }

        /// <summary>
        /// Creates a mapping by sending the company, role, the MenuIds string as given, and the
        /// acting UserId to udspRoleWiseMenuInsert.
        /// </summary>
        public async Task<ResultMessage> InsertRoleWiseMenu(RoleWiseMenuModel objRoleWiseMenu)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleWiseMenuInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objRoleWiseMenu.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@RoleId", objRoleWiseMenu.RoleId));
                    cmd.Parameters.Add(new SqlParameter("@MenuIds", objRoleWiseMenu.MenuIds));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objRoleWiseMenu.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Success needs a negative count; for example, -1 returns Success with
                        // body -1, while 0 or a positive count returns NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception is labelled DuplicateRecord, whatever actually failed.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        public async Task<ResultMessage> UpdateRoleWiseMenu(RoleWiseMenuModel objRoleWiseMenu)
        {
            {
                using (SqlConnection sql = new SqlConnection(_connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("udspRoleWiseMenuUpdate", sql))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Id", objRoleWiseMenu.Id));
                        cmd.Parameters.Add(new SqlParameter("@CompanyId", objRoleWiseMenu.CompanyId));
                        cmd.Parameters.Add(new SqlParameter("@RoleId", objRoleWiseMenu.RoleId));
                        cmd.Parameters.Add(new SqlParameter("@MenuIds", objRoleWiseMenu.MenuIds));
                        cmd.Parameters.Add(new SqlParameter("@UserId", objRoleWiseMenu.UserId));

                        try
                        {
                            await sql.OpenAsync();
                            int response = await cmd.ExecuteNonQueryAsync();
                            if (response < 0)
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                            }
                            else
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                            }
                        }
                        catch (Exception ex)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes one mapping by Id; the count rule matches the other writes, but exceptions map
        /// to Fail.
        /// </summary>
        public async Task<ResultMessage> DeleteRoleWiseMenu(int id)
        {
            {
                using (SqlConnection sql = new SqlConnection(_connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("udspRoleWiseMenuDelete", sql))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Id", id));

                        try
                        {
                            await sql.OpenAsync();
                            int response = await cmd.ExecuteNonQueryAsync();
                            if (response < 0)
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                            }
                            else
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                            }
                        }
                        catch (Exception ex)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fetches the menus linked to one company and role pair through
        /// udspCompanyRoleWiseMenuSelect, yielding RoleCompanyWiseMenuDto rows.
        /// </summary>
        public async Task<ResultMessage> CompanyRoleWiseMenu(int companyId, int roleId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCompanyRoleWiseMenuSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@RoleId", roleId));

                    List<RoleCompanyWiseMenuDto> response = new List<RoleCompanyWiseMenuDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToMenuList(reader));
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a missing MenuIds or MenuName column in the
                        // result, is returned as Fail.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Reads only MenuIds and MenuName, so other columns in the result set are ignored; a NULL
        /// in either becomes "".
        /// </summary>
        private RoleCompanyWiseMenuDto MapToMenuList(SqlDataReader reader)
        {
            return new RoleCompanyWiseMenuDto
            {
                MenuIds = reader["MenuIds"].ToString(),
                MenuName = reader["MenuName"]?.ToString(),
            };
        }
    }
}
