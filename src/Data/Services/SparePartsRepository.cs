/*
 * Reads and writes spare-part records through SQL Server stored procedures, and wraps every
 * outcome in a ResultMessage whose StatusCode tells the caller what happened. The connection
 * string is read once in the constructor and is the only shared state. Each public method opens
 * its own SqlConnection, runs one procedure and disposes the connection and command when it
 * returns. Read methods pass each row to a private mapper that casts columns by name, while write
 * methods check the value returned by ExecuteNonQueryAsync. Exceptions, including cast failures
 * inside the mappers, are caught and returned as a message rather than thrown to the caller.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading.Tasks;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Instances hold only a readonly string, so one instance can serve concurrent calls without
    /// sharing any connection or command.
    /// </summary>
    public class SparePartsRepository : ISparePartsRepository
    {
        /// <summary>
        /// This is set once in the constructor and never changed, and every method builds a fresh
        /// connection from it.
        /// </summary>
        private readonly string _connectionString;

        public SparePartsRepository(IConfiguration configuration)
        {
            // Looks up the entry named DefaultConnection in the ConnectionStrings section of the
            // supplied configuration.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsSelect", sql))
            {
                // StoredProcedure makes the command text a procedure name rather than SQL, and the
                // parameters bind by name.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                List<SparePartsDto> response = new List<SparePartsDto>();
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row becomes one DTO through MapToList, so three rows yield a list
                        // of three.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    // The list is created before the try and is only ever added to, so this branch
                    // is taken even for zero rows and returns Success with an empty list.
                    if (response != null)
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
                catch (Exception ex)
                {
                    // Any exception, such as a failed open or a bad column cast inside MapToList,
                    // ends the call with Fail and the exception text, and rows already read are
                    // discarded.
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }
        /// <summary>
        /// Reads the current row by column name. Integer columns are unboxed with a direct (int)
        /// cast, so a NULL or non-int value throws InvalidCastException, which GetAll reports as
        /// Fail. Text columns use ToString, so a NULL becomes an empty string because
        /// DBNull.ToString returns one. The row must also carry the lookup name columns and
        /// DetailCount.
        /// </summary>
        private SparePartsDto MapToList(SqlDataReader reader)
        {
            return new SparePartsDto()
            {
                SparePartsId = (int)reader["SparePartsId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineId = (int)reader["MachineId"],
                SparePartsName = reader["SparePartsName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                UnitId = (int)reader["UnitId"],
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineTypeName = reader["MachineTypeName"].ToString(),
                MachineName = reader["MachineName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                DetailCount = (int)reader["DetailCount"],
                VendorName = reader["VendorName"].ToString()
            };
        }

        /// <summary>
        /// Fetches a single spare part by id and returns it as a SparePartsModel rather than a DTO.
        /// </summary>
        public async Task<ResultMessage> GetSparePartsDetails(int sparePartsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SparePartsId", sparePartsId));
                SparePartsModel response = null;
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites response, so if several rows come back only the last
                        // is kept, and no rows leaves it null.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }

                    // A null here means the reader produced no row, which gives NoRecordFound with
                    // the status itself as the body.
                    if (response != null)
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
                catch (Exception ex)
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }
        /// <summary>
        /// Uses the same cast rules as MapToList but reads only the nine editable columns, so
        /// lookup names and DetailCount are not needed in the row.
        /// </summary>
        private SparePartsModel MapToDetail(SqlDataReader reader)
        {
            return new SparePartsModel()
            {
                SparePartsId = (int)reader["SparePartsId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineId = (int)reader["MachineId"],
                SparePartsName = reader["SparePartsName"].ToString(),
                Manufacturer = reader["Manufacturer"].ToString(),
                UnitId = (int)reader["UnitId"]
            };
        }

        public async Task<ResultMessage> InsertSpareParts(SparePartsModel objSpareParts)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objSpareParts.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@VendorId", objSpareParts.VendorId));
                cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objSpareParts.MachineGroupId));
                cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objSpareParts.MachineTypeId));
                cmd.Parameters.Add(new SqlParameter("@MachineId", objSpareParts.MachineId));
                cmd.Parameters.Add(new SqlParameter("@SparePartsName", objSpareParts.SparePartsName));
                cmd.Parameters.Add(new SqlParameter("@Manufacturer", objSpareParts.Manufacturer));
                cmd.Parameters.Add(new SqlParameter("@UnitId", objSpareParts.UnitId));
                // @UserId is sent only on insert and update, and no read mapper reads it back.
                cmd.Parameters.Add(new SqlParameter("@UserId", objSpareParts.UserId));
                

                try
                {
                    await sql.OpenAsync();
                    // ExecuteNonQueryAsync returns the number of affected rows, or -1 when the
                    // procedure reports none, as happens under SET NOCOUNT ON.
                    int result = await cmd.ExecuteNonQueryAsync();
                    // Only a negative count is treated as Success. For example, -1 returns Success
                    // with a body of -1, while a count of 0 or 1 falls through to NoRecordFound.
                    if (result < 0) return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Every exception here, whatever its cause, is labelled DuplicateRecord, with
                    // the exception message as the body.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }

        public async Task<ResultMessage> UpdateSpareParts(SparePartsModel objSpareParts)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSpareParts.SparePartsId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objSpareParts.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@VendorId", objSpareParts.VendorId));
                cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objSpareParts.MachineGroupId));
                cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objSpareParts.MachineTypeId));
                cmd.Parameters.Add(new SqlParameter("@MachineId", objSpareParts.MachineId));
                cmd.Parameters.Add(new SqlParameter("@SparePartsName", objSpareParts.SparePartsName));
                cmd.Parameters.Add(new SqlParameter("@Manufacturer", objSpareParts.Manufacturer));
                cmd.Parameters.Add(new SqlParameter("@UnitId", objSpareParts.UnitId));
                cmd.Parameters.Add(new SqlParameter("@UserId", objSpareParts.UserId));


                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // The same sign rule as insert applies: -1 returns Success, and any
                    // non-negative count returns NoRecordFound.
                    if (result < 0) return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // As in InsertSpareParts, any exception maps to DuplicateRecord rather than
                    // Fail.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Deletes a spare part by id only. Unlike insert and update, exceptions here map to Fail.
        /// </summary>
        public async Task<ResultMessage> DeleteSpareParts(int sparePartsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SparePartsId", sparePartsId));
                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // Success again requires a negative count, so a delete reported as 1 affected
                    // row returns NoRecordFound.
                    if (result < 0) return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }


        // DDL (Drop down List) methods

        public async Task<ResultMessage> GetSparePartsForDdl(int machineId,int companyId)
        {
            // Fills a drop-down of parts for one machine within one company. The arguments arrive
            // as (machineId, companyId) but are added in the other order, which makes no
            // difference because parameters bind by name.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspSparePartsDdlSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                cmd.Parameters.Add(new SqlParameter("@MachineId", machineId));
                List<SparePartsModelForDdl> response = new List<SparePartsModelForDdl>();
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToDropDown(reader));
                        }
                    }

                    // As in GetAll, an empty list still passes this check and returns Success.
                    if (response != null)
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
                catch (Exception ex)
                {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }
        /// <summary>
        /// Mrp is the only column read as nullable: a DBNull becomes null, and any other value is
        /// unboxed to decimal. PurchaseRate is cast directly, so a NULL purchase rate throws, and
        /// GetSparePartsForDdl then returns Fail for the whole list.
        /// </summary>
        private SparePartsModelForDdl MapToDropDown(SqlDataReader reader)
        {
            return new SparePartsModelForDdl()
            {
                SparePartsId = (int)reader["SparePartsId"],
                SparePartsName = reader["SparePartsName"].ToString(),
                Mrp = Convert.IsDBNull(reader["Mrp"]) ? null : (decimal?)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                UnitId = (int)reader["UnitId"],
                UnitName = reader["UnitName"].ToString()
            };
        }
    }
}
