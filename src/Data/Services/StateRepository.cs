/*
 * Reads and writes state records through SQL Server stored procedures, opening a fresh connection
 * in each call from a connection string read once in the constructor. The three reading methods
 * run a procedure, stream its rows through a data reader and pass each row to a private mapper.
 * That mapper builds either a StateDto or a StateModel, depending on which columns the procedure
 * returns. The insert, update and delete methods copy model fields into named parameters and run
 * their procedure without reading results. Nothing but the connection string is shared between
 * calls, so the public methods need no particular call order.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class StateRepository : IStateRepository
    {
        /// <summary>
        /// Read once at construction and reused by every method to open its own connection.
        /// </summary>
        private readonly string _connectionString;
        public StateRepository(IConfiguration configuration)
        {


            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<StateDto>> GetAll()
        {
            // The nested using blocks dispose the reader, the command and then the connection,
            // even when reading throws.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Called with no parameters here, while GetStateDetails calls the same procedure
                // with @StateId.
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<StateDto> response = new List<StateDto>();
                    // The connection must be open before ExecuteReaderAsync runs, so it is opened
                    // here after the command is set up.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Adds one DTO per row, in the order the procedure returns them. With
                            // no rows the method returns an empty list rather than null.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }
        public async Task<StateModel> GetStateDetails(int stateId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));

                    // Returned with default values if the procedure yields no row for the id.
                    StateModel response = new StateModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the previous result, so if several rows come back,
                        // the last one is returned.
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
        /// Expects the StateId, StateName, StateCode, CountryCode and CountryName columns, and the
        /// indexer throws if one is missing. A DBNull StateCode becomes null, because casting
        /// DBNull to int would throw. ToString on a DBNull text column gives an empty string.
        /// </summary>
        private StateDto MapToList(SqlDataReader reader)
        {
            return new StateDto
            {
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
                StateCode = Convert.IsDBNull(reader["StateCode"]) ? (int?)null : (int)reader["StateCode"],
                CountryCode = reader["CountryCode"].ToString(),
                CountryName = reader["CountryName"].ToString(),
            };
        }
        /// <summary>
        /// Builds the editable form, which carries CountryId instead of the country code and name
        /// that MapToList reads.
        /// </summary>
        private StateModel MapToDetail(SqlDataReader reader)
        {
            return new StateModel
            {
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
                StateCode = Convert.IsDBNull(reader["StateCode"]) ? (int?)null : (int)reader["StateCode"],
                CountryId = (int)reader["CountryId"],
            };
        }


        public async Task InsertState(StateModel objState)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateName", objState.StateName));
                    // A null int? boxes to null, so the ?? sends DBNull.Value and stores NULL. A
                    // parameter whose Value is null would be treated as not supplied.
                    cmd.Parameters.Add(new SqlParameter("@StateCode", (object)objState.StateCode ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@CountryId", objState.CountryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objState.UserId));
                    await sql.OpenAsync();
                    // The affected-row count is ignored, so failures reach the caller only as
                    // exceptions from SQL Server.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateState(StateModel objState)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // StateId selects the row to change. The other parameters match InsertState's,
                    // including the NULL handling for StateCode.
                    cmd.Parameters.Add(new SqlParameter("@StateId", objState.StateId));
                    cmd.Parameters.Add(new SqlParameter("@StateName", objState.StateName));
                    cmd.Parameters.Add(new SqlParameter("@StateCode", (object)objState.StateCode ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@CountryId", objState.CountryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objState.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }


        public async Task DeleteState(int stateId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the id is sent, and as with the other writes, the affected-row count is
                    // not checked.
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task<List<StateModel>> GetStateForDdl(int countryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspStateDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Filters by country for a drop-down list.
                    cmd.Parameters.Add(new SqlParameter("@CountryId", countryId));
                    List<StateModel> response = new List<StateModel>();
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
        /// Fills only the id and name, so CountryId, StateCode and the other StateModel members
        /// keep their defaults.
        /// </summary>
        private StateModel MapValueForDdl(SqlDataReader reader)
        {
            return new StateModel
            {
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
            };
        }

    }
}
