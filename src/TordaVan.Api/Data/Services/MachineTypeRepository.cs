/*
 * Reads and writes machine type records through stored procedures, using the "DefaultConnection"
 * string captured once in the constructor. Each public method opens and disposes its own
 * connection and command. The select procedure serves both the full list, mapped with group name
 * and description, and a single record when @MachineTypeId is passed, mapped with a narrower
 * helper. Insert and update also pass a UserId, while delete and the dropdown select take a single
 * id. Rows are copied into DTOs and models by column name in private mappers.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MachineTypeRepository : IMachineTypeRepository
    {
        /// <summary>
        /// The null-forgiving operator skips a null check, so a missing configuration entry is not
        /// caught at construction.
        /// </summary>
        private readonly string _connectionString;

        public MachineTypeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        public async Task<List<MachineTypeDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<MachineTypeDto> response = new List<MachineTypeDto>();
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

        /// <summary>
        /// The two id columns are cast directly and must be non-null; text columns use ToString, so
        /// DBNull becomes an empty string. Group name and description must be present in the
        /// unfiltered result set.
        /// </summary>
        private MachineTypeDto MapToList(SqlDataReader reader)
        {
            return new MachineTypeDto()
            {
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeName = reader["MachineTypeName"].ToString(),
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineGroupDesc = reader["MachineGroupDesc"].ToString()
            };
        }

        /// <summary>
        /// Used only for the single-record read; it fills the type and group ids and the name, and
        /// leaves every other property of MachineTypeModel at its default.
        /// </summary>
        private MachineTypeModel MapToValue(SqlDataReader reader)
        {
            return new MachineTypeModel()
            {
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeName = reader["MachineTypeName"].ToString(),
            };
        }

        /// <summary>
        /// Each row read replaces response, so the last row wins when several come back, and an
        /// unknown id returns a new MachineTypeModel with default values rather than null.
        /// </summary>
        public async Task<MachineTypeModel> GetMachineTypeDetails(int machineTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeId",
                        Value = machineTypeId
                    });
                    MachineTypeModel response = new MachineTypeModel();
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


        /// <summary>
        /// MachineTypeId is not passed, and nothing is read back after the insert, so the caller
        /// does not learn the new id.
        /// </summary>
        public async Task InsertMachineType(MachineTypeModel objMachineType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineGroupId",
                        Value = objMachineType.MachineGroupId
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeName",
                        Value = objMachineType.MachineTypeName
                    });
                    // UserId comes from the model, so the caller must set it before calling insert
                    // or update.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UserId",
                        Value = objMachineType.UserId
                    });
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends the id that selects the row together with the new group, name and UserId; the
        /// affected-row count is discarded, so a non-matching id is not reported.
        /// </summary>
        public async Task UpdateMachineType(MachineTypeModel objMachineType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeId",
                        Value = objMachineType.MachineTypeId
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineGroupId",
                        Value = objMachineType.MachineGroupId
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeName",
                        Value = objMachineType.MachineTypeName
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UserId",
                        Value = objMachineType.UserId
                    });
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes by id alone and returns no count, so callers cannot tell from this method
        /// whether a row was removed.
        /// </summary>
        public async Task DeleteMachineType(int machineTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeId",
                        Value = machineTypeId
                    });
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Passes machineGroupId to the Ddl procedure, so the list holds only what that procedure
        /// returns for the group, mapped one item per row in reader order.
        /// </summary>
        public async Task<List<MachineTypeDropDownModel>> GetMachineTypeForDdl(int machineGroupId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineGroupId",
                        Value = machineGroupId
                    });
                    List<MachineTypeDropDownModel> response = new List<MachineTypeDropDownModel>();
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
        /// Reads only the id, cast directly and so required to be non-null, and the name, which
        /// becomes an empty string when DBNull.
        /// </summary>
        private MachineTypeDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new MachineTypeDropDownModel()
            {
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineTypeName = reader["MachineTypeName"].ToString(),
            };
        }
    }
}
