/*
 * Reads and writes training records, their trainees and dropdown data through SQL Server stored
 * procedures. Every public method opens its own connection from the string read in the
 * constructor, so calls share no other state. Rows are mapped by private helpers, one per result
 * shape. The read methods and DeleteTraining let exceptions propagate, while InsertTraining and
 * UpdateTraining catch them and report the outcome as a ResultMessage. GetAll and
 * GetTrainingDetails call the same procedure and differ only in whether @CompanyId or @TrainingId
 * is sent.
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
    public class TrainingRepository : ITrainingRepository
    {
        private readonly string _connectionString;
        public TrainingRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<TrainingDto>> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<TrainingDto> response = new List<TrainingDto>();

                    // Not inside a try block, so a failure to open or execute propagates, though
                    // the using blocks still dispose reader, command and connection.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        public async Task<TrainingModel> GetTrainingDetails(int trainingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingId", trainingId));

                    TrainingModel response = new TrainingModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Maps the wide list row, including joined names such as CompanyName and TrainerName; int
        /// and bool columns are cast directly and throw InvalidCastException on NULL, whereas
        /// ToString turns a NULL text column into an empty string.
        /// </summary>
        private TrainingDto MapToList(SqlDataReader reader)
        {
            return new TrainingDto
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
                TrainingToDateString = reader["TrainingToDateString"].ToString()
            };
        }

        private TrainingModel MapToDetail(SqlDataReader reader)
        {
            return new TrainingModel
            {
                TrainingId = (int)reader["TrainingId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingMaterialName = reader["TrainingMaterialName"].ToString(),
                TrainerIds = reader["TrainerIds"].ToString(),
                TraineeId = (int)reader["TraineeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                Retraining = (bool)reader["Retraining"]
            };
        }

        /// <summary>
        /// Adds a training from the model's ids, material fields, trainer list and UserId;
        /// TrainingId is not sent.
        /// </summary>
        public async Task<ResultMessage> InsertTraining(TrainingModel objTraining)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objTraining.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objTraining.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objTraining.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objTraining.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", objTraining.TrainingScheduleId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingMaterialName", objTraining.TrainingMaterialName));
                    // TrainerIds is sent as one string value, the same single column that
                    // MapToDetail reads back.
                    cmd.Parameters.Add(new SqlParameter("@TrainerIds", objTraining.TrainerIds));
                    cmd.Parameters.Add(new SqlParameter("@TraineeId", objTraining.TraineeId));
                    cmd.Parameters.Add(new SqlParameter("@Retraining", objTraining.Retraining));
                    cmd.Parameters.Add(new SqlParameter("@TrainingMaterialUrl", objTraining.TrainingMaterialUrl));
                    // UserId is sent with the row, but none of the mappers here read it back.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objTraining.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected-row count, or -1 when the
                        // procedure reports no counts; only a negative value maps to Success, so a
                        // result of 0 or 1 comes back as NoRecordFound.
                        int i = await cmd.ExecuteNonQueryAsync();
                        if (i < 0)
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = i };
                        else
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, including a failure to open the connection, is
                        // reported as DuplicateRecord with the exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Updates the training picked by TrainingId with the same fields as InsertTraining except
        /// TrainingMaterialUrl, which is not sent. The result maps the same way: a negative count
        /// is Success, 0 or more is NoRecordFound, and any exception becomes DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> UpdateTraining(TrainingModel objTraining)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingId", objTraining.TrainingId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objTraining.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objTraining.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objTraining.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objTraining.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", objTraining.TrainingScheduleId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingMaterialName", objTraining.TrainingMaterialName));
                    cmd.Parameters.Add(new SqlParameter("@TrainerIds", objTraining.TrainerIds));
                    cmd.Parameters.Add(new SqlParameter("@TraineeId", objTraining.TraineeId));
                    cmd.Parameters.Add(new SqlParameter("@Retraining", objTraining.Retraining));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objTraining.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        if (i < 0)
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = i };
                        else
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Returns nothing and catches nothing, so the caller cannot tell how many rows were
        /// removed, and any SQL error surfaces as an exception.
        /// </summary>
        public async Task DeleteTraining(int trainingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingId", trainingId));

                    await sql.OpenAsync();
                    // The affected-row count is discarded.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns the trainees the procedure matches for a work order and training schedule, each
        /// with a name and email address; no matching rows yields an empty list.
        /// </summary>
        public async Task<List<AllocatedEmployeeTrainingModel>> GetAllocatedEmployeeDetails(int workOrderId, int trainingScheduleId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAllocatedEmployeeDdlSelectForEmployeeTraining", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));

                    List<AllocatedEmployeeTrainingModel> response = new List<AllocatedEmployeeTrainingModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToEmployeeList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Only TrainingId and TraineeId are cast, so those two columns must be non-NULL, while a
        /// NULL name or email becomes an empty string.
        /// </summary>
        private AllocatedEmployeeTrainingModel MapToEmployeeList(SqlDataReader reader)
        {
            return new AllocatedEmployeeTrainingModel
            {
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                EmailId = reader["EmailId"].ToString()
            };
        }

        /// <summary>
        /// Takes the same work order and schedule ids as GetAllocatedEmployeeDetails but calls a
        /// different procedure and maps rows without an email address; an empty result gives an
        /// empty list.
        /// </summary>
        public async Task<List<TrainingEmployeeForAttendanceModel>> GetEmployeeForTrainingAttendance(int workOrderId, int trainingScheduleId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSelectEmployeeForTrainingAttendance", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));

                    List<TrainingEmployeeForAttendanceModel> response = new List<TrainingEmployeeForAttendanceModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToTrainingAttendanceList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        private TrainingEmployeeForAttendanceModel MapToTrainingAttendanceList(SqlDataReader reader)
        {
            return new TrainingEmployeeForAttendanceModel
            {
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                EmployeeName = reader["EmployeeName"].ToString()
            };
        }

        /// <summary>
        /// Returns only the schedule id and topic for each row of one work order; the id carried is
        /// TrainingScheduleId, not TrainingId.
        /// </summary>
        public async Task<List<TrainingDdlModel>> GetTrainingForDdl(int workOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));

                    List<TrainingDdlModel> response = new List<TrainingDdlModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// TrainingScheduleId is cast directly, so a NULL in that column throws
        /// InvalidCastException, while a NULL topic becomes an empty string.
        /// </summary>
        private TrainingDdlModel MapForDdl(SqlDataReader reader)
        {
            return new TrainingDdlModel
            {
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingTopic = reader["TrainingTopic"].ToString()
            };
        }
    }

}
