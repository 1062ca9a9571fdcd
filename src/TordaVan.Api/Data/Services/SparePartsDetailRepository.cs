/*
 * Reads and writes spare-part detail rows in SQL Server through stored procedures, opening a new
 * connection from the "DefaultConnection" string for each call. The two read methods call the same
 * select procedure: one passes a spare-part id and collects every returned row as list DTOs with
 * preformatted date strings, and the other passes a detail id and builds one model with typed
 * dates. Insert, update and delete send values from the model or the id, then turn the
 * affected-row count into a status. Exceptions raised while opening or executing are caught, and
 * their message is returned in the ResultMessage.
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
    public class SparePartsDetailRepository : ISparePartsDetailRepository
    {
        /// <summary>
        /// Holds only the connection string, so no connection outlives a call and concurrent calls
        /// share no database state.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Reads the connection string once at construction, and every method reuses it.
        /// </summary>
        public SparePartsDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        public async Task<ResultMessage> GetAll(int sparePartsId)
        {
            // The using declarations dispose the command and connection when the method returns,
            // after the reader, which is declared later and so is disposed first.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspSparePartsDetailSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SparePartsId", sparePartsId));

            var response = new List<SparePartsDetailDto>();

            try
            {
                // Opening the connection inside the try means an unreachable server is reported as
                // a Fail result instead of escaping to the caller.
                await sql.OpenAsync();
                using var reader = await cmd.ExecuteReaderAsync();
                // Each row is mapped as it is read, so the reader must still be open while
                // MapToList runs.
                while (await reader.ReadAsync())
                {
                    response.Add(MapToList(reader));
                }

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

        /// <summary>
        /// Builds a list DTO from the current reader row, taking dates as already-formatted
        /// strings. Only Quantity is checked for DBNull. A DBNull in any int or decimal column
        /// makes its cast throw InvalidCastException, which GetAll's catch turns into a Fail
        /// result. DBNull.ToString() yields an empty string, so a null text column becomes "".
        /// </summary>
        private SparePartsDetailDto MapToList(SqlDataReader reader)
        {
            return new SparePartsDetailDto()
            {
                SparePartsDetailId = (int)reader["SparePartsDetailId"],
                SparePartsId = (int)reader["SparePartsId"],
                Quantity = Convert.IsDBNull(reader["Quantity"]) ? null : (int)reader["Quantity"],
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDateString = reader["RateActiveDateString"].ToString()!,
                LatestUpdatedDateString = reader["LatestUpdatedDateString"].ToString()!,
                UnderAmcOrWarranty = reader["UnderAmcOrWarranty"].ToString()!,
                AmcOrWarrantyFromDateString = reader["AmcOrWarrantyFromDateString"].ToString()!,
                AmcOrWarrantyToDateString = reader["AmcOrWarrantyToDateString"].ToString()!,
                SparePartsName = reader["SparePartsName"].ToString()!,
            };
        }

        public async Task<ResultMessage> GetSparePartsDetailDetails(int sparePartsDetailId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspSparePartsDetailSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SparePartsDetailId", sparePartsDetailId));

            // Stays null unless at least one row is read, which is what selects the NoRecordFound
            // branch below.
            SparePartsDetailModel? response = null;

            try
            {
                await sql.OpenAsync();
                using var reader = await cmd.ExecuteReaderAsync();
                // Each row overwrites the previous one, so if the procedure returned several rows,
                // the last one would be returned.
                while (await reader.ReadAsync())
                {
                    response = MapToDetail(reader);
                }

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

        /// <summary>
        /// Maps a row into the editable model, reading the raw DateTime columns instead of the
        /// string columns the list view uses. A DBNull in RateActiveDate or in either AMC/warranty
        /// date throws on the cast and ends as a Fail result. Quantity alone maps DBNull to null.
        /// </summary>
        private SparePartsDetailModel MapToDetail(SqlDataReader reader)
        {
            return new SparePartsDetailModel
            {
                SparePartsDetailId = (int)reader["SparePartsDetailId"],
                SparePartsId = (int)reader["SparePartsId"],
                Quantity = Convert.IsDBNull(reader["Quantity"]) ? null : (int)reader["Quantity"],
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDate = (DateTime)reader["RateActiveDate"],
                UnderAmcOrWarranty = reader["UnderAmcOrWarranty"].ToString()!,
                AmcOrWarrantyFromDate = (DateTime)reader["AmcOrWarrantyFromDate"],
                AmcOrWarrantyToDate = (DateTime)reader["AmcOrWarrantyToDate"]
            };
        }

        /// <summary>
        /// Sends every model field except SparePartsDetailId to the insert procedure, along with
        /// UserId. The returned status depends only on the row count that ExecuteNonQueryAsync
        /// reports.
        /// </summary>
        public async Task<ResultMessage> InsertSparePartsDetail(SparePartsDetailModel objSparePartsDetail)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspSparePartsDetailInsert", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSparePartsDetail.SparePartsId));
            // The parameters are added by name, so their order here does not need to match the
            // procedure's declaration.
            cmd.Parameters.Add(new SqlParameter("@Quantity", objSparePartsDetail.Quantity));
            cmd.Parameters.Add(new SqlParameter("@Mrp", objSparePartsDetail.Mrp));
            cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objSparePartsDetail.PurchaseRate));
            cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objSparePartsDetail.RateActiveDate));
            cmd.Parameters.Add(new SqlParameter("@UnderAmcOrWarranty", objSparePartsDetail.UnderAmcOrWarranty));
            cmd.Parameters.Add(new SqlParameter("@AmcOrWarrantyFromDate", objSparePartsDetail.AmcOrWarrantyFromDate));
            cmd.Parameters.Add(new SqlParameter("@AmcOrWarrantyToDate", objSparePartsDetail.AmcOrWarrantyToDate));
            cmd.Parameters.Add(new SqlParameter("@UserId", objSparePartsDetail.UserId));

            try
            {
                await sql.OpenAsync();
                // ExecuteNonQueryAsync returns the affected-row count the server reports, and that
                // count is the only value the status check below looks at.
                var queryResult = await cmd.ExecuteNonQueryAsync();
                if (queryResult < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = queryResult };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Same flow as InsertSparePartsDetail, but it also sends SparePartsDetailId, which picks
        /// the row the update procedure changes.
        /// </summary>
        public async Task<ResultMessage> UpdateSparePartsDetail(SparePartsDetailModel objSparePartsDetail)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspSparePartsDetailUpdate", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SparePartsDetailId", objSparePartsDetail.SparePartsDetailId));
            cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSparePartsDetail.SparePartsId));
            cmd.Parameters.Add(new SqlParameter("@Quantity", objSparePartsDetail.Quantity));
            cmd.Parameters.Add(new SqlParameter("@Mrp", objSparePartsDetail.Mrp));
            cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objSparePartsDetail.PurchaseRate));
            cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objSparePartsDetail.RateActiveDate));
            cmd.Parameters.Add(new SqlParameter("@UnderAmcOrWarranty", objSparePartsDetail.UnderAmcOrWarranty));
            cmd.Parameters.Add(new SqlParameter("@AmcOrWarrantyFromDate", objSparePartsDetail.AmcOrWarrantyFromDate));
            cmd.Parameters.Add(new SqlParameter("@AmcOrWarrantyToDate", objSparePartsDetail.AmcOrWarrantyToDate));
            cmd.Parameters.Add(new SqlParameter("@UserId", objSparePartsDetail.UserId));

            try
            {
                await sql.OpenAsync();
                var queryResult = await cmd.ExecuteNonQueryAsync();
                if (queryResult < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = queryResult };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Deletes one detail row by id. Its catch returns Fail, unlike insert and update, and the
        /// row count is mapped to a status the same way.
        /// </summary>
        public async Task<ResultMessage> DeleteSparePartsDetail(int sparePartsDetailId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspSparePartsDetailDelete", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SparePartsDetailId", sparePartsDetailId));

            try
            {
                await sql.OpenAsync();
                var queryResult = await cmd.ExecuteNonQueryAsync();
                if (queryResult < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = queryResult };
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
