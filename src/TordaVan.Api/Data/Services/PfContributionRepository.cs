/*
 * Reads and writes PF contribution rate records in SQL Server through stored procedures. Each
 * public method builds a command for one named procedure, binds values from its argument, runs it
 * and wraps the outcome in a ResultMessage whose StatusCode is Success, NoRecordFound, Fail or
 * DuplicateRecord. Rows read back become PfContributionModel objects through one mapper, which the
 * list read and the detail read share. The methods share only the connection string, so they need
 * no call order, and each opens and disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Repository behind IPfContributionRepository. Callers read the result from
    /// ResultMessage.StatusCode, because the public methods catch exceptions raised while opening
    /// or executing instead of throwing them.
    /// </summary>
    public class PfContributionRepository : IPfContributionRepository
    {
        /// <summary>
        /// Set once in the constructor and read by every method to create a new connection per
        /// call.
        /// </summary>
        private readonly string _connectionString;
        #region Constructor
        public PfContributionRepository(IConfiguration configuration)
        {
            // Reads the "DefaultConnection" entry from configuration. A missing or wrong entry
            // shows up only later, when a method builds or opens its connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion


        #region Select
        /// <summary>
        /// Returns every row the select procedure yields when it gets no parameters. On success the
        /// body is a List&lt;PfContributionModel&gt;, in the order the procedure returns the rows.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPfContributionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The list is created before the try block, so an empty result set leaves it
                    // empty rather than null.
                    List<PfContributionModel> response = new List<PfContributionModel>();
                    try
                    {
                        // Any failure from here on, including a failed open, a bad cast in
                        // MapToList or a procedure error, goes to the catch block and comes back
                        // as Fail with the exception message.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped as it is read. A list of three rows gives
                                // three models.
                                response.Add(MapToList(reader));
                            }
                        }
                        // The body is the list itself, whether it holds rows or is empty.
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
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        // The body carries only the exception message, not the exception object.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Builds one model from the reader's current row by column name, so the procedure must
        /// return every column named here. Non-nullable columns are cast directly, and a DBNull in
        /// any of them throws an InvalidCastException, which the caller's catch turns into Fail.
        /// ApplicableTo is the one column checked for DBNull, and a DBNull there maps to null. The
        /// two string columns are copied with ToString() as the procedure formats them.
        /// </summary>
        private PfContributionModel MapToList(SqlDataReader reader)
        {
            return new PfContributionModel
            {
                ContributionId = (int)reader["ContributionId"],
                PfContribution = (decimal)reader["PfContribution"],
                EpsContribution = (decimal)reader["EpsContribution"],
                EdliContribution = (decimal)reader["EdliContribution"],
                AdministrativeCharge = (decimal)reader["AdministrativeCharge"],
                ApplicableFrom = (System.DateTime)reader["ApplicableFrom"],
                ApplicableTo = Convert.IsDBNull(reader["ApplicableTo"])? null : (System.DateTime)reader["ApplicableTo"],
                ApplicableFromString = reader["ApplicableFromString"].ToString(),
                ApplicableToString = reader["ApplicableToString"].ToString()
            };
        }
        #endregion


        #region Details
        public async Task<ResultMessage> GetPfContributionDetails(int contributionId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPfContributionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContributionId", contributionId));
                    // Starts as null so that the check after the read can tell whether any row
                    // arrived.
                    PfContributionModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each row overwrites response. If the procedure returns several rows,
                            // the last one is the result.
                            while (await reader.ReadAsync())
                            {
                                response = MapToList(reader);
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
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }
        #endregion


        #region Insert
        /// <summary>
        /// Adds a record through the insert procedure. It binds every rate field, both
        /// applicability dates and the UserId of the acting user, but not ContributionId.
        /// </summary>
        public async Task<ResultMessage> InsertPfContribution(PfContributionModel objPfContribution)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPfContributionInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PfContribution", objPfContribution.PfContribution));
                    cmd.Parameters.Add(new SqlParameter("@EpsContribution", objPfContribution.EpsContribution));
                    cmd.Parameters.Add(new SqlParameter("@EdliContribution", objPfContribution.EdliContribution));
                    cmd.Parameters.Add(new SqlParameter("@AdministrativeCharge", objPfContribution.AdministrativeCharge));
                    cmd.Parameters.Add(new SqlParameter("@ApplicableFrom", objPfContribution.ApplicableFrom));
                    // ApplicableTo is nullable on the model and is passed through without
                    // conversion.
                    cmd.Parameters.Add(new SqlParameter("@ApplicableTo", objPfContribution.ApplicableTo));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objPfContribution.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns a rows-affected count. It returns -1 when
                        // no count is reported, for example when the procedure sets NOCOUNT on.
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Only a negative count counts as Success, and the body is that count.
                        // Zero or a positive count, such as 1, falls through to NoRecordFound.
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
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        // Every exception here is reported as DuplicateRecord, whatever its cause,
                        // with its message in the body.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }
        #endregion


        #region Update
        public async Task<ResultMessage> UpdatePfContribution(PfContributionModel objPfContribution)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPfContributionUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContributionId", objPfContribution.ContributionId));
                    cmd.Parameters.Add(new SqlParameter("@PfContribution", objPfContribution.PfContribution));
                    cmd.Parameters.Add(new SqlParameter("@EpsContribution", objPfContribution.EpsContribution));
                    cmd.Parameters.Add(new SqlParameter("@EdliContribution", objPfContribution.EdliContribution));
                    cmd.Parameters.Add(new SqlParameter("@AdministrativeCharge", objPfContribution.AdministrativeCharge));
                    cmd.Parameters.Add(new SqlParameter("@ApplicableFrom", objPfContribution.ApplicableFrom));
                    cmd.Parameters.Add(new SqlParameter("@ApplicableTo", objPfContribution.ApplicableTo));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objPfContribution.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Uses the same rule as the insert: a negative count such as -1 means
                        // Success, and zero or more means NoRecordFound.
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
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        // As in the insert, any failure is reported as DuplicateRecord.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }
        #endregion


        #region Delete
        /// <summary>
        /// Removes a record through the delete procedure, identified only by its id.
        /// </summary>
        public async Task<ResultMessage> DeletePfContribution(int contributionId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPfContributionDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContributionId", contributionId));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Uses the same negative-count rule as the insert and update.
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
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        // Unlike the insert and update, failures here are reported as Fail.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }
        #endregion
    }
}
