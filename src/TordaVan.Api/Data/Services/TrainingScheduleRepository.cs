/*
 * Reads and writes training schedule records through SQL Server stored procedures and wraps each
 * outcome in a ResultMessage. Errors raised while opening, executing or mapping are caught and
 * returned as a status rather than thrown. Each public method opens its own SqlConnection from the
 * connection string captured at construction. It builds a stored-procedure command with named
 * parameters, then either runs a reader loop that hands each row to one of the private Map
 * methods, or runs a non-query whose return value picks the status. No state besides the
 * connection string is shared between calls, so the methods can be called in any order.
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
    /// <summary>
    /// Callers must check StatusCode before using MessageBody, because its type depends on the
    /// method and the status: a list, a single model, an int count, a MessageStatus value or an
    /// exception message string.
    /// </summary>
    public class TrainingScheduleRepository : ITrainingScheduleRepository
    {
        private readonly string _connectionString;
        public TrainingScheduleRepository(IConfiguration configuration)
        {
            // Read once here. If DefaultConnection is missing from configuration this is null, and
            // the failure only appears when a method opens its connection inside that method's try
            // block.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// The using declarations dispose the command and connection when the method returns,
        /// including on the paths that return from the catch block.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            // Only @CompanyId is sent. GetTrainingScheduleDetails calls the same procedure with
            // @TrainingScheduleId instead, so which rows come back depends on which parameter the
            // procedure receives.
            cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
            // The list is created before the query runs and is never reassigned, so the null check
            // below always takes the Success branch. Zero rows therefore give Success with an
            // empty list.
            var response = new List<TrainingScheduleDto>();
            try
            {
                // Opening happens inside try, so a bad connection string or an unreachable server
                // comes back as Fail rather than an exception.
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
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here with Fail and the exception text as MessageBody. This
                // includes an InvalidCastException raised by MapToList when an int or bit column
                // holds NULL.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Builds one list item from the current row. Integer and bit columns are cast directly, so
        /// a NULL in any of them throws. Text columns go through ToString, which turns a database
        /// NULL (DBNull) into an empty string. Dates and times arrive as preformatted strings such
        /// as ScheduledOnString, not as DateTime values.
        /// </summary>
        private TrainingScheduleDto MapToList(SqlDataReader reader)
        {
            return new TrainingScheduleDto
            {
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                TrainingTypeId = (int)reader["TrainingTypeId"],
                TrainingTopic = reader["TrainingTopic"].ToString(),
                IdentifiedByInitial = reader["IdentifiedByInitial"].ToString(),
                ScheduledOnString = reader["ScheduledOnString"].ToString(),
                TrainerIds = reader["TrainerIds"].ToString(),
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                TrainingFromTimeString = reader["TrainingFromTimeString"].ToString(),
                TrainingToTimeString = reader["TrainingToTimeString"].ToString(),
                TrainingCancel = (bool)reader["TrainingCancel"],
                TrainingCancelReason = reader["TrainingCancelReason"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                TrainingTypeName = reader["TrainingTypeName"].ToString(),
                TrainerName = reader["TrainerName"].ToString()
            };
        }
        public async Task<ResultMessage> GetTrainingScheduleDetails(int trainingScheduleId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));
            // Starts as null so that an empty result can be detected after the loop.
            TrainingScheduleModel response = null;
            try
            {
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row overwrites the previous one, so if the procedure returns
                        // several rows the last one wins. With zero rows, response stays null and
                        // the method returns NoRecordFound.
                        response = MapToDetail(reader);
                    }
                }
                if (response != null)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Unlike MapToList, this returns typed dates suited to editing. ScheduledOn is cast
        /// straight to DateTime, so it must not be NULL. The from and to dates are checked with
        /// Convert.IsDBNull first; for example, a NULL TrainingFromDate column yields a null
        /// property instead of a cast error. Times stay strings, and the name and cancel columns
        /// are not read.
        /// </summary>
        private TrainingScheduleModel MapToDetail(SqlDataReader reader)
        {
            return new TrainingScheduleModel
            {
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                TrainingTypeId = (int)reader["TrainingTypeId"],
                TrainingTopic = reader["TrainingTopic"].ToString(),
                IdentifiedByInitial = reader["IdentifiedByInitial"].ToString(),
                ScheduledOn = (DateTime)reader["ScheduledOn"],
                TrainerIds = reader["TrainerIds"].ToString(),
                TrainingFromDate = !Convert.IsDBNull(reader["TrainingFromDate"]) ? (DateTime?)reader["TrainingFromDate"] : null,
                TrainingToDate = !Convert.IsDBNull(reader["TrainingToDate"]) ? (DateTime?)reader["TrainingToDate"] : null,
                TrainingFromTime = reader["TrainingFromTime"].ToString(),
                TrainingToTime = reader["TrainingToTime"].ToString(),
            };
        }
        public async Task<ResultMessage> InsertTrainingSchedule(TrainingScheduleModel objTrainingSchedule)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleInsert", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            // Parameter names must match the procedure's parameter names. Values are taken from
            // the model as they are, so a null property becomes a parameter whose Value is null.
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objTrainingSchedule.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objTrainingSchedule.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objTrainingSchedule.SiteId));
            cmd.Parameters.Add(new SqlParameter("@TrainingTypeId", objTrainingSchedule.TrainingTypeId));
            cmd.Parameters.Add(new SqlParameter("@TrainingTopic", objTrainingSchedule.TrainingTopic));
            cmd.Parameters.Add(new SqlParameter("@IdentifiedByInitial", objTrainingSchedule.IdentifiedByInitial));
            cmd.Parameters.Add(new SqlParameter("@ScheduledOn", objTrainingSchedule.ScheduledOn));
            cmd.Parameters.Add(new SqlParameter("@TrainerIds", objTrainingSchedule.TrainerIds));
            cmd.Parameters.Add(new SqlParameter("@TrainingFromDate", objTrainingSchedule.TrainingFromDate));
            cmd.Parameters.Add(new SqlParameter("@TrainingToDate", objTrainingSchedule.TrainingToDate));
            cmd.Parameters.Add(new SqlParameter("@TrainingFromTime", objTrainingSchedule.TrainingFromTime));
            cmd.Parameters.Add(new SqlParameter("@TrainingToTime", objTrainingSchedule.TrainingToTime));
            // UserId is sent with the write but is not read back by any mapper in this class.
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingSchedule.UserId));
            try
            {
                await sql.OpenAsync();
                // ExecuteNonQueryAsync returns the number of affected rows, or -1 when the server
                // reports no row counts.
                var x = await cmd.ExecuteNonQueryAsync();
                // Only a negative result counts as success. For example, -1 gives Success with -1
                // as MessageBody, while 0 or any positive count such as 1 gives NoRecordFound.
                if (x < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = x };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // Every exception here is reported as DuplicateRecord with its message, whatever
                // its cause, so StatusCode alone cannot tell a constraint clash from a connection
                // error.
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }
        public async Task<ResultMessage> UpdateTrainingSchedule(TrainingScheduleModel objTrainingSchedule)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleUpdate", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", objTrainingSchedule.TrainingScheduleId));
            cmd.Parameters.Add(new SqlParameter("@CompanyId", objTrainingSchedule.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objTrainingSchedule.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objTrainingSchedule.SiteId));
            cmd.Parameters.Add(new SqlParameter("@TrainingTypeId", objTrainingSchedule.TrainingTypeId));
            cmd.Parameters.Add(new SqlParameter("@TrainingTopic", objTrainingSchedule.TrainingTopic));
            cmd.Parameters.Add(new SqlParameter("@IdentifiedByInitial", objTrainingSchedule.IdentifiedByInitial));
            cmd.Parameters.Add(new SqlParameter("@ScheduledOn", objTrainingSchedule.ScheduledOn));
            cmd.Parameters.Add(new SqlParameter("@TrainerIds", objTrainingSchedule.TrainerIds));
            cmd.Parameters.Add(new SqlParameter("@TrainingFromDate", objTrainingSchedule.TrainingFromDate));
            cmd.Parameters.Add(new SqlParameter("@TrainingToDate", objTrainingSchedule.TrainingToDate));
            cmd.Parameters.Add(new SqlParameter("@TrainingFromTime", objTrainingSchedule.TrainingFromTime));
            cmd.Parameters.Add(new SqlParameter("@TrainingToTime", objTrainingSchedule.TrainingToTime));
            cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingSchedule.UserId));
            try
            {
                await sql.OpenAsync();
                var x = await cmd.ExecuteNonQueryAsync();
                if (x < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = x };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Applies the same negative-count rule as the write methods, but exceptions map to Fail
        /// rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteTrainingSchedule(int trainingScheduleId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleDelete", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));
            try
            {
                await sql.OpenAsync();
                var x = await cmd.ExecuteNonQueryAsync();
                if (x < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = x };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Changes only the cancel flag and reason of one schedule. These are the values MapToList
        /// later reads back as TrainingCancel and TrainingCancelReason. The status rules match
        /// UpdateTrainingSchedule, including DuplicateRecord for any exception.
        /// </summary>
        public async Task<ResultMessage> UpdateTrainingScheduleCancel(TrainingScheduleUpdateCancelModel objCancel)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleUpdateCancel", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", objCancel.TrainingScheduleId));
            cmd.Parameters.Add(new SqlParameter("@TrainingCancel", objCancel.TrainingCancel));
            cmd.Parameters.Add(new SqlParameter("@TrainingCancelReason", objCancel.TrainingCancelReason));
            try
            {
                await sql.OpenAsync();
                var x = await cmd.ExecuteNonQueryAsync();
                if (x < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = x };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Follows the same single-row pattern as GetTrainingScheduleDetails: the last row wins,
        /// and zero rows give NoRecordFound. It calls its own procedure, whose columns are read by
        /// MapToDetailForTraining.
        /// </summary>
        public async Task<ResultMessage> GetTrainingScheduleSelectForEmployeeTraining(int trainingScheduleId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleSelectForEmployeeTraining", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));
            TrainingScheduleSelectForTrainingModel response = null;
            try
            {
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        response = MapToDetailForTraining(reader);
                    }
                }
                if (response != null)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Maps only trainer and timing fields, all through ToString, so NULL columns become empty
        /// strings and no cast can fail in this method. TrainingTime arrives as one string rather
        /// than separate from and to times, and TrainerIds stays the raw text as stored.
        /// </summary>
        private TrainingScheduleSelectForTrainingModel MapToDetailForTraining(SqlDataReader reader)
        {
            return new TrainingScheduleSelectForTrainingModel
            {
                TrainerIds = reader["TrainerIds"].ToString(),
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                TrainerName = reader["TrainerName"].ToString(),
                TrainingTime = reader["TrainingTime"].ToString(),
                TrainingTopic = reader["TrainingTopic"].ToString(),
                TrainerEmail = reader["TrainerEmail"].ToString()
            };
        }
        /// <summary>
        /// Lists schedules for one site. As in GetAll, the list exists before the query, so a site
        /// with no schedules still gives Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> GetTrainingScheduleDropDown(int siteId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspTrainingScheduleDdlSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
            var response = new List<TrainingScheduleModel>();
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
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }
        /// <summary>
        /// Fills only the id and topic; every other property of the returned TrainingScheduleModel
        /// keeps its default value. A NULL TrainingScheduleId column throws on the cast, and
        /// GetTrainingScheduleDropDown returns that as Fail.
        /// </summary>
        private TrainingScheduleModel MapToDropDown(SqlDataReader reader)
        {
            return new TrainingScheduleModel
            {
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingTopic = reader["TrainingTopic"].ToString()
            };
        }
    }
}
