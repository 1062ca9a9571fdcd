/*
 * Reads and writes machine records in a SQL database through stored procedures, using a connection
 * string taken from configuration in the constructor. Each public method builds its own
 * SqlConnection and SqlCommand, adds named parameters, opens the connection last and disposes both
 * when it returns, so calls share no open connection. Read methods stream rows through a
 * SqlDataReader and pass each row to a private mapper that copies columns by name into a DTO or
 * model. GetAll and GetMachinesDetails call the same select procedure, and only the detail call
 * adds @MachineId. Insert, update and delete run ExecuteNonQueryAsync and return nothing.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MachineRepositoryOld : IMachineRepositoryOld
    {
        /// <summary>
        /// Set once from the "DefaultConnection" entry; the null-forgiving operator means a missing
        /// entry is not checked here and is only used when a method creates a connection.
        /// </summary>
        private readonly string _connectionString;

        public MachineRepositoryOld(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        public async Task<List<MachineDtoOld>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<MachineDtoOld> response = new List<MachineDtoOld>();
                    // The connection is opened only after the command is configured, and the using
                    // blocks close and dispose it even if mapping a row throws.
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
        /// Maps one row by column name: MachineId, MachineTypeId and UnderWarrantyOrAmc are cast
        /// directly and so must be non-null, the four date columns and UnitPrice become null on
        /// DBNull, and text columns use ToString, which turns DBNull into an empty string. It also
        /// reads MachineTypeName, so the unfiltered result set must include that column.
        /// </summary>
        private MachineDtoOld MapToValue(SqlDataReader reader)
        {
            return new MachineDtoOld()
            {
                MachineId = (int)reader["MachineId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineName = reader["MachineName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                ModelNo = reader["ModelNo"].ToString(),
                MachineNo = reader["MachineNo"].ToString(),
                ManufacturedDate = Convert.IsDBNull(reader["ManufacturedDate"]) ? null : (DateTime)reader["ManufacturedDate"],
                UnitPrice = Convert.IsDBNull(reader["UnitPrice"]) ? null : (decimal)reader["UnitPrice"],
                PurchasedDate = Convert.IsDBNull(reader["PurchasedDate"]) ? null : (DateTime)reader["PurchasedDate"],
                InstallationDate = Convert.IsDBNull(reader["InstallationDate"]) ? null : (DateTime)reader["InstallationDate"],
                UnderWarrantyOrAmc = (bool)reader["UnderWarrantyOrAmc"],
                WarrantyOrAmcPeriod = reader["WarrantyOrAmcPeriod"].ToString(),
                WarrantyOrAmcStartDate = Convert.IsDBNull(reader["WarrantyOrAmcStartDate"]) ? null : (DateTime)reader["WarrantyOrAmcStartDate"],
                AssetCode = reader["AssetCode"].ToString(),
                MachineTypeName = reader["MachineTypeName"].ToString()
            };
        }

        public async Task<MachineModelOld> GetMachinesDetails(int machinesId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The parameter type is inferred from the int value; with
                    // CommandType.StoredProcedure the parameter is bound by name.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineId",
                        Value = machinesId
                    });
                    MachineModelOld response = new MachineModelOld();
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
        /// Same column handling as MapToValue, including the direct casts that need non-null ids
        /// and flag, but it fills MachineModelOld and does not read MachineTypeName.
        /// </summary>
        private MachineModelOld MapToDetail(SqlDataReader reader)
        {
            return new MachineModelOld()
            {
                MachineId = (int)reader["MachineId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineName = reader["MachineName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                ModelNo = reader["ModelNo"].ToString(),
                MachineNo = reader["MachineNo"].ToString(),
                ManufacturedDate = Convert.IsDBNull(reader["ManufacturedDate"]) ? null : (DateTime)reader["ManufacturedDate"],
                UnitPrice = Convert.IsDBNull(reader["UnitPrice"]) ? null : (decimal)reader["UnitPrice"],
                PurchasedDate = Convert.IsDBNull(reader["PurchasedDate"]) ? null : (DateTime)reader["PurchasedDate"],
                InstallationDate = Convert.IsDBNull(reader["InstallationDate"]) ? null : (DateTime)reader["InstallationDate"],
                UnderWarrantyOrAmc = (bool)reader["UnderWarrantyOrAmc"],
                WarrantyOrAmcPeriod = reader["WarrantyOrAmcPeriod"].ToString(),
                WarrantyOrAmcStartDate = Convert.IsDBNull(reader["WarrantyOrAmcStartDate"]) ? null : (DateTime)reader["WarrantyOrAmcStartDate"],
                AssetCode = reader["AssetCode"].ToString()
            };
        }

        /// <summary>
        /// Passes every machine field except MachineId to the insert procedure; nothing is read
        /// back, so the caller gets no id for the new row.
        /// </summary>
        public async Task InsertMachines(MachineModelOld objMachines)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Parameters are matched to the procedure by name, so the order of these Add
                    // calls does not matter, but each name must match the procedure's declared
                    // parameter.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeId",
                        Value = objMachines.MachineTypeId
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineName",
                        Value = objMachines.MachineName
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@Manufacturer",
                        Value = objMachines.Manufacturer
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@ModelNo",
                        Value = objMachines.ModelNo
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineNo",
                        Value = objMachines.MachineNo
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@ManufacturedDate",
                        Value = objMachines.ManufacturedDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UnitPrice",
                        Value = objMachines.UnitPrice
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@PurchasedDate",
                        Value = objMachines.PurchasedDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@InstallationDate",
                        Value = objMachines.InstallationDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UnderWarrantyOrAmc",
                        Value = objMachines.UnderWarrantyOrAmc
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@WarrantyOrAmcPeriod",
                        Value = objMachines.WarrantyOrAmcPeriod
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@WarrantyOrAmcStartDate",
                        Value = objMachines.WarrantyOrAmcStartDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@AssetCode",
                        Value = objMachines.AssetCode
                    });
                    // The count of affected rows returned by ExecuteNonQueryAsync is discarded.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateMachines(MachineModelOld objMachines)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineTypeId",
                        Value = objMachines.MachineTypeId
                    });
                    // MachineId is the only value here that InsertMachines does not send.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineId",
                        Value = objMachines.MachineId
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineName",
                        Value = objMachines.MachineName
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@Manufacturer",
                        Value = objMachines.Manufacturer
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@ModelNo",
                        Value = objMachines.ModelNo
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineNo",
                        Value = objMachines.MachineNo
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@ManufacturedDate",
                        Value = objMachines.ManufacturedDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UnitPrice",
                        Value = objMachines.UnitPrice
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@PurchasedDate",
                        Value = objMachines.PurchasedDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@InstallationDate",
                        Value = objMachines.InstallationDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@UnderWarrantyOrAmc",
                        Value = objMachines.UnderWarrantyOrAmc
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@WarrantyOrAmcPeriod",
                        Value = objMachines.WarrantyOrAmcPeriod
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@WarrantyOrAmcStartDate",
                        Value = objMachines.WarrantyOrAmcStartDate
                    });
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@AssetCode",
                        Value = objMachines.AssetCode
                    });
                    // The affected-row count is discarded, so this method does not report whether
                    // any row matched MachineId.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Runs the delete procedure for one id; as with update, the affected-row count is not
        /// returned.
        /// </summary>
        public async Task DeleteMachines(int machinesId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        ParameterName = "@MachineId",
                        Value = machinesId
                    });
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Builds the dropdown list from its own procedure, one MachineDropdownModelOld per row in
        /// reader order, or an empty list when there are no rows.
        /// </summary>
        public async Task<List<MachineDropdownModelOld>> GetMachinesForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachinesDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<MachineDropdownModelOld> response = new List<MachineDropdownModelOld>();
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
        /// Unlike MapToValue, UnitPrice is cast straight to decimal with no DBNull check, so rows
        /// from this procedure need a non-null price for the cast to succeed.
        /// </summary>
        private MachineDropdownModelOld MapValueForDdl(SqlDataReader reader)
        {
            return new MachineDropdownModelOld()
            {
                MachineId = (int)reader["MachineId"],
                MachineName = reader["MachineName"].ToString(),
                UnitPrice = (decimal)reader["UnitPrice"],
            };
        }
    }
}
