/*
 * Loads a company's users and switches a user's active flag through stored procedures. Each
 * outcome is wrapped in a ResultMessage whose StatusCode and MessageBody describe the result, and
 * exceptions are not rethrown. Both methods open their own connection from the "DefaultConnection"
 * string and catch every exception raised from opening onward, returning its message as the body.
 * The list read builds one UserListDto per row through MapToUserList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Services
{
    public class UserListRepository : IUserListRepository
    {
        private readonly string _connectionString;
        public UserListRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        // Get User List All
        public async Task<ResultMessage?> GetUserListAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    // Created before the try, so it is never null. An empty result still goes out
                    // as Success with an empty list as the body.
                    var response = new List<UserListDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToUserList(reader));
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
                        // Any failure, from opening the connection to mapping a row, returns Fail
                        // with the exception message as the body, so callers must check StatusCode
                        // rather than expect an exception.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Expects the nine columns below. The int and bool casts throw on NULL, and the caller's
        /// catch turns that into a Fail result. NULL text columns become empty strings.
        /// </summary>
        private UserListDto MapToUserList(SqlDataReader reader)
        {
            var model = new UserListDto();
            model.UserId = (int)reader["UserId"];
            model.EmailId = reader["EmailId"].ToString();
            model.UserName = reader["UserName"].ToString();
            model.PhoneNumber = reader["PhoneNumber"].ToString();
            model.CompanyId = (int)reader["CompanyId"];
            model.RoleIds = reader["RoleIds"].ToString();
            model.Active = (bool)reader["Active"];
            model.CompanyName = reader["CompanyName"].ToString();
            model.Role = reader["Role"].ToString();
            return model;
        }


        // Update User Active or Not
        public async Task<ResultMessage?> UpdateUserStatus(UserListDto objStatus)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserStatusUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the id and the new Active value are sent, and the other UserListDto
                    // fields are ignored.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objStatus.UserId));
                    cmd.Parameters.Add(new SqlParameter("@Active", objStatus.Active));


                    try
                    {
                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();

                        // Success is returned only when ExecuteNonQueryAsync gives a negative
                        // count, with that count as the body. A zero or positive count returns
                        // NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whatever its cause, comes back as DuplicateRecord
                        // with the exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
    }
}
