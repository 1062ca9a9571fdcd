/*
 * Reads the account drop-down list from a SQL Server stored procedure and wraps the rows in a
 * ResultMessage, so callers get a status code and payload instead of an exception. GetAccountDdl
 * opens a fresh connection on each call, streams the rows through MapValueForDdl, and turns any
 * failure inside its try block into a Fail result carrying the exception message.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class AccountRepository : IAccountRepository
    {
        /// <summary>
        /// Read once from the DefaultConnection connection string; each call builds its own
        /// SqlConnection from it, so no connection is shared between calls.
        /// </summary>
        private readonly string _connectionString;

        public AccountRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAccountDdl()
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspAccountDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    var response = new List<AccountModel>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapValueForDdl(reader));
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
                        // Only the exception message reaches the caller; the exception type and
                        // stack trace are dropped here.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        private AccountModel MapValueForDdl(SqlDataReader reader)
        {
            // The AccountId cast throws if the column is NULL or not an int, and GetAccountDdl
            // catches that as a Fail; ToString on a NULL code or description yields an empty
            // string.
            return new AccountModel
            {
                AccountId = (int)reader["AccountId"],
                AccountCode = reader["AccountCode"].ToString(),
                AccountDescription = reader["AccountDescription"].ToString()
            };
        }
    }
}
