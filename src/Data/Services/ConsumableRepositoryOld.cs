/*
 * Reads and writes consumable records through SQL Server stored procedures using ADO.NET. Every
 * public method opens its own connection from the configured connection string, runs one procedure
 * and disposes the connection and command when it finishes, so no state other than the connection
 * string is shared between calls. Read methods stream rows through a SqlDataReader and hand each
 * row to a private mapper that turns columns into a DTO or model. The write methods build one
 * parameter per model property and run the procedure without reading a result.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Each call is self-contained, so methods can be called in any order and concurrently on the
    /// same instance, because the only field is read-only after construction.
    /// </summary>
    public class ConsumableRepositoryOld : IConsumableRepositoryOld
    {
        /// <summary>
        /// Set once in the constructor; every method builds a fresh SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Reads the "DefaultConnection" entry; if that entry is absent the field may hold no
        /// usable connection string, and the failure would only surface when a method first builds
        /// or opens a connection.
        /// </summary>
        public ConsumableRepositoryOld(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns one list entry per row of the select procedure filtered by company, or an empty
        /// list when no rows come back.
        /// </summary>
        public async Task<List<ConsumableDtoOld>> GetAll(int companyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // Only @CompanyId is passed here, while GetConsumableDetails calls the same
                    // procedure with only @ConsumableId, so the procedure's result depends on
                    // which of the two it receives.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<ConsumableDtoOld> response = new List<ConsumableDtoOld>();
                    // The connection is opened only after the command is fully built, and it must
                    // be open before ExecuteReaderAsync or the call throws.
                    await sql.OpenAsync();

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // The reader is advanced one row at a time and each row is mapped
                            // while it is current, because the mapper reads columns from the
                            // reader's present position.
                            response.Add(MapToValue(reader));
                        }
                    }

                    return response;
                }
            }

        }
        /// <summary>
        /// Maps the current reader row into the list DTO, including display names joined from
        /// related tables.
        /// </summary>
        private ConsumableDtoOld MapToValue(SqlDataReader reader)
        {
            // Non-nullable columns are cast directly and would throw InvalidCastException on a
            // database NULL, while nullable columns are checked with Convert.IsDBNull first and
            // become null. Text columns use ToString, so a NULL name or description becomes an
            // empty string rather than null.
            return new ConsumableDtoOld()
            {
                ConsumableId = (int)reader["ConsumableId"],
                CompanyId = (int)reader["CompanyId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                ConsumableDesc = reader["ConsumableDesc"].ToString(),
                UnitOfMeasurementId = (int)reader["UnitOfMeasurementId"],
                StockGroupId = Convert.IsDBNull(reader["StockGroupId"]) ? (int?)null : (int)reader["StockGroupId"],
                LatestRate = Convert.IsDBNull(reader["LatestRate"]) ? (decimal?)null : (decimal)reader["LatestRate"],
                LastPriceUpdatedDate = Convert.IsDBNull(reader["LastPriceUpdatedDate"]) ? (DateTime?)null : (DateTime)reader["LastPriceUpdatedDate"],
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? (int?)null : (int)reader["HsnCode"],
                SacCode = Convert.IsDBNull(reader["SacCode"]) ? (int?)null : (int)reader["SacCode"],
                GstApplicable = (bool)reader["GstApplicable"],
                RateOfDuty = Convert.IsDBNull(reader["RateOfDuty"]) ? (decimal?)null : (decimal)reader["RateOfDuty"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? (decimal?)null : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? (decimal?)null : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? (decimal?)null : (decimal)reader["SgstPercentage"],
                ItemTypeName = reader["ItemTypeName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                StockGroupName = reader["StockGroupName"].ToString()
            };
        }
        /// <summary>
        /// Fetches one consumable by id. If the procedure returns several rows, the last one read
        /// overwrites the earlier ones; if it returns none, the freshly constructed model with
        /// default property values is returned instead of null.
        /// </summary>
        public async Task<ConsumableModelOld> GetConsumableDetails(int consumableId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", consumableId));
                    ConsumableModelOld response = new ConsumableModelOld();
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
        /// Builds the editable model from the current row; unlike MapToValue it reads no joined
        /// name columns and no LastPriceUpdatedDate, so the procedure's result only needs the base
        /// consumable columns for this path.
        /// </summary>
        private ConsumableModelOld MapToDetail(SqlDataReader reader)
        {
            return new ConsumableModelOld()
            {
                ConsumableId = (int)reader["ConsumableId"],
                CompanyId = (int)reader["CompanyId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                ConsumableDesc = reader["ConsumableDesc"].ToString(),
                UnitOfMeasurementId = (int)reader["UnitOfMeasurementId"],
                StockGroupId = Convert.IsDBNull(reader["StockGroupId"]) ? (int?)null : (int)reader["StockGroupId"],
                LatestRate = Convert.IsDBNull(reader["LatestRate"]) ? (decimal?)null : (decimal)reader["LatestRate"],
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? (int?)null : (int)reader["HsnCode"],
                SacCode = Convert.IsDBNull(reader["SacCode"]) ? (int?)null : (int)reader["SacCode"],
                GstApplicable = (bool)reader["GstApplicable"],
                RateOfDuty = Convert.IsDBNull(reader["RateOfDuty"]) ? (decimal?)null : (decimal)reader["RateOfDuty"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? (decimal?)null : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? (decimal?)null : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? (decimal?)null : (decimal)reader["SgstPercentage"]
            };
        }
        /// <summary>
        /// Inserts a consumable; ConsumableId is not sent, so any new id is left to the procedure,
        /// and nothing about it is returned to the caller.
        /// </summary>
        public async Task InsertConsumable(ConsumableModelOld objConsumable)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableInsert", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objConsumable.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objConsumable.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableName", objConsumable.ConsumableName));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableDesc", objConsumable.ConsumableDesc));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objConsumable.UnitOfMeasurementId));
                    // A nullable property is boxed to object so that a null value falls through ??
                    // to DBNull.Value, which SQL Server receives as NULL. For example, a
                    // StockGroupId of null is sent as NULL, and 5 is sent as 5.
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", (object)objConsumable.StockGroupId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LatestRate", (object)objConsumable.LatestRate ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@HsnCode", (object)objConsumable.HsnCode ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@SacCode", (object)objConsumable.SacCode ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objConsumable.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@RateOfDuty", (object)objConsumable.RateOfDuty ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", (object)objConsumable.CgstPercentage ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", (object)objConsumable.IgstPercentage ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", (object)objConsumable.SgstPercentage ?? DBNull.Value));

                    // Opening after adding parameters keeps the connection open only for the
                    // execution itself.
                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Updates every column of the consumable identified by ConsumableId from the supplied
        /// model; the affected row count from ExecuteNonQueryAsync is discarded, so the caller
        /// cannot tell whether a row matched.
        /// </summary>
        public async Task UpdateConsumable(ConsumableModelOld objConsumable)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableUpdate", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // ConsumableId selects the row to change, while the remaining parameters carry
                    // the new values in the same order as the insert, with the id added first.
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objConsumable.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objConsumable.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objConsumable.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableName", objConsumable.ConsumableName));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableDesc", objConsumable.ConsumableDesc));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objConsumable.UnitOfMeasurementId));
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", objConsumable.StockGroupId));
                    cmd.Parameters.Add(new SqlParameter("@LatestRate", objConsumable.LatestRate));
                    cmd.Parameters.Add(new SqlParameter("@HsnCode", objConsumable.HsnCode));
                    cmd.Parameters.Add(new SqlParameter("@SacCode", objConsumable.SacCode));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objConsumable.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@RateOfDuty", objConsumable.RateOfDuty));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objConsumable.CgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objConsumable.IgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objConsumable.SgstPercentage));
                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Deletes by id through the delete procedure; as with the update, the affected row count
        /// is not returned.
        /// </summary>
        public async Task DeleteConsumable(int consumableId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableDelete", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", consumableId));

                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Returns the consumable list for a dropdown, filtered by both company and item type, as
        /// an empty list when nothing matches.
        /// </summary>
        public async Task<List<ConsumableDropdownModel>> GetConsumableForDdl(int companyId, int itemTypeId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspConsumableDdlSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", itemTypeId));

                    List<ConsumableDropdownModel> response = new List<ConsumableDropdownModel>();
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
        /// Maps only the three columns a dropdown needs: id, name and latest rate.
        /// </summary>
        private ConsumableDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            // Unlike the other mappers, LatestRate is cast straight to decimal here with no
            // IsDBNull check, so a NULL rate in a returned row raises InvalidCastException.
            return new ConsumableDropdownModel
            {
                ConsumableId = (int)reader["ConsumableId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                LatestRate = (decimal)reader["LatestRate"]
            };
        }
    }
}
