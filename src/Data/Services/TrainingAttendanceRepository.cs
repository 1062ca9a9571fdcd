/*
 * Reads and writes training attendance records through SQL Server stored procedures, with a fresh
 * connection from the "DefaultConnection" string for every call. The list and detail reads both
 * call udspTrainingAttendanceSelect, one with @CompanyId and one with @TrainingAttendanceId, and
 * map rows through separate private mappers. Those reads and the delete return a ResultMessage and
 * turn caught exceptions into Fail plus the message text. Insert and update return a plain Task
 * with no try/catch, so their errors reach the caller as exceptions. No state is shared between
 * calls apart from the connection string.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Keeps only the connection string; each method creates, uses and disposes its own connection
    /// and command.
    /// </summary>
    public class TrainingAttendanceRepository : ITrainingAttendanceRepository
    {
        #region Variables
        private readonly string _connectionString;

        #endregion

        #region Constructor
        public TrainingAttendanceRepository(IConfiguration configuration)
        {
            // If the name is missing, this is null. The reads and the delete then return Fail when
            // OpenAsync runs, while insert and update throw to their caller.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion
        // GET: List
        public async Task<ResultMessage> GetAll(int companyId)
        {
            // Lists the attendance rows for companyId. Zero rows give Success with an empty list;
            // an error while opening, reading or mapping gives Fail and drops any rows already
            // mapped.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingAttendanceSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));


                    List<TrainingAttendanceDto> Response = new List<TrainingAttendanceDto>();
                    try
                    {
                        // Open connection
                        await sql.OpenAsync();

                        // Execute the command and read results
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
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
        /// Reads nineteen columns by name, so every one must be present in the list result set.
        /// TrainerIds and both date fields arrive as strings and are copied as-is through ToString,
        /// where NULL becomes "". EvaluationRating is the only column mapped to null on DBNull; a
        /// NULL in any of the seven integer id columns throws, which GetAll turns into Fail.
        /// </summary>
        private TrainingAttendanceDto MapToList(SqlDataReader reader)
        {
            return new TrainingAttendanceDto
            {
                TrainingAttendanceId = (int)reader["TrainingAttendanceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                TrainerIds = reader["TrainerIds"].ToString(),
                AttendanceStatus = reader["AttendanceStatus"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                TrainingTopic = reader["TrainingTopic"].ToString(),
                TraineeName = reader["TraineeName"].ToString(),
                TrainerName = reader["TrainerName"].ToString(),

                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                EvaluationRating = reader["EvaluationRating"] == DBNull.Value ? (int?)null : (int?)reader["EvaluationRating"],
            };
        }
        // GET: Details
        public async Task<ResultMessage> GetTrainingAttendanceDetails(int trainingAttendanceId)
        {
            // Uses the same procedure as GetAll but keyed by @TrainingAttendanceId. The loop keeps
            // the last row read, so Response stays null, and NoRecordFound is returned, only when
            // no row comes back.
            using var sql = new SqlConnection(_connectionString);

            using var cmd = new SqlCommand("udspTrainingAttendanceSelect", sql);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingAttendanceId", trainingAttendanceId));

            TrainingAttendanceModel Response = null;
            try
            {
                // Open connection
                await sql.OpenAsync();

                // Execute the command and read results
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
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
        private TrainingAttendanceModel MapToDetail(SqlDataReader reader)
        {
            return new TrainingAttendanceModel
            {
                TrainingAttendanceId = (int)reader["TrainingAttendanceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                TrainerIds = reader["TrainerIds"].ToString(),
                AttendanceStatus = reader["AttendanceStatus"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                TrainingTime = reader["TrainingTime"].ToString(),
                TrainerName = reader["TrainerName"].ToString(),
            };
        }
        // Post: Insert
        public async Task InsertTrainingAttendance(TrainingAttendanceModel objTrainingAttendance)
        {
            // Sends nine fields to udspTrainingAttendanceInsert. There is no try/catch and no
            // return value, so a failed open or a procedure error reaches the caller as an
            // exception, and success shows only as the task completing. The affected-row count is
            // discarded.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainingAttendanceInsert", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objTrainingAttendance.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objTrainingAttendance.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objTrainingAttendance.SiteId));
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objTrainingAttendance.WorkOrderId));
            cmd.Parameters.Add(new SqlParameter("@TrainingId", objTrainingAttendance.TrainingId));
            cmd.Parameters.Add(new SqlParameter("@TraineeId", objTrainingAttendance.TraineeId));
            // TrainerIds goes out as a single string, in the same form the mappers read back from
            // the TrainerIds column.
            cmd.Parameters.Add(new SqlParameter("@TrainerIds", objTrainingAttendance.TrainerIds));
            cmd.Parameters.Add(new SqlParameter("@AttendanceStatus", objTrainingAttendance.AttendanceStatus));
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingAttendance.UserId));

            await sql.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
        }
        // Put: Update
        public async Task UpdateTrainingAttendance(TrainingAttendanceModel objTrainingAttendance)
        {
            // Sends only the record id, AttendanceStatus and UserId, so any other values on the
            // model are ignored here. As with the insert, errors propagate to the caller and the
            // row count is discarded.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainingAttendanceUpdate", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@TrainingAttendanceId", objTrainingAttendance.TrainingAttendanceId));
            cmd.Parameters.Add(new SqlParameter("@AttendanceStatus", objTrainingAttendance.AttendanceStatus));
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingAttendance.UserId));

            await sql.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
        }
        // Delete: Remove
        public async Task<ResultMessage> DeleteTrainingAttendance(int trainingAttendanceId)
        {
            // Returns a ResultMessage like the read methods; an exception raised while opening or
            // executing is caught and reported as Fail with its message.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspTrainingAttendanceDelete", sql);

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingAttendanceId", trainingAttendanceId));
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
    }
}
