/*
 * Provides list, detail, insert, update, delete and dropdown access to machine records through SQL
 * Server stored procedures, opening a new connection from DefaultConnection for each call. The two
 * read paths share udspMachineSelect: GetAll filters by company and GetMachineDetails filters by
 * machine id. Each read maps rows with its own private mapper into a different shape. The write
 * methods set parameters from a MachineModel, run the procedure and discard the affected-row
 * count. No method catches exceptions, so SQL errors, connection failures and cast errors from
 * NULL columns reach the caller.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MachineRepository: IMachineRepository
    {
        /// <summary>
        /// Read once in the constructor and shared by every method; each call builds its own
        /// connection from it.
        /// </summary>
        private readonly string _connectionString;
        public MachineRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns the filled list directly; a company with no machines gives an empty list, never
        /// null.
        /// </summary>
        public async Task<List<MachineDto>> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<MachineDto> response = new List<MachineDto>();
                    
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Any mapping exception escapes here and abandons the partly
                                // filled list.
                                response.Add(MapToList(reader));
                            }
                        }
                        return response;
                    
                        
                    
                }
            }
        }

        /// <summary>
        /// Reads columns by name with direct casts; a NULL in any int column, including
        /// DetailCount, throws InvalidCastException out of GetAll. String columns holding NULL
        /// become empty strings.
        /// </summary>
        private MachineDto MapToList(SqlDataReader reader)
        {
            return new MachineDto()
            {
                MachineId = (int)reader["MachineId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                UnitId = (int)reader["UnitId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                Manufacturer = reader["Manufacturer"].ToString(),
                MachineNo= reader["MachineNo"].ToString(),
                MachineSrlNo = reader["MachineSrlNo"].ToString(),
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineTypeName = reader["MachineTypeName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                DetailCount = (int)reader["DetailCount"],
                VendorName = reader["VendorName"].ToString(),
            };
        }

        public async Task<MachineModel> GetMachineDetails(int machineId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", machineId));
                    // Starts as an empty model, so when no row matches, the caller gets a
                    // MachineModel with default property values rather than null.
                    MachineModel response = new MachineModel();
                  
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row replaces the previous result; if several rows come
                                // back, only the last one is returned.
                                response = MapToDetail(reader);
                            }
                        }
                        return response;
                    
                    
                }
            }
        }

        /// <summary>
        /// Maps only the ids and the manufacturer, number and serial columns; the name fields and
        /// DetailCount that GetAll reads are not set on this model.
        /// </summary>
        private MachineModel MapToDetail(SqlDataReader reader)
        {
            return new MachineModel()
            {
                MachineId = (int)reader["MachineId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                UnitId = (int)reader["UnitId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                Manufacturer = reader["Manufacturer"].ToString(),
                MachineNo = reader["MachineNo"].ToString(),
                MachineSrlNo = reader["MachineSrlNo"].ToString(),
            };
        }

        /// <summary>
        /// Sends company, vendor, unit, group, type, manufacturer and user; MachineNo and
        /// MachineSrlNo from the model are not passed to the procedure.
        /// </summary>
        public async Task InsertMachine(MachineModel objMachine)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))

            {
                using (SqlCommand cmd = new SqlCommand("udspMachineInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMachine.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@VendorId", objMachine.VendorId));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objMachine.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objMachine.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objMachine.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Manufacturer", objMachine.Manufacturer));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachine.UserId));

                        await sql.OpenAsync();
                        // The affected-row count is discarded, so the caller learns of a failure
                        // only through an exception.
                        await cmd.ExecuteNonQueryAsync();
                        return;
                }
            }
        }


        public async Task UpdateMachine(MachineModel objMachine)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))

            {
                using (SqlCommand cmd = new SqlCommand("udspMachineUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachine.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMachine.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@VendorId", objMachine.VendorId));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objMachine.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objMachine.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objMachine.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Manufacturer", objMachine.Manufacturer));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachine.UserId));

                    await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return;
                }

            }
        }

        /// <summary>
        /// The affected-row count is discarded, so the return does not show whether any machine was
        /// actually removed.
        /// </summary>
        public async Task DeleteMachine(int machineId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", machineId));

                    await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }


        // Machine DDL

        public async Task<List<MachineDropdownModel>> GetMachineForDdl(int companyId, int machineTypeId)
        {
            // Dropdown query filtered by both company and machine type; zero matching rows give an
            // empty list.
            using (SqlConnection sql = new SqlConnection(_connectionString))

            {
                using (SqlCommand cmd = new SqlCommand("udspMachineDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", machineTypeId));
                    List<MachineDropdownModel> response = new List<MachineDropdownModel>();
                   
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
        /// Mrp is checked for DBNull and becomes null, but PurchaseRate and UnitId are cast
        /// directly and throw on NULL. The decimal unboxing also requires these columns to be
        /// decimal, numeric or money in SQL; a float column arrives as double and fails the cast.
        /// </summary>
        private MachineDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new MachineDropdownModel()
            {
                MachineId = (int)reader["MachineId"],
                MachineName = reader["MachineName"].ToString(),
                Mrp= Convert.IsDBNull(reader["Mrp"]) ? (decimal?)null : (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                UnitName = reader["UnitName"].ToString(),
                UnitId= (int)reader["UnitId"],

            };
        }
    }
}
