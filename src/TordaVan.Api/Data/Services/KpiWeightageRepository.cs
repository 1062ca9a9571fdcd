/*
 * Reads and writes KPI weightage records through SQL Server stored procedures. Each call opens a
 * fresh connection from the DefaultConnection string captured at construction. Query methods walk
 * the reader row by row and map each row with one of three private mappers. Insert, update and
 * delete only send parameters and read nothing back. The connection string is the only state the
 * methods share, so they can be called in any order.
 */
using TordaVan.Api.Models;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using System.Data;
using Microsoft.Extensions.Configuration;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Http; 

namespace TordaVan.Api.Data.Services
{
    public class KpiWeightageRepository : IKpiWeightageRepository
    {
        /// <summary>
        /// Set once in the constructor and reused by every method, each of which builds and
        /// disposes its own SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;

        public KpiWeightageRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");

        }
        /// <summary>
        /// Calls the select procedure with no parameters and maps every row with MapToList; when no
        /// rows come back the result is an empty list, not null.
        /// </summary>
        public async Task<List<KpiWeightageDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    List<KpiWeightageDto> response = new List<KpiWeightageDto>();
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
        public async Task<KpiWeightageModel> GetKpiWeightageDetails(int kpiWeightageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@WeightageId", kpiWeightageId));


                    KpiWeightageModel response = new KpiWeightageModel();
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
        /// Integer columns are unboxed directly, so a DBNull or non-int value throws
        /// InvalidCastException, and a missing column name throws from the reader indexer. A DBNull
        /// in a text column becomes an empty string through ToString. This mapper reads KpiTypeName
        /// while MapToDetail reads KpiTypeId, so the result set must carry the column the chosen
        /// mapper uses.
        /// </summary>
        private KpiWeightageDto MapToList(SqlDataReader reader)
        {
            return new KpiWeightageDto()
            {
                WeightageId = (int)reader["WeightageId"],
                KpiId = (int)reader["KpiId"],
                Weightage = (int)reader["Weightage"],
                KpiDescription = (string)reader["KpiDescription"].ToString(),
                KpiTypeName = (string)reader["KpiTypeName"].ToString()

            };
        }
        /// <summary>
        /// Follows the same casting rules as MapToList and needs a KpiTypeId column holding an int.
        /// </summary>
        private KpiWeightageModel MapToDetail(SqlDataReader reader)
        {
            return new KpiWeightageModel()
            {
                WeightageId = (int)reader["WeightageId"],
                KpiId = (int)reader["KpiId"],
                Weightage = (int)reader["Weightage"],
                KpiDescription = (string)reader["KpiDescription"].ToString(),
                KpiTypeId = (int)reader["KpiTypeId"]

            };
        }

       
        /// <summary>
        /// Sends KpiId, Weightage and UserId from the model; WeightageId is not sent here. Nothing
        /// is read back, so the caller gets neither an id nor a row count.
        /// </summary>
        public async Task InsertKpiWeightage(KpiWeightageModel objKpiWeightage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@KpiId", objKpiWeightage.KpiId));
                    cmd.Parameters.Add(new SqlParameter("@Weightage", objKpiWeightage.Weightage));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKpiWeightage.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Works like InsertKpiWeightage but also sends WeightageId to select the record. The
        /// affected-row count is discarded, so an id that matches nothing raises no error here
        /// unless the procedure raises one.
        /// </summary>
        public async Task UpdateKpiWeightage(KpiWeightageModel objKpiWeightage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WeightageId", objKpiWeightage.WeightageId));
                    cmd.Parameters.Add(new SqlParameter("@KpiId", objKpiWeightage.KpiId));
                    cmd.Parameters.Add(new SqlParameter("@Weightage", objKpiWeightage.Weightage));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKpiWeightage.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Sends only the identifier and, as with update, ignores the non-query's row count.
        /// </summary>
        public async Task DeleteKpiWeightage(int kpiWeightageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WeightageId", kpiWeightageId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task<List<KpiWeightageDropdownModel>> GetKpiWeightageForDdl(int kpiId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiWeightageDdlSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@KpiId", kpiId)); 

                    List<KpiWeightageDropdownModel> response = new List<KpiWeightageDropdownModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Both int columns are unboxed, so a DBNull in either one throws.
        /// </summary>
        private KpiWeightageDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new KpiWeightageDropdownModel()
            {
                WeightageId = (int)reader["WeightageId"],
                Weightage = (int)reader["Weightage"],

            };
        }

    }
}
