/*
 * Reads, inserts, updates and deletes machine breakdown rows through stored procedures with no
 * error handling, so any connection, SQL or mapping exception reaches the caller. Each method
 * opens and disposes its own connection, built from the connection string stored by the
 * constructor. One select procedure serves both reads: called without @BreakdownId its rows become
 * MachineBreakdownDto through MapToList, and called with it they become MachineBreakdownModel
 * through MapToDetail. Insert and update send the same fields, and update adds the BreakdownId
 * key.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class MachineBreakdownRepository : IMachineBreakdownRepository
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards; each method opens a separate
        /// connection from it.
        /// </summary>
        private readonly string _connectionString;

        public MachineBreakdownRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        /// <summary>
        /// Returns the list directly, so zero rows give an empty list rather than null. A mapping
        /// exception ends the call.
        /// </summary>
        public async Task<List<MachineBreakdownDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    var response = new List<MachineBreakdownDto>();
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
        /// Reads the key columns plus machine, work-order and site text. BreakdownStartDate is cast
        /// directly and must not be NULL, while BreakdownEndDate may be NULL. A NULL text column,
        /// for example ModelNo, becomes "".
        /// </summary>
        private MachineBreakdownDto MapToList(SqlDataReader reader)
        {
            return new MachineBreakdownDto
            {
                BreakdownId = (int)reader["BreakdownId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                MachineId = (int)reader["MachineId"],
                BreakdownStartDate = (DateTime)reader["BreakdownStartDate"],
                BreakdownEndDate = Convert.IsDBNull(reader["BreakdownEndDate"]) ? null : (DateTime?)reader["BreakdownEndDate"],
                MachineName = reader["MachineName"]!.ToString(),
                MachineNo = reader["MachineNo"]!.ToString(),
                ModelNo = reader["ModelNo"]!.ToString(),
                Manufacturer = reader["Manufacturer"]!.ToString(),
                WorkOrderNo = reader["WorkOrderNo"]!.ToString(),
                SiteName = reader["SiteName"]!.ToString(),

            };
        }

        /// <summary>
        /// Maps every returned row but keeps only the last one. With no rows, the freshly
        /// constructed MachineBreakdownModel is returned instead of null, so a null check cannot
        /// tell an unknown id from a found one.
        /// </summary>
        public async Task<MachineBreakdownModel> GetMachineBreakdownDetails(int machineBreakdownId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BreakdownId", machineBreakdownId));


                    var response = new MachineBreakdownModel();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each pass replaces the previous result; if two rows come back, the
                            // second one wins.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads only the id and date columns; any name columns the procedure also returns are
        /// ignored for this model.
        /// </summary>
        private MachineBreakdownModel MapToDetail(SqlDataReader reader)
        {
            return new MachineBreakdownModel
            {
                BreakdownId = (int)reader["BreakdownId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                MachineId = (int)reader["MachineId"],
                BreakdownStartDate = (DateTime)reader["BreakdownStartDate"],
                BreakdownEndDate = Convert.IsDBNull(reader["BreakdownEndDate"]) ? null : (DateTime?)reader["BreakdownEndDate"],
            };
        }

        /// <summary>
        /// Unlike the update, no BreakdownId is sent, and nothing comes back to the caller, neither
        /// a new id nor a row count.
        /// </summary>
        public async Task InsertMachineBreakdown(MachineBreakdownModel objMachineBreakdown)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownInsert", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMachineBreakdown.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMachineBreakdown.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineBreakdown.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@BreakdownStartDate", objMachineBreakdown.BreakdownStartDate));
                    // The cast to object? lets ?? substitute DBNull.Value, so a missing end date
                    // is passed as SQL NULL; a parameter whose Value is null would be left out of
                    // the call instead.
                    cmd.Parameters.Add(new SqlParameter("@BreakdownEndDate", (object?)objMachineBreakdown.BreakdownEndDate ?? DBNull.Value));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        public async Task UpdateMachineBreakdown(MachineBreakdownModel objMachineBreakdown)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownUpdate", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@BreakdownId", objMachineBreakdown.BreakdownId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMachineBreakdown.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMachineBreakdown.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineBreakdown.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@BreakdownStartDate", objMachineBreakdown.BreakdownStartDate));
                    cmd.Parameters.Add(new SqlParameter("@BreakdownEndDate", (object?)objMachineBreakdown.BreakdownEndDate ?? DBNull.Value));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Deletes by id. The affected-row count is discarded, so deleting an unknown id completes
        /// without any signal.
        /// </summary>
        public async Task DeleteMachineBreakdown(int machineBreakdownId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownDelete", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BreakdownId", machineBreakdownId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }
    }
}
