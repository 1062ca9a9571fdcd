/*
 * Reads and updates training-evaluation records in SQL Server through stored procedures, opening a
 * new connection for each call. Each public method builds a SqlCommand for a named procedure, adds
 * its parameters, opens the connection just before executing and maps each result row through a
 * private mapper. GetAll and GetEmployeeTrainingEvaluationDetails call the same select procedure
 * with different parameters and read different column sets from its rows. Database and cast errors
 * are not caught here and reach the caller.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeTrainingEvaluationRepository : IEmployeeTrainingEvaluationRepository
    {
        private readonly string _connectionString;

        /// <summary>
        /// The connection string is read once from the DefaultConnection entry. If that entry is
        /// absent the field holds null, and the failure appears only when a method first opens a
        /// connection.
        /// </summary>
        public EmployeeTrainingEvaluationRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one entry per row the select procedure yields for the company, in reader order.
        /// With no rows the result is an empty list, not null.
        /// </summary>
        public async Task<List<TrainingEvaluationDto>> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingEvaluationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the company id is sent here, while the detail lookup sends only the
                    // attendance id. The rows returned for each parameter must carry every column
                    // that the matching mapper reads.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<TrainingEvaluationDto> response = new List<TrainingEvaluationDto>();

                    // The connection is opened after the command is fully built. The using blocks
                    // close the reader, then dispose the command and the connection, even when
                    // reading throws.
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToListTrainingEvaluation(reader));
                        }
                    }
                    return response;

                }
            }
        }

        /// <summary>
        /// Maps the current row by column name. Id columns and RetrainingRequired are cast
        /// directly, so a database NULL there throws InvalidCastException. Text columns go through
        /// ToString, which turns NULL into an empty string. EvaluationRating is the only column
        /// mapped to null; for example, NULL rating and NULL Remarks give EvaluationRating null and
        /// Remarks "".
        /// </summary>
        private TrainingEvaluationDto MapToListTrainingEvaluation(SqlDataReader reader)
        {
            return new TrainingEvaluationDto()
            {
                TrainingAttendanceId = (int)reader["TrainingAttendanceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                TrainerIds = reader["TrainerIds"].ToString(),
                EvaluationRating = Convert.IsDBNull(reader["EvaluationRating"]) ? null : (int)reader["EvaluationRating"],
                Remarks = reader["Remarks"].ToString(),
                RetrainingRequired = (bool)reader["RetrainingRequired"],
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

        /// <summary>
        /// Each row read overwrites response, so if several rows come back the last one wins. With
        /// no rows the caller gets a default-constructed TrainingEvaluationModel rather than null.
        /// </summary>
        public async Task<TrainingEvaluationModel> GetEmployeeTrainingEvaluationDetails(int trainingAttendanceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingEvaluationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingAttendanceId", trainingAttendanceId));

                    TrainingEvaluationModel response = new TrainingEvaluationModel();

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        /// Uses the same null rules as the list mapper, but reads EmployeeName, TrainingScheduleId,
        /// TrainingTime and TrainerName instead of the name columns. A NULL TrainingScheduleId
        /// throws.
        /// </summary>
        private TrainingEvaluationModel MapToDetail(SqlDataReader reader)
        {
            return new TrainingEvaluationModel()
            {
                TrainingAttendanceId = (int)reader["TrainingAttendanceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TrainingId = (int)reader["TrainingId"],
                TraineeId = (int)reader["TraineeId"],
                TrainerIds = reader["TrainerIds"].ToString(),
                EvaluationRating = Convert.IsDBNull(reader["EvaluationRating"]) ? null : (int)reader["EvaluationRating"],
                Remarks = reader["Remarks"].ToString(),
                RetrainingRequired = (bool)reader["RetrainingRequired"],
                EmployeeName = reader["EmployeeName"].ToString(),
                TrainingScheduleId = (int)reader["TrainingScheduleId"],
                TrainingFromDateString = reader["TrainingFromDateString"].ToString(),
                TrainingToDateString = reader["TrainingToDateString"].ToString(),
                TrainingTime = reader["TrainingTime"].ToString(),
                TrainerName = reader["TrainerName"].ToString()
            };
        }

        /// <summary>
        /// Returns one entry per row for the work order and training schedule pair. Both ids are
        /// sent as given, with no range check.
        /// </summary>
        public async Task<List<EmployeeForTrainingEvaluationModel>> GetEmployeeForTrainingEvaluation(int workOrderId, int trainingScheduleId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSelectEmployeeForTrainingEvaluation", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingScheduleId", trainingScheduleId));

                    List<EmployeeForTrainingEvaluationModel> response = new List<EmployeeForTrainingEvaluationModel>();

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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

        /// <summary>
        /// TrainingAttendanceId is the key that the detail lookup and UpdateTrainingEvaluation take
        /// for the same record.
        /// </summary>
        private EmployeeForTrainingEvaluationModel MapToList(SqlDataReader reader)
        {
            return new EmployeeForTrainingEvaluationModel()
            {
                TrainingAttendanceId = (int)reader["TrainingAttendanceId"],
                TraineeId = (int)reader["TraineeId"],
                EmployeeName = reader["EmployeeName"].ToString()
            };
        }
        /// <summary>
        /// Sends the rating, remarks, retraining flag and evaluating user for the given attendance
        /// id. The affected-row count from ExecuteNonQueryAsync is discarded, so an id that matches
        /// nothing completes without any signal.
        /// </summary>
        public async Task UpdateTrainingEvaluation(EmployeeTrainingEvaluationModel objEmployeeTrainingEvaluation)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTrainingEvaluationUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingAttendanceId", objEmployeeTrainingEvaluation.TrainingAttendanceId));
                    cmd.Parameters.Add(new SqlParameter("@EvaluationRating", objEmployeeTrainingEvaluation.EvaluationRating));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeeTrainingEvaluation.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@RetrainingRequired", objEmployeeTrainingEvaluation.RetrainingRequired));
                    cmd.Parameters.Add(new SqlParameter("@EvaluationUserId", objEmployeeTrainingEvaluation.EvaluationUserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }
    }
}
