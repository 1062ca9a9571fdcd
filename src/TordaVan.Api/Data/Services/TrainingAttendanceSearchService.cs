/*
 * Runs one stored-procedure search of training attendance records and wraps the result in a
 * ResultMessage instead of throwing. The constructor reads the connection string once. Each call
 * to TrainingAttendanceSearchList then opens its own connection and passes a work order id and an
 * optional date range. It turns each returned row into a TrainingAttendanceDto through
 * MapToTrainingAttendanceSearch.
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
    public class TrainingAttendanceSearchRepository : ITrainingAttendanceSearchRepository
    {
        /// <summary>
        /// Read once from the "DefaultConnection" entry, and each search opens and disposes a new
        /// SqlConnection with it, so no connection is held between calls.
        /// </summary>
        private readonly string _connectionString;

        public TrainingAttendanceSearchRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns Success with the mapped rows, or Fail with the exception message when opening,
        /// executing or mapping throws; a search that matches no rows still returns Success, with
        /// an empty list as the body.
        /// </summary>
        public async Task<ResultMessage> TrainingAttendanceSearchList(int workOrderId, DateTime? fromDate, DateTime? toDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingAttendanceSearchSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    // fromDate and toDate are nullable and go to the procedure unchanged; this
                    // method applies no date filtering of its own.
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    List<TrainingAttendanceDto> response = new List<TrainingAttendanceDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToTrainingAttendanceSearch(reader));
                            }
                        }

                        if (response != null)
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        else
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
        /// Reads columns by name: the integer columns are cast directly, so a NULL in any of them
        /// raises InvalidCastException, which the caller turns into a Fail result, while text
        /// columns go through ToString, so a NULL there becomes an empty string.
        /// </summary>
        private TrainingAttendanceDto MapToTrainingAttendanceSearch(SqlDataReader reader)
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
                TrainingToDateString = reader["TrainingToDateString"].ToString()
            };
        }

    }

}
