/*
 * Wraps a set of SQL Server stored procedures that read and change accessory detail rows
 * (quantity, prices, rate date, warranty dates) and turns each outcome into a ResultMessage
 * instead of throwing. Every public method opens its own connection from the configured connection
 * string, runs one stored procedure and disposes both objects when the method returns. Reads go
 * through the private mappers, which turn each reader row into a DTO (dates as strings) or a model
 * (typed dates). Writes decide success from the value ExecuteNonQueryAsync returns, and the catch
 * blocks map any exception to a status code plus the exception message.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no state beyond the connection string, so calls do not depend on each other and need
    /// no particular order.
    /// </summary>
    public class AccessoriesDetailRepository : IAccessoriesDetailRepository
    {
        /// <summary>
        /// Set once in the constructor and read by every method when it builds its connection.
        /// </summary>
        private readonly string _connectionString = null;

        /// <summary>
        /// Reads the connection string named DefaultConnection from configuration.
        /// </summary>
        public AccessoriesDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every detail row for one accessory as a list of DTOs in the order the stored
        /// procedure yields them.
        /// </summary>
        public async Task<ResultMessage> GetAll(int accessoryId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoriesDetailSelect", sql) { CommandType = CommandType.StoredProcedure };
            // Only the accessory id is sent here, while GetAccessoriesDetailDetails calls the same
            // procedure with only the detail id, so the procedure filters on whichever parameter
            // it receives.
            cmd.Parameters.Add(new SqlParameter("@AccessoryId", accessoryId));

            // Created before the try block, so MessageBody on the success path is always a list,
            // possibly with no items.
            List<AccessoriesDetailDto> response = new List<AccessoriesDetailDto>();

            try
            {
                await sql.OpenAsync();

                using (var reader = await cmd.ExecuteReaderAsync())
                {

                    // One DTO is built per row through MapToList, so three rows give a list of
                    // three.
                    while (await reader.ReadAsync())
                    {
                        response.Add(MapToList(reader));
                    }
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
                // A failure while opening, reading or mapping (for example a cast on an unexpected
                // column type) ends here, and the caller gets Fail with the exception text rather
                // than an exception.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Builds the list-view DTO and keeps the dates as strings. A DBNull in any ToString column
        /// becomes an empty string, while Quantity alone is checked for DBNull and left null. A
        /// DBNull in the Int32 or decimal columns makes the cast throw, which GetAll reports as
        /// Fail.
        /// </summary>
        private AccessoriesDetailDto MapToList(SqlDataReader reader)
        {
            AccessoriesDetailDto m = new AccessoriesDetailDto
            {
                AccessoryDetailId = (Int32)reader["AccessoryDetailId"],
                AccessoryId = (Int32)reader["AccessoryId"],
                Quantity = !Convert.IsDBNull(reader["Quantity"]) ? (Int32?)reader["Quantity"] : null,
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDateString = reader["RateActiveDateString"].ToString(),
                LatestUpdatedDateString = reader["LatestUpdatedDateString"].ToString(),
                WarrantyFromDateString = reader["WarrantyFromDateString"].ToString(),
                WarrantyToDateString = reader["WarrantyToDateString"].ToString(),
                AccessoryName = reader["AccessoryName"].ToString()
            };

            return m;
        }

        /// <summary>
        /// Loads one detail row by its id as a model with typed dates, for edit screens or other
        /// single-record uses.
        /// </summary>
        public async Task<ResultMessage> GetAccessoriesDetailDetails(int accessoryDetailId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoriesDetailSelect", sql) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.Add(new SqlParameter("@AccessoryDetailId", accessoryDetailId));

            AccessoriesDetailModel response = null;

            try
            {
                await sql.OpenAsync();

                using (var reader = await cmd.ExecuteReaderAsync())
                {

                    // If the procedure returns several rows, each one overwrites the previous, so
                    // the last row read is the one returned.
                    while (await reader.ReadAsync())
                    {
                        response = MapToDetail(reader);
                    }
                }

                // Stays null only when no row was read, which is how an unknown id becomes
                // NoRecordFound.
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
        /// Unlike MapToList, reads typed date columns instead of the string ones and leaves out
        /// AccessoryName. RateActiveDate and LatestUpdatedDate are cast directly and throw on
        /// DBNull, while the warranty dates and Quantity become null.
        /// </summary>
        private AccessoriesDetailModel MapToDetail(SqlDataReader reader)
        {
            AccessoriesDetailModel m = new AccessoriesDetailModel
            {
                AccessoryDetailId = (Int32)reader["AccessoryDetailId"],
                AccessoryId = (Int32)reader["AccessoryId"],
                Quantity = !Convert.IsDBNull(reader["Quantity"]) ? (Int32?)reader["Quantity"] : null,
                Mrp = (decimal)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                RateActiveDate = (DateTime)reader["RateActiveDate"],
                LatestUpdatedDate = (DateTime)reader["LatestUpdatedDate"],
                WarrantyFromDate = !Convert.IsDBNull(reader["WarrantyFromDate"]) ? (DateTime?)reader["WarrantyFromDate"] : null,
                WarrantyToDate = !Convert.IsDBNull(reader["WarrantyToDate"]) ? (DateTime?)reader["WarrantyToDate"] : null,
            };

            return m;
        }

        /// <summary>
        /// Adds a detail row for an accessory with quantity, prices, rate date and the acting user.
        /// Warranty dates are not sent here; UpdateAccessoriesDetail sets them.
        /// </summary>
        public async Task<ResultMessage> InsertAccessoriesDetail(AccessoriesDetailModel objAccessoriesDetail)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoriesDetailInsert", sql) { CommandType = CommandType.StoredProcedure };

            cmd.Parameters.Add(new SqlParameter("@AccessoryId", objAccessoriesDetail.AccessoryId));
            cmd.Parameters.Add(new SqlParameter("@Quantity", objAccessoriesDetail.Quantity));
            cmd.Parameters.Add(new SqlParameter("@Mrp", objAccessoriesDetail.Mrp));
            cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objAccessoriesDetail.PurchaseRate));
            cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objAccessoriesDetail.RateActiveDate));
            cmd.Parameters.Add(new SqlParameter("@UserId", objAccessoriesDetail.UserId));

            try
            {
                await sql.OpenAsync();
                var response = await cmd.ExecuteNonQueryAsync();

                // Success is reported only for a negative value, which ExecuteNonQueryAsync gives
                // when no row count is returned. Any count of zero or more falls to NoRecordFound,
                // and the same test is used by the update and delete methods.
                if (response < 0)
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
                // Every exception, whatever its cause, is reported as DuplicateRecord with the
                // exception message.
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Changes only the warranty dates of an existing detail row and records the user.
        /// Quantity, prices and rate date are left to the stored procedure and are not passed.
        /// </summary>
        public async Task<ResultMessage> UpdateAccessoriesDetail(AccessoriesDetailModel objAccessoriesDetail)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoriesDetailUpdate", sql) { CommandType = CommandType.StoredProcedure };

            cmd.Parameters.Add(new SqlParameter("@AccessoryDetailId", objAccessoriesDetail.AccessoryDetailId));
            cmd.Parameters.Add(new SqlParameter("@WarrantyFromDate", objAccessoriesDetail.WarrantyFromDate));
            cmd.Parameters.Add(new SqlParameter("@WarrantyToDate", objAccessoriesDetail.WarrantyToDate));
            cmd.Parameters.Add(new SqlParameter("@UserId", objAccessoriesDetail.UserId));

            try
            {
                await sql.OpenAsync();

                var response = await cmd.ExecuteNonQueryAsync();
                if (response < 0)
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
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Deletes one detail row by id and uses the same negative-count rule for success.
        /// </summary>
        public async Task<ResultMessage> DeleteAccessoriesDetail(int accessoryDetailId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoriesDetailDelete", sql) { CommandType = CommandType.StoredProcedure };

            cmd.Parameters.Add(new SqlParameter("@AccessoryDetailId", accessoryDetailId));

            try
            {
                await sql.OpenAsync();
                var response = await cmd.ExecuteNonQueryAsync();

                if (response < 0)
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
                // Unlike insert and the two updates, a failure here is reported as Fail, not
                // DuplicateRecord.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Sends new Mrp, PurchaseRate and RateActiveDate values for an existing detail row,
        /// together with its accessory id and the user, to a separate stored procedure.
        /// </summary>
        public async Task<ResultMessage> UpdateAccessoriesDetailMPR(AccessoriesDetailModel objAccessoriesDetail)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspAccessoryDetailMPRUpdate", sql) { CommandType = CommandType.StoredProcedure };

            cmd.Parameters.Add(new SqlParameter("@AccessoryDetailId", objAccessoriesDetail.AccessoryDetailId));
            cmd.Parameters.Add(new SqlParameter("@AccessoryId", objAccessoriesDetail.AccessoryId));
            cmd.Parameters.Add(new SqlParameter("@Mrp", objAccessoriesDetail.Mrp));
            cmd.Parameters.Add(new SqlParameter("@PurchaseRate", objAccessoriesDetail.PurchaseRate));
            cmd.Parameters.Add(new SqlParameter("@RateActiveDate", objAccessoriesDetail.RateActiveDate));
            cmd.Parameters.Add(new SqlParameter("@UserId", objAccessoriesDetail.UserId));

            try
            {
                await sql.OpenAsync();

                var response = await cmd.ExecuteNonQueryAsync();
                if (response < 0)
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
                // As with insert, any exception here is returned as DuplicateRecord with its
                // message.
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }
    }
}
