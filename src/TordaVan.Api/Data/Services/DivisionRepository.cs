/*
 * Reads and writes division rows, each tied to a nature-of-work id, through SQL Server stored
 * procedures. Each public method opens its own SqlConnection from the connection string read in
 * the constructor and runs a single procedure. Leaving its using blocks disposes the reader,
 * command and connection, so calls share nothing but that string. Result rows become DivisionDto
 * for the list, DivisionModel for details and DivisionDropdownModel for dropdowns, through private
 * mappers that read columns by name.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class DivisionRepository : IDivisionRepository
    {
        #region Configurations

        /// <summary>
        /// Taken from configuration under DefaultConnection when the repository is built; every
        /// call creates a new connection from it.
        /// </summary>
        private readonly string _connectionString;

        public DivisionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        #endregion

        #region List Page

        /// <summary>
        /// Runs the select procedure with no parameters and maps each row through MapToValue; an
        /// empty result set yields an empty list.
        /// </summary>
        public async Task<List<DivisionDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DivisionDto> response = new List<DivisionDto>();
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

        /// <summary>
        /// Expects DivisionId, NatureOfWorkId, DivisionName and NatureOfWork columns. A missing
        /// column throws from the indexer and a NULL id fails the int cast, while NULL text becomes
        /// an empty string.
        /// </summary>
        private DivisionDto MapToValue(SqlDataReader reader)
        {
            return new DivisionDto()
            {
                DivisionId = (int)reader["DivisionId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                DivisionName = reader["DivisionName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),
            };
        }



        #endregion

        #region Details Page

        public async Task<DivisionModel> GetDivisionDetails(int divisionId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DivisionId", divisionId));
                    DivisionModel response = new DivisionModel();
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
        /// Fills only the id, nature-of-work id and name, and does not read the NatureOfWork text
        /// column that the list mapper uses.
        /// </summary>
        private DivisionModel MapToDetail(SqlDataReader reader)
        {
            return new DivisionModel()
            {
                DivisionId = (int)reader["DivisionId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                DivisionName = reader["DivisionName"].ToString(),
            };
        }


        #endregion

        #region Add Page

        public async Task InsertDivision(DivisionModel objDivision)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objDivision.NatureOfWorkId));
                    cmd.Parameters.Add(new SqlParameter("@DivisionName", objDivision.DivisionName));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }


        #endregion

        #region Edit Page

        public async Task UpdateDivision(DivisionModel objDivision)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DivisionId", objDivision.DivisionId));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objDivision.NatureOfWorkId));
                    cmd.Parameters.Add(new SqlParameter("@DivisionName", objDivision.DivisionName));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }


        #endregion

        #region Delete Page

        /// <summary>
        /// Sends only the id to the delete procedure and discards the result.
        /// </summary>
        public async Task DeleteDivision(int divisionId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DivisionId", divisionId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region DDL

        /// <summary>
        /// Returns the divisions for one nature-of-work id from the dropdown procedure, each with
        /// just its id and name; no match gives an empty list.
        /// </summary>
        public async Task<List<DivisionDropdownModel>> GetDivisionForDdl(int natureOfWorkId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDivisionDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", natureOfWorkId));
                    List<DivisionDropdownModel> response = new List<DivisionDropdownModel>();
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
        /// Reads only the two columns the dropdown needs, so the dropdown procedure must return
        /// them under these exact names.
        /// </summary>
        private DivisionDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new DivisionDropdownModel()
            {
                DivisionId = (int)reader["DivisionId"],
                DivisionName = reader["DivisionName"].ToString()
            };
        }
        #endregion
    }
}
