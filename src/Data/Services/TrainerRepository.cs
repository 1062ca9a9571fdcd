/*
 * Reads and writes trainer records in SQL Server through stored procedures. Every method opens its
 * own connection from the "DefaultConnection" string, which is the only state the class keeps, so
 * calls need no particular order. Read methods stream rows through a private mapper into a list or
 * a single object. Write methods pass model fields as named parameters. Each public method wraps
 * its outcome in a ResultMessage, where StatusCode says what happened and MessageBody carries
 * data, a status value or the exception text. Errors raised inside each try are returned rather
 * than thrown.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no per-call state: each method creates, uses and disposes its own connection and
    /// command, so instances share nothing but the connection string.
    /// </summary>
    public class TrainerRepository : ITrainerRepository
    {
        #region Variables
        /// <summary>
        /// Set once in the constructor and read by every method; readonly keeps it fixed for the
        /// instance's lifetime.
        /// </summary>
        private readonly string _connectionString;

        #endregion

        #region Constructor
        public TrainerRepository(IConfiguration configuration)
        {
            // GetConnectionString reads the ConnectionStrings section. If the name is missing,
            // this field is null and the problem only shows when a method opens a connection.
            // OpenAsync sits inside each try, so the caller gets back Fail rather than an
            // exception.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion
        // GET: List
        public async Task<ResultMessage> GetAll(int companyId)
        {
            // Lists the rows udspTrainerSelect returns for companyId, each mapped by MapToList.
            // The nested using blocks dispose the reader, command and connection on every exit
            // path, including the return from the catch.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainerSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // GetTrainerDetails calls this same procedure, but sends @TrainerId instead of
                    // @CompanyId.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));


                    // Created before the try, so a result set with zero rows still produces
                    // Success with an empty list, not null.
                    List<TrainerDto> Response = new List<TrainerDto>();
                    try
                    {
                        // Open connection
                        await sql.OpenAsync();

                        // Execute the command and read results
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // ReadAsync returns false after the last row, so exactly one DTO is
                            // added per returned row, in the order the procedure emits them.
                            while (await reader.ReadAsync())
                            {
                                // A missing column throws IndexOutOfRangeException, and a NULL in
                                // a non-nullable column throws InvalidCastException. Either one
                                // lands in the catch below, so the whole call returns Fail and any
                                // rows already mapped are discarded.
                                Response.Add(MapToList(reader));
                            }
                        }

                        if (Response != null)
                        {

                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = Response,
                            };

                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {

                        // The body becomes the exception text, so callers must check StatusCode
                        // before treating MessageBody as a list.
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
        /// Builds the list DTO from the current row by column name, so the result set must contain
        /// all thirteen columns read here. Int and bool columns are cast directly and throw on
        /// NULL; only EmployeeId is turned into null. Text columns go through ToString, so a NULL
        /// OutsiderName, for example, yields "" rather than null.
        /// </summary>
        private TrainerDto MapToList(SqlDataReader reader)
        {
            return new TrainerDto
            {
                TrainerId = (int)reader["TrainerId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                EmployeeId = reader["EmployeeId"] == DBNull.Value ? (int?)null : (int?)reader["EmployeeId"],
                Outsider = (bool)reader["Outsider"],
                OutsiderCode = reader["OutsiderCode"].ToString(),
                OutsiderName = reader["OutsiderName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                OutsiderEmailId = reader["OutsiderEmailId"].ToString()
            };
        }
        // GET: Details
        public async Task<ResultMessage> GetTrainerDetails(int trainerId)
        {
            // Fetches one trainer by id through the list procedure. The using declarations dispose
            // the command and connection when the method exits, after the ResultMessage has been
            // built.
            using var sql = new SqlConnection(_connectionString);

            using var cmd = new SqlCommand("udspTrainerSelect", sql);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainerId", trainerId));

            // Stays null unless at least one row is read; that null is what selects the
            // NoRecordFound branch below.
            TrainerModel Response = null;
            try
            {
                // Open connection
                await sql.OpenAsync();

                // Execute the command and read results
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    // Each row overwrites Response, so only the last one read is returned. For
                    // example, if two rows come back, the caller sees the second row's values.
                    while (await reader.ReadAsync())
                    {
                        Response = MapToDetail(reader);
                    }
                }

                if (Response != null)
                {

                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Success,
                        MessageBody = Response,
                    };

                }
                else
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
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
        /// <summary>
        /// Maps the narrower detail shape: nine trainer columns, without the company, party, site
        /// and employee names that MapToList reads. The detail query therefore needs at least these
        /// columns. The casting rules are the same as in MapToList: NULL in an id or in Outsider
        /// throws, NULL text becomes an empty string, and only EmployeeId becomes null.
        /// </summary>
        private TrainerModel MapToDetail(SqlDataReader reader)
        {
            return new TrainerModel
            {
                TrainerId = (int)reader["TrainerId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                EmployeeId = reader["EmployeeId"] == DBNull.Value ? (int?)null : (int?)reader["EmployeeId"],
                Outsider = (bool)reader["Outsider"],
                OutsiderCode = reader["OutsiderCode"].ToString(),
                OutsiderName = reader["OutsiderName"].ToString(),
                OutsiderEmailId = reader["OutsiderEmailId"].ToString(),
            };
        }
        // Post: Insert
        public async Task<ResultMessage> InsertTrainer(TrainerModel objTrainer)
        {
            // Adds a trainer through udspTrainerInsert. No @TrainerId or @OutsiderCode parameter
            // is sent, and parameter names must match the procedure's exactly.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainerInsert", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // Parameters are read from objTrainer before the try. A null model therefore throws
            // NullReferenceException straight to the caller instead of being returned as a
            // ResultMessage.
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objTrainer.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objTrainer.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objTrainer.SiteId));
            // The object cast lets ?? mix the nullable int with DBNull.Value. A parameter whose
            // Value is C# null counts as not supplied, so a missing EmployeeId is sent as
            // DBNull.Value, which becomes SQL NULL.
            cmd.Parameters.Add(new SqlParameter("@EmployeeId", (object)objTrainer.EmployeeId ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@Outsider", objTrainer.Outsider));
            cmd.Parameters.Add(new SqlParameter("@OutsiderName", objTrainer.OutsiderName));
            cmd.Parameters.Add(new SqlParameter("@OutsiderEmailId", objTrainer.OutsiderEmailId));
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainer.UserId));
            try
            {
                await sql.OpenAsync();

                int rowsAffected = (int)await cmd.ExecuteNonQueryAsync();

                if (rowsAffected < 0)
                {

                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Success,
                        MessageBody = rowsAffected,
                    };

                }
                else
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {

                return new ResultMessage
                {
                    StatusCode = MessageStatus.DuplicateRecord,
                    MessageBody = ex.Message
                };
            }
        }
        // Put:Update
        public async Task<ResultMessage> UpdateTrainer(TrainerModel objTrainer)
        {
            // Sends every editable field through udspTrainerUpdate, including OutsiderCode and the
            // TrainerId, then maps the returned count and any exception the same way InsertTrainer
            // does.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainerUpdate", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // As in the insert, these property reads happen before the try, so a null objTrainer
            // throws to the caller.
            cmd.Parameters.Add(new SqlParameter("@TrainerId", objTrainer.TrainerId));
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objTrainer.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objTrainer.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objTrainer.SiteId));
            cmd.Parameters.Add(new SqlParameter("@EmployeeId", (object)objTrainer.EmployeeId ?? DBNull.Value));
            cmd.Parameters.Add(new SqlParameter("@Outsider", objTrainer.Outsider));
            cmd.Parameters.Add(new SqlParameter("@OutsiderCode", objTrainer.OutsiderCode));
            cmd.Parameters.Add(new SqlParameter("@OutsiderName", objTrainer.OutsiderName));
            cmd.Parameters.Add(new SqlParameter("@OutsiderEmailId", objTrainer.OutsiderEmailId));
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainer.UserId));
            try
            {
                await sql.OpenAsync();

                int rowsAffected = (int)await cmd.ExecuteNonQueryAsync();

                if (rowsAffected < 0)
                {

                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Success,
                        MessageBody = rowsAffected,
                    };

                }
                else
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {

                return new ResultMessage
                {
                    StatusCode = MessageStatus.DuplicateRecord,
                    MessageBody = ex.Message
                };
            }
        }
        // Delete: Remove
        public async Task<ResultMessage> DeleteTrainer(int trainerId)
        {
            // Removes a trainer by id using the same open-execute-wrap flow as the update, except
            // that a caught exception is reported as Fail.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainerDelete", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainerId", trainerId));
            try
            {
                await sql.OpenAsync();

                int rowsAffected = (int)await cmd.ExecuteNonQueryAsync();

                if (rowsAffected < 0)
                {

                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Success,
                        MessageBody = rowsAffected,
                    };

                }
                else
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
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

        #region Dropdown
        // GET: Dropdown
        public async Task<ResultMessage> GetTrainerForDdl(int companyId)
        {
            // Returns id/name pairs from udspTrainerDdlSelect for one company. It follows the same
            // flow as GetAll: no rows gives Success with an empty list, and an open, read or
            // mapping error gives Fail with the exception text.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainerDdlSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));


                    List<TrainerDdlModel> Response = new List<TrainerDdlModel>();
                    try
                    {
                        // Open connection
                        await sql.OpenAsync();

                        // Execute the command and read results
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row becomes one TrainerDdlModel. Rows are kept in the order
                                // the procedure returns them, which sets the order the dropdown
                                // shows.
                                Response.Add(MapToDropDown(reader));
                            }
                        }

                        if (Response != null)
                        {

                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = Response,
                            };

                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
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
        /// Reads only TrainerId and TrainerName. A NULL TrainerId throws InvalidCastException,
        /// while a NULL name becomes an empty string.
        /// </summary>
        private TrainerDdlModel MapToDropDown(SqlDataReader reader)
        {
            return new TrainerDdlModel
            {
                TrainerId = (int)reader["TrainerId"],
                TrainerName = reader["TrainerName"].ToString()
            };
        }
        #endregion
    }
}
