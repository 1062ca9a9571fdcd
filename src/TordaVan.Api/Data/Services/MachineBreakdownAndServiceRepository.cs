/*
 * Reads and writes machine breakdown-and-service records in SQL Server through stored procedures,
 * and wraps most outcomes in a ResultMessage that carries a status code and a body. The
 * constructor stores the connection string once. Every public method then creates its own
 * connection and command, adds parameters, and disposes both when it returns. The read methods
 * pass each reader row through a private mapper into a list: MapToList fills the model type, and
 * MapToBreakdownAndServiceList fills the DTO that adds name and formatted-date columns. Insert
 * sends the complaint side of a record, and Update later sends only the attended date, engineer,
 * remarks and resolve status for an existing id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class MachineBreakdownAndServiceRepository : IMachineBreakdownAndServiceRepository
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards; each method builds a new
        /// SqlConnection from it, so no connection is shared between calls.
        /// </summary>
        private readonly string _connectionString;

        public MachineBreakdownAndServiceRepository(IConfiguration configuration)
        {
            // The ! only silences the nullable warning. If "DefaultConnection" is missing from
            // configuration, nothing fails here; the failure appears later, when a method opens a
            // connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        /// <summary>
        /// Runs the list procedure with no company filter and maps each row with MapToList. Any
        /// exception raised while opening, reading or mapping comes back as a Fail result carrying
        /// the exception message instead of being thrown.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownAndServiceListSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // Created before the try so that a result set with no rows still produces a
                    // list, which is empty.
                    var response = new List<MachineBreakdownAndServiceModel>();
                    try
                    {
                        // Opening inside the try means a connection failure, such as a missing
                        // connection string, also comes back as Fail rather than escaping.
                        await sql.OpenAsync();
                        // The reader is disposed before the result is built; the connection stays
                        // open until the outer using disposes it.
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // A cast on a non-nullable column, such as (int)reader["SiteId"],
                                // throws InvalidCastException when the value is a database NULL,
                                // and the catch below turns that into Fail.
                                response.Add(MapToList(reader));
                            }
                        }
                        // The list is never null at this point, so zero rows return Success with
                        // an empty list as the body.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message text is kept; the exception type and stack trace are
                        // not passed on.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                    
                }
            }
        }

        /// <summary>
        /// Maps the current row by column name, so the procedure's result set must contain every
        /// column listed here; a missing column makes the indexer throw. UserId,
        /// ComplaintReceivedDate and AttendedDate are checked with Convert.IsDBNull before the
        /// cast, but ResolveStatus is cast straight to bool and so must not be NULL. Text columns
        /// go through ToString, so a NULL Remarks comes back as "" rather than null.
        /// </summary>
        private MachineBreakdownAndServiceModel MapToList(SqlDataReader reader)
        {
            return new MachineBreakdownAndServiceModel
            {
                BreakdownAndServiceId = (int)reader["BreakdownAndServiceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                UserId = Convert.IsDBNull(reader["UserId"]) ? null : (int?)reader["UserId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineId = (int)reader["MachineId"],
                NatureOfComplaint = reader["NatureOfComplaint"]!.ToString(),
                ComplaintReceivedDate = Convert.IsDBNull(reader["ComplaintReceivedDate"]) ? null : (DateTime?)reader["ComplaintReceivedDate"],
                ResolveStatus = (bool)reader["ResolveStatus"],
                AttendedDate = Convert.IsDBNull(reader["AttendedDate"]) ? null : (DateTime?)reader["AttendedDate"],
                EngineerName=reader["EngineerName"]!.ToString(),
                Remarks = reader["Remarks"]!.ToString(),
                PartyName = reader["PartyName"]!.ToString(),
                SiteName = reader["SiteName"]!.ToString(),
                MachineGroupDesc= reader["MachineGroupDesc"]!.ToString(),
                MachineTypeName= reader["MachineTypeName"]!.ToString(),
                MachineNo= reader["MachineNo"]!.ToString(),
            };
        }

        public async Task<ResultMessage> GetMachineBreakdownAndService(int BreakdownAndServiceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownAndServiceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BreakdownAndServiceId", BreakdownAndServiceId));

                    var response = new List<MachineBreakdownAndServiceModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }
                        // As in GetAll, the list is never null here, so an id with no rows still
                        // gives Success with an empty list.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {

                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the read methods, this one has no try/catch, so any connection or SQL error is
        /// thrown to the caller, and nothing reports how many rows were written. Only the
        /// complaint-side fields are sent; BreakdownAndServiceId, AttendedDate, EngineerName and
        /// Remarks are not passed here.
        /// </summary>
        public async Task InsertMachineBreakdownAndService(MachineBreakdownAndServiceModel objMachineBreakdownAndService)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownAndServiceInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMachineBreakdownAndService.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objMachineBreakdownAndService.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMachineBreakdownAndService.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objMachineBreakdownAndService.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objMachineBreakdownAndService.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineBreakdownAndService.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfComplaint", objMachineBreakdownAndService.NatureOfComplaint));
                    cmd.Parameters.Add(new SqlParameter("@ComplaintReceivedDate", objMachineBreakdownAndService.ComplaintReceivedDate));
                    cmd.Parameters.Add(new SqlParameter("@ResolveStatus", objMachineBreakdownAndService.ResolveStatus));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineBreakdownAndService.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Updates only the attended-side fields of the record chosen by BreakdownAndServiceId; the
        /// complaint, party, site and machine columns are not sent.
        /// </summary>
        public async Task<ResultMessage> UpdateMachineBreakdownAndService(MachineBreakdownAndServiceModel objMachineBreakdownAndService)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownAndServiceUpdate", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BreakdownAndServiceId", objMachineBreakdownAndService.BreakdownAndServiceId));
                    cmd.Parameters.Add(new SqlParameter("@AttendedDate", objMachineBreakdownAndService.AttendedDate));
                    cmd.Parameters.Add(new SqlParameter("@EngineerName", objMachineBreakdownAndService.EngineerName));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objMachineBreakdownAndService.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@ResolveStatus", objMachineBreakdownAndService.ResolveStatus));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected-row count reported by the
                        // server, or -1 when no count is reported.
                        int result = await cmd.ExecuteNonQueryAsync();
                        // A negative count maps to Success with the count as the body, while zero
                        // or any positive count maps to NoRecordFound. For example, a return of -1
                        // gives Success with body -1, and a return of 1 gives NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception, whatever its cause, is reported with the
                        // DuplicateRecord status and its message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        public async Task<ResultMessage> GetMachineBreakdownAndServiceList(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineBreakdownAndServiceListSelect", sql))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    var response = new List<DataTransferObjects.MachineBreakdownAndServiceDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToBreakdownAndServiceList(reader));
                            }
                        }
                        // The list is never null, so a company with no rows yields Success with an
                        // empty list.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Unlike MapToList, this mapper reads ResolveStatus as nullable, so a NULL value maps to
        /// null instead of throwing. AttendedDateString and ComplaintReceivedDateString are taken
        /// as text from the query alongside the raw DateTime? values, and a NULL text column
        /// becomes "".
        /// </summary>
        private DataTransferObjects.MachineBreakdownAndServiceDto MapToBreakdownAndServiceList(SqlDataReader reader)
        {
            return new DataTransferObjects.MachineBreakdownAndServiceDto
            {
                BreakdownAndServiceId = (int)reader["BreakdownAndServiceId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineId = (int)reader["MachineId"],
                NatureOfComplaint = reader["NatureOfComplaint"]!.ToString(),
                ComplaintReceivedDate = Convert.IsDBNull(reader["ComplaintReceivedDate"]) ? null : (DateTime?)reader["ComplaintReceivedDate"],
                AttendedDate = Convert.IsDBNull(reader["AttendedDate"]) ? null : (DateTime?)reader["AttendedDate"],
                EngineerName = reader["EngineerName"]!.ToString(),
                Remarks = reader["Remarks"]!.ToString(),
                ResolveStatus = Convert.IsDBNull(reader["ResolveStatus"]) ? null : (bool?)reader["ResolveStatus"],
                UserId = Convert.IsDBNull(reader["UserId"]) ? null : (int?)reader["UserId"],
                CompanyName = reader["CompanyName"]!.ToString(),
                PartyName = reader["PartyName"]!.ToString(),
                SiteName = reader["SiteName"]!.ToString(),
                MachineGroupName = reader["MachineGroupName"]!.ToString(),
                MachineTypeName = reader["MachineTypeName"]!.ToString(),
                MachineName = reader["MachineName"]!.ToString(),
                UserName = reader["UserName"]!.ToString(),
                AttendedDateString = reader["AttendedDateString"]!.ToString(),
                ComplaintReceivedDateString = reader["ComplaintReceivedDateString"]!.ToString()
            };
        }

    }
}
