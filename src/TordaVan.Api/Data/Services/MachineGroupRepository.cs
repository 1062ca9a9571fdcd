/*
 * Manages machine groups in SQL Server through stored procedures. One select serves both the full
 * list and a single group, alongside insert, update and delete, plus a separate select that feeds
 * a dropdown. Each method opens and disposes its own connection built from the configured
 * connection string. Full records and dropdown entries use separate private mappers because the
 * dropdown procedure's rows are read for id and description only.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MachineGroupRepository : IMachineGroupRepository
    {
        /// <summary>
        /// Set once from the DefaultConnection entry; every call creates a new SqlConnection from
        /// it.
        /// </summary>
        private readonly string _connectionString;

        public MachineGroupRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Calls the select procedure with no parameter and maps every row. When there are no rows
        /// the result is an empty list.
        /// </summary>
        public async Task<List<MachineGroupModel>> GetAll()
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<MachineGroupModel>();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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

        public async Task<MachineGroupModel> GetMachineGroupDetails(int machineGroupId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", machineGroupId));

                    var response = new MachineGroupModel();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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

        /// <summary>
        /// Shared by both selects, so the procedure must return MachineGroupId, MachineGroupName
        /// and MachineGroupDesc in either mode. A NULL name or description becomes an empty string
        /// through ToString, while a NULL id throws on the cast.
        /// </summary>
        private MachineGroupModel MapToValue(SqlDataReader reader)
        {
            return new MachineGroupModel()
            {
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineGroupDesc = reader["MachineGroupDesc"].ToString()
            };
        }

        /// <summary>
        /// Sends name, description and the acting user. The generated id is not returned to the
        /// caller.
        /// </summary>
        public async Task InsertMachineGroup(MachineGroupModel objMachineGroup)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupName", objMachineGroup.MachineGroupName));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupDesc", objMachineGroup.MachineGroupDesc));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineGroup.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Overwrites the name and description of the group keyed by MachineGroupId, passing along
        /// the acting user.
        /// </summary>
        public async Task UpdateMachineGroup(MachineGroupModel objMachineGroup)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objMachineGroup.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupName", objMachineGroup.MachineGroupName));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupDesc", objMachineGroup.MachineGroupDesc));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineGroup.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes by id without checking the affected row count, so a missing group is not
        /// reported.
        /// </summary>
        public async Task DeleteMachineGroup(int machineGroupId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", machineGroupId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Uses a dedicated procedure rather than the general select. Each row is mapped by
        /// MapValueForDdl, and no rows gives an empty list.
        /// </summary>
        public async Task<List<MachineGroupDropDownModel>> GetMachineGroupForDdl()
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineGroupDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<MachineGroupDropDownModel>();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        /// Reads only MachineGroupId and MachineGroupDesc, so MachineGroupName is never read for
        /// dropdown entries. A NULL description becomes an empty string, and a NULL id throws on
        /// the cast.
        /// </summary>
        private MachineGroupDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new MachineGroupDropDownModel()
            {
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineGroupDesc = reader["MachineGroupDesc"].ToString()
            };
        }
    }
}
