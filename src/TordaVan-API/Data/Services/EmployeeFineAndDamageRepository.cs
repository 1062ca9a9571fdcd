/*
 * Reads and writes employee fine-and-damage records through SQL Server stored procedures using
 * plain ADO.NET. Every public method opens its own connection from the stored connection string,
 * builds a stored-procedure command with named parameters, and lets using blocks dispose both, so
 * no state is shared between calls beyond that string. Both reads call the same select procedure:
 * GetAll sends @Type and maps each row through MapToList into DTOs carrying a preformatted date
 * string and display names. GetEmployeeFineAndDamageDetails sends @FineAndDamageId and maps
 * through MapToDetail into the model with a typed date. Insert, update and delete send their
 * parameters and read no result.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeFineAndDamageRepository : IEmployeeFineAndDamageRepository
    {
        /// <summary>
        /// Read once in the constructor; if "DefaultConnection" is missing the value is null, and
        /// the failure only shows when a method calls OpenAsync, not at construction.
        /// </summary>
        private readonly string _connectionString;

        public EmployeeFineAndDamageRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EmployeeFineAndDamageDto>> GetAll(string type)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // A null type is sent as a parameter whose Value is null rather than DBNull,
                    // which ADO.NET treats as not supplied, so the procedure sees @Type as
                    // missing.
                    cmd.Parameters.Add(new SqlParameter("@Type", type));
                    var response = new List<EmployeeFineAndDamageDto>();

                    // The connection is opened only after the command is fully built, and every
                    // row is copied into the list before the reader and connection are disposed,
                    // so callers never hold a live reader.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // A result set with no rows yields an empty list, never null.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Column names must match the result set exactly, or the indexer throws. The int and
        /// decimal casts assume non-null columns and throw InvalidCastException on SQL NULL. String
        /// columns go through ToString, so NULL becomes an empty string. RemainingAmount is the
        /// only column mapped to null.
        /// </summary>
        private EmployeeFineAndDamageDto MapToList(SqlDataReader reader)
        {
            return new EmployeeFineAndDamageDto
            {
                FineAndDamageId = (int)reader["FineAndDamageId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                Activity = reader["Activity"].ToString(),
                ReasonGiven = reader["ReasonGiven"].ToString(),
                Reason = reader["Reason"].ToString(),
                PersonName = reader["PersonName"].ToString(),
                FineAndDamageAmount = (decimal)reader["FineAndDamageAmount"],
                NoOfInstallments = (int)reader["NoOfInstallments"],
                FineAndDamageRealisationDateString = reader["FineAndDamageRealisationDateString"].ToString(),
                Remarks = reader["Remarks"].ToString(),
                RemainingAmount = Convert.IsDBNull(reader["RemainingAmount"]) ? null : (decimal?)reader["RemainingAmount"],
                Type = reader["Type"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString()

            };
        }

        public async Task<EmployeeFineAndDamageModel> GetEmployeeFineAndDamageDetails(int fineAndDamageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Same procedure as GetAll, but only @FineAndDamageId is sent and @Type is
                    // left out.
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageId", fineAndDamageId));
                    // Starts as an empty model, so an id with no matching row returns default
                    // field values rather than null.
                    var response = new EmployeeFineAndDamageModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row overwrites the previous one, so if several rows come back
                            // the last one wins.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Unlike MapToList, this reads the raw DateTime column and skips the name columns. A NULL
        /// date throws here rather than becoming an empty string.
        /// </summary>
        private EmployeeFineAndDamageModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeFineAndDamageModel
            {
                FineAndDamageId = (int)reader["FineAndDamageId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                Activity = reader["Activity"].ToString(),
                ReasonGiven = reader["ReasonGiven"].ToString(),
                Reason = reader["Reason"].ToString(),
                PersonName = reader["PersonName"].ToString(),
                FineAndDamageAmount = (decimal)reader["FineAndDamageAmount"],
                NoOfInstallments = (int)reader["NoOfInstallments"],
                FineAndDamageRealisationDate = (DateTime)reader["FineAndDamageRealisationDate"],
                Remarks = reader["Remarks"].ToString(),
                RemainingAmount = Convert.IsDBNull(reader["RemainingAmount"]) ? null : (decimal?)reader["RemainingAmount"],
                Type = reader["Type"].ToString(),

            };
        }

        /// <summary>
        /// No FineAndDamageId is sent, so the procedure decides the new row's key, and this method
        /// does not return it.
        /// </summary>
        public async Task InsertEmployeeFineAndDamage(EmployeeFineAndDamageModel objEmployeeFineAndDamage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeFineAndDamage.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeFineAndDamage.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeFineAndDamage.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeFineAndDamage.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@Activity", objEmployeeFineAndDamage.Activity));
                    cmd.Parameters.Add(new SqlParameter("@ReasonGiven", objEmployeeFineAndDamage.ReasonGiven));
                    cmd.Parameters.Add(new SqlParameter("@Reason", objEmployeeFineAndDamage.Reason));
                    cmd.Parameters.Add(new SqlParameter("@PersonName", objEmployeeFineAndDamage.PersonName));
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageAmount", objEmployeeFineAndDamage.FineAndDamageAmount));
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", objEmployeeFineAndDamage.NoOfInstallments));
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageRealisationDate", objEmployeeFineAndDamage.FineAndDamageRealisationDate));
                    // The cast to object lets ?? pick between the value and DBNull.Value. For
                    // example, null Remarks are stored as SQL NULL, while "late return" is sent as
                    // text. Other null strings such as Activity have no such guard and are sent as
                    // unset parameters.
                    cmd.Parameters.Add(new SqlParameter("@Remarks", (object)objEmployeeFineAndDamage.Remarks ?? DBNull.Value));
                    // A RemainingAmount of null becomes DBNull and is stored as NULL, while
                    // 250.00m is sent as a decimal; MapToList and MapToDetail turn that NULL back
                    // into null.
                    cmd.Parameters.Add(new SqlParameter("@RemainingAmount", (object)objEmployeeFineAndDamage.RemainingAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Type", objEmployeeFineAndDamage.Type));

                    await sql.OpenAsync();
                    // The affected-row count is discarded, so the call completes without
                    // signalling whether anything was written.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends the same fields and null handling as the insert, plus FineAndDamageId to pick the
        /// row. An id that matches nothing is not detected, because the row count is ignored.
        /// </summary>
        public async Task UpdateEmployeeFineAndDamage(EmployeeFineAndDamageModel objEmployeeFineAndDamage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageId", objEmployeeFineAndDamage.FineAndDamageId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeFineAndDamage.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeFineAndDamage.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeFineAndDamage.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeFineAndDamage.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@Activity", objEmployeeFineAndDamage.Activity));
                    cmd.Parameters.Add(new SqlParameter("@ReasonGiven", objEmployeeFineAndDamage.ReasonGiven));
                    cmd.Parameters.Add(new SqlParameter("@Reason", objEmployeeFineAndDamage.Reason));
                    cmd.Parameters.Add(new SqlParameter("@PersonName", objEmployeeFineAndDamage.PersonName));
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageAmount", objEmployeeFineAndDamage.FineAndDamageAmount));
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", objEmployeeFineAndDamage.NoOfInstallments));
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageRealisationDate", objEmployeeFineAndDamage.FineAndDamageRealisationDate));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", (object)objEmployeeFineAndDamage.Remarks ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@RemainingAmount", (object)objEmployeeFineAndDamage.RemainingAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Type", objEmployeeFineAndDamage.Type));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Only the id is sent. Deleting an id that does not exist completes normally here, since
        /// the result of ExecuteNonQueryAsync is not checked.
        /// </summary>
        public async Task DeleteEmployeeFineAndDamage(int fineAndDamageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageId", fineAndDamageId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
