/*
 * Reads and writes a trip's expense rows through SQL Server stored procedures, and most outcomes
 * are wrapped in a ResultMessage whose StatusCode tells the caller what happened. Each method
 * opens its own SqlConnection from the one stored connection string and disposes it before
 * returning, so no connection or reader is shared between calls and the methods can run in any
 * order. Reads stream rows through a SqlDataReader into one of two mappers, one for the list shape
 * and one for the single-row shape. Insert and update pass model fields as parameters and judge
 * success from the affected-row count, while delete returns nothing.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeTourExpenseDetailRepository : IEmployeeTourExpenseDetailRepository
    {
        /// <summary>
        /// This string is the only state shared across calls and is set once in the constructor.
        /// </summary>
        private readonly string _connectionString;

        public EmployeeTourExpenseDetailRepository(IConfiguration configuration)
        {
            // The null-forgiving mark hides a missing "DefaultConnection" entry, so the problem
            // only shows up when a method tries to open a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        /// <summary>
        /// Returns every row the select procedure yields for one trip as a list of DTOs. The list
        /// exists before the query runs and is never null, so an empty result set still returns
        /// Success with an empty list rather than NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetAll(int tripId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeTourExpenseDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @TripId is sent here, while GetEmployeeTourExpenseDetailDetails calls
                    // the same procedure with @TripDetailId instead.
                    cmd.Parameters.Add(new SqlParameter("@TripId", tripId));

                    List<EmployeeTourExpenseDetailDto> response = new List<EmployeeTourExpenseDetailDto>();

                    try
                    {
                        // Opening inside the try means a connection failure comes back as a Fail
                        // result instead of an exception.
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped while the reader is positioned on it, because
                                // the reader moves forward only.
                                response.Add(MapToList(reader));
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a cast error thrown by MapToList partway
                        // through, returns Fail with the exception text and drops the rows already
                        // read.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Reads columns by name from the current row. The int and decimal columns are unboxed
        /// directly, so a NULL in any of them throws InvalidCastException, which GetAll reports as
        /// Fail. Text columns go through ToString, so a NULL becomes an empty string, and the
        /// string casts and null-forgiving marks leave that value unchanged. The result set must
        /// include AccountCode, AccountDescription and MarketWorked, or the indexer throws.
        /// </summary>
        private EmployeeTourExpenseDetailDto MapToList(SqlDataReader reader)
        {
            return new EmployeeTourExpenseDetailDto
            {
                TripDetailId = (int)reader["TripDetailId"],
                TripId = (int)reader["TripId"],
                AccountId = (int)reader["AccountId"],
                Expense = (decimal)reader["Expense"],
                ModeOfTravel = (string)reader["ModeOfTravel"].ToString()!,
                ClassOfTravel = (string)reader["ClassOfTravel"].ToString()!,
                AccountCode = (string)reader["AccountCode"].ToString()!,
                AccountDescription = (string)reader["AccountDescription"].ToString()!,
                MarketWorked = (string)reader["MarketWorked"].ToString()!
            };
        }

        /// <summary>
        /// Fetches one expense row by its detail id. If the procedure returns several rows, the
        /// loop overwrites response each time and the last row wins. If it returns no rows,
        /// response stays null and the method returns NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeTourExpenseDetailDetails(int tripDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeTourExpenseDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripDetailId", tripDetailId));

                    EmployeeTourExpenseDetailModel? response = null;

                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Fills the model from six columns only, with the same NULL rules as MapToList: a NULL
        /// number throws, and a NULL text value becomes an empty string.
        /// </summary>
        private EmployeeTourExpenseDetailModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeTourExpenseDetailModel
            {
                TripDetailId = (int)reader["TripDetailId"],
                TripId = (int)reader["TripId"],
                AccountId = (int)reader["AccountId"],
                Expense = (decimal)reader["Expense"],
                ModeOfTravel = (string)reader["ModeOfTravel"].ToString()!,
                ClassOfTravel = (string)reader["ClassOfTravel"].ToString()!
            };
        }

        /// <summary>
        /// Sends six fields for the new row. Only the affected-row count is kept, so any generated
        /// TripDetailId is not returned to the caller.
        /// </summary>
        public async Task<ResultMessage> InsertEmployeeTourExpenseDetail(EmployeeTourExpenseDetailModel objEmployeeTourExpenseDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeTourExpenseDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripId", objEmployeeTourExpenseDetail.TripId));
                    cmd.Parameters.Add(new SqlParameter("@AccountId", objEmployeeTourExpenseDetail.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@Expense", objEmployeeTourExpenseDetail.Expense));
                    cmd.Parameters.Add(new SqlParameter("@ModeOfTravel", objEmployeeTourExpenseDetail.ModeOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@ClassOfTravel", objEmployeeTourExpenseDetail.ClassOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@MarketWorked", objEmployeeTourExpenseDetail.MarketWorked));

                    try
                    {
                        await sql.OpenAsync();
                        var response = 0;

                        response = await cmd.ExecuteNonQueryAsync();

                        // Success is reported only for a negative count, which ADO.NET returns
                        // when the command reports no row count, for example -1 under SET NOCOUNT
                        // ON. A count of 0 or 1 falls through to NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                    catch (Exception ex)
                    {
                        // Every exception, whether from the connection, a parameter or the
                        // procedure, is reported as DuplicateRecord with the exception message.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the row by TripDetailId and sends the trip, account, expense and both travel
        /// fields alongside it.
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeeTourExpenseDetail(EmployeeTourExpenseDetailModel objEmployeeTourExpenseDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeTourExpenseDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripDetailId", objEmployeeTourExpenseDetail.TripDetailId));
                    cmd.Parameters.Add(new SqlParameter("@TripId", objEmployeeTourExpenseDetail.TripId));
                    cmd.Parameters.Add(new SqlParameter("@AccountId", objEmployeeTourExpenseDetail.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@Expense", objEmployeeTourExpenseDetail.Expense));
                    cmd.Parameters.Add(new SqlParameter("@ModeOfTravel", objEmployeeTourExpenseDetail.ModeOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@ClassOfTravel", objEmployeeTourExpenseDetail.ClassOfTravel));

                    try
                    {
                        await sql.OpenAsync();
                        var response = 0;

                        response = await cmd.ExecuteNonQueryAsync();

                        // Uses the same rule as insert: only a negative count counts as Success,
                        // so a reported count of 1 returns NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                    catch (Exception ex)
                    {
                        // As with insert, any failure is labelled DuplicateRecord regardless of
                        // its cause.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other methods, this one has no try/catch and returns no ResultMessage, so
        /// connection and SQL errors reach the caller as exceptions. The affected-row count is also
        /// discarded, so the caller cannot tell from the return whether a row was removed.
        /// </summary>
        public async Task DeleteEmployeeTourExpenseDetail(int tripDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeTourExpenseDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripDetailId", tripDetailId));

                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
