/*
 * Manages KPI types in SQL Server through stored procedures: list, single lookup, insert, update,
 * delete and a dropdown list. The connection string comes from configuration in the constructor
 * and is the only state the methods share. Each method opens, uses and disposes its own
 * connection, so calls are independent of one another. GetAll and GetKpiTypeDetails call the same
 * select procedure, the second adding @KpiTypeId, and both map rows with MapToValue. Insert and
 * update also send UserId from the model.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class KpiTypeRepository : IKpiTypeRepository
    {
        /// <summary>
        /// Read once from "DefaultConnection". Each call builds a fresh SqlConnection from it.
        /// </summary>
        private readonly string _connectionString = null;
        public KpiTypeRepository(IConfiguration configuration)
        {

            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// No parameters are sent. Each row becomes one KpiTypeModel in reader order, and no rows
        /// gives an empty list.
        /// </summary>
        public async Task<List<KpiTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<KpiTypeModel> response = new List<KpiTypeModel>();
                    // Opening must come before ExecuteReaderAsync, and all rows are read before
                    // the using blocks dispose the reader and the connection.
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;

                }
            }

        }

        //  Getting KpiType Details for particular KpiType Id by calling Stored Procedure "udspKpiTypeSelect"
        public async Task<KpiTypeModel> GetKpiTypeDetails(int kpiTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Passing the id is what separates this call from GetAll's use of the same
                    // procedure.
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", kpiTypeId));
                    // A new model is returned if no row comes back, so the result is never null.
                    // If several rows come back, the last one replaces the earlier ones.
                    KpiTypeModel response = new KpiTypeModel();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToValue(reader);
                        }
                    }
                    return response;

                }
            }
        }

        //  Mapping Database values with KpiTypeModel Properties
        private KpiTypeModel MapToValue(SqlDataReader reader)
        {

            // Only the id and name are filled, so UserId stays at its default on read. A DBNull id
            // throws InvalidCastException on the cast, and a DBNull name becomes "".
            return new KpiTypeModel()
            {
                KpiTypeId = (int)reader["KpiTypeId"],
                KpiTypeName = reader["KpiTypeName"].ToString(),

            };
        }

        public async Task InsertKpiType(KpiTypeModel objKpiType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The name and UserId are sent. The new id is not read back into objKpiType.
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeName", objKpiType.KpiTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKpiType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }


        public async Task UpdateKpiType(KpiTypeModel objKpiType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // KpiTypeId chooses the row, and the name and UserId are the values written.
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", objKpiType.KpiTypeId));
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeName", objKpiType.KpiTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKpiType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends only the id. Whether a row was removed is not checked, because the rows-affected
        /// count is discarded.
        /// </summary>
        public async Task DeleteKpiType(int kpiTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", kpiTypeId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Uses the dropdown procedure and MapForDdl. The list is empty, not null, when no rows
        /// return.
        /// </summary>
        public async Task<List<KpiTypeModel>> GetKpiTypeForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKpiTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<KpiTypeModel> response = new List<KpiTypeModel>();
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

        private KpiTypeModel MapForDdl(SqlDataReader reader)
        {

            // Reads the same two columns as MapToValue, with the same cast and DBNull behaviour.
            return new KpiTypeModel()
            {
                KpiTypeId = (int)reader["KpiTypeId"],
                KpiTypeName = reader["KpiTypeName"].ToString()
            };
        }
    }
}
