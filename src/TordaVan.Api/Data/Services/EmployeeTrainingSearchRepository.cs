/*
 * Runs the employee-training search procedure for a work order and a date range, and wraps the
 * outcome in a ResultMessage instead of throwing. The public method opens a new connection for
 * each call and maps each row through the private mapper. It returns either the list with a
 * Success status or the exception text with a Fail status.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeTrainingSearchRepository : IEmployeeTrainingSearchRepository
    {
        private readonly string _connectionString;

        public EmployeeTrainingSearchRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Opening, executing and mapping all sit inside the try block. A connection failure and a
        /// NULL in a cast column therefore both come back as Fail, with ex.Message as the body.
        /// Callers must check StatusCode before treating MessageBody as a list of TrainingDto.
        /// </summary>
        public async Task<ResultMessage> EmployeeEmployeeTrainingSearchList(int workOrderId, DateTime? fromDate, DateTime? toDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTrainingSearchSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    List<TrainingDto> response = new List<TrainingDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeTrainingSearch(reader));
                            }
                        }
                        // The list is created before the try block and is never null here. A
                        // search with no rows returns Success with an empty list.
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
            }
        }
        /// <summary>
        /// Integer ids and the Retraining flag are cast directly and throw on NULL, which the
        /// caller turns into a Fail result. Text columns, including TrainingMaterialUrl, become
        /// empty strings when NULL.
        /// </summary>
        private TrainingDto MapToEmployeeTrainingSearch(SqlDataReader reader)
        {
            return new TrainingDto()
            {
                TrainingId = (int)reader["TrainingId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TraineeId = (int)reader["TraineeId"],
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingMaterialName = reader["TrainingMaterialName"].ToString(),
                TrainingTopic = reader["TrainingTopic"].ToString(),
                Retraining = (bool)reader["Retraining"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                TrainerName = reader["TrainerName"].ToString(),
                TrainingMaterialUrl = reader["TrainingMaterialUrl"].ToString(),
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
            };
        }
    }
}
