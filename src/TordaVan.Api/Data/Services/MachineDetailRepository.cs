/*
 * Reads and writes machine detail records in SQL Server through stored procedures, one procedure
 * per operation. Each public method opens its own connection from the configured connection
 * string, adds named parameters, and then either streams rows into objects or runs a non-query.
 * One select procedure serves both the per-machine list and the single-record lookup. The two
 * mappers read different column sets, so the procedure's output must match whichever parameter is
 * supplied. Writes are split between one update for installation, AMC and warranty fields and a
 * separate update for quantity and rates.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MachineDetailRepository : IMachineDetailRepository
    {
        /// <summary>
        /// Read once in the constructor. Each method builds and disposes a fresh SqlConnection from
        /// it, so no connection is shared between calls.
        /// </summary>
        private readonly string _connectionString;

        public MachineDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every row the select procedure yields for the given machine, mapped to display
        /// DTOs. When there are no rows the result is an empty list, not null.
        /// </summary>
        public async Task<List<MachineDetailDto>> GetAll(int machineId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", machineId));

                    var response = new List<MachineDetailDto>();
                    // The connection opens only after the command and its parameters are built.
                    // The using blocks close it even when reading throws.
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
        /// Builds the list DTO, whose dates arrive as strings already formatted by the procedure.
        /// Text columns go through ToString, so a database NULL becomes an empty string, and
        /// Quantity is the only column mapped to null. MachineDetailId, MachineId, Mrp and
        /// PurchaseRate are cast directly, so a NULL in any of them throws InvalidCastException. A
        /// column missing from the result set throws when it is read by name.
        /// </summary>
        private MachineDetailDto MapToList(SqlDataReader reader)
        {
            return new MachineDetailDto()
            {
                MachineDetailId = (int)reader["MachineDetailId"],
                MachineId = (int)reader["MachineId"],
                DateOfInstallationString = reader["DateOfInstallationString"].ToString(),
                Quantity = (Convert.IsDBNull(reader["Quantity"]) ? (int?)null : (int)reader["Quantity"]),
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDateString = reader["RateActiveDateString"].ToString(),
                LatestUpdatedDateString = reader["LatestUpdatedDateString"].ToString(),
                UnderAmcOrWarranty = reader["UnderAmcOrWarranty"].ToString(),
                AmcFromDateString = reader["AmcFromDateString"].ToString(),
                AmcToDateString = reader["AmcToDateString"].ToString(),
                WarrantyFromDateString = reader["WarrantyFromDateString"].ToString(),
                WarrantyToDateString = reader["WarrantyToDateString"].ToString(),
                MachineName = reader["MachineName"].ToString()
            };
        }

        public async Task<MachineDetailModel> GetMachineDetailDetails(int machineDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineDetailId", machineDetailId));

                    var response = new MachineDetailModel();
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
        /// Maps the detail result set, which must carry raw date columns plus MachineNo and
        /// MachineSrlNo. MapToList instead reads the string dates and MachineName. Each nullable
        /// date is tested with Convert.IsDBNull before its cast. LatestUpdatedDate, Mrp and
        /// PurchaseRate are cast directly and must not be NULL.
        /// </summary>
        private MachineDetailModel MapToDetail(SqlDataReader reader)
        {
            return new MachineDetailModel()
            {
                MachineDetailId = (int)reader["MachineDetailId"],
                MachineId = (int)reader["MachineId"],
                DateOfInstallation = (Convert.IsDBNull(reader["DateOfInstallation"]) ? (DateTime?)null : (DateTime)reader["DateOfInstallation"]),
                Quantity = (Convert.IsDBNull(reader["Quantity"]) ? (int?)null : (int)reader["Quantity"]),
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDate = (Convert.IsDBNull(reader["RateActiveDate"]) ? (DateTime?)null : (DateTime)reader["RateActiveDate"]),
                LatestUpdatedDate = (DateTime)reader["LatestUpdatedDate"],
                UnderAmcOrWarranty = reader["UnderAmcOrWarranty"].ToString(),
                AmcFromDate = (Convert.IsDBNull(reader["AmcFromDate"]) ? (DateTime?)null : (DateTime)reader["AmcFromDate"]),
                AmcToDate = (Convert.IsDBNull(reader["AmcToDate"]) ? (DateTime?)null : (DateTime)reader["AmcToDate"]),
                WarrantyFromDate = (Convert.IsDBNull(reader["WarrantyFromDate"]) ? (DateTime?)null : (DateTime)reader["WarrantyFromDate"]),
                WarrantyToDate = (Convert.IsDBNull(reader["WarrantyToDate"]) ? (DateTime?)null : (DateTime)reader["WarrantyToDate"]),
                MachineNo = reader["MachineNo"].ToString(),
                MachineSrlNo = reader["MachineSrlNo"].ToString()
            };
        }

        /// <summary>
        /// Creates a record with only the machine, quantity and pricing fields plus the acting
        /// user. Installation, AMC and warranty values are not sent here; in this class only
        /// UpdateMachineDetail writes them. Nothing is returned, so the caller does not learn the
        /// new MachineDetailId.
        /// </summary>
        public async Task InsertMachineDetail(MachineDetailModel objMachineDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", objMachineDetail.Quantity));
                    cmd.Parameters.Add(new SqlParameter("@Mrp", objMachineDetail.Mrp));
                    cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objMachineDetail.PurchaseRate));
                    cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objMachineDetail.RateActiveDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineDetail.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Writes the identity, installation, AMC and warranty fields of an existing record keyed
        /// by MachineDetailId. Quantity and rates are not sent; UpdateMachineDetailMPR handles
        /// those.
        /// </summary>
        public async Task UpdateMachineDetail(MachineDetailModel objMachineDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineDetailId", objMachineDetail.MachineDetailId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@MachineNo", objMachineDetail.MachineNo));
                    cmd.Parameters.Add(new SqlParameter("@MachineSrlNo", objMachineDetail.MachineSrlNo));
                    cmd.Parameters.Add(new SqlParameter("@DateOfInstallation", objMachineDetail.DateOfInstallation));
                    cmd.Parameters.Add(new SqlParameter("@UnderAmcOrWarranty", objMachineDetail.UnderAmcOrWarranty));
                    cmd.Parameters.Add(new SqlParameter("@AmcFromDate", objMachineDetail.AmcFromDate));
                    cmd.Parameters.Add(new SqlParameter("@AmcToDate", objMachineDetail.AmcToDate));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyFromDate", objMachineDetail.WarrantyFromDate));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyToDate", objMachineDetail.WarrantyToDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineDetail.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Removes one record by id. The affected row count from ExecuteNonQueryAsync is discarded,
        /// so deleting an id that does not exist raises no error here.
        /// </summary>
        public async Task DeleteMachineDetail(int machineDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineDetailId", machineDetailId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Pricing counterpart of UpdateMachineDetail. It sends quantity, MRP, purchase rate and
        /// rate active date for the record keyed by MachineDetailId, along with MachineId and the
        /// acting user.
        /// </summary>
        public async Task UpdateMachineDetailMPR(MachineDetailModel objMachineDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspMachineDetailMPRUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineDetailId", objMachineDetail.MachineDetailId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", objMachineDetail.Quantity));
                    cmd.Parameters.Add(new SqlParameter("@Mrp", objMachineDetail.Mrp));
                    cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objMachineDetail.PurchaseRate));
                    cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objMachineDetail.RateActiveDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineDetail.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
