/*
 * Reads and writes consumable detail rows through SQL Server stored procedures, opening a new
 * connection in each method. GetAll and GetConsumableDetailDetails call the same select procedure
 * and differ only in which id parameter they send. Their rows go through separate private mappers,
 * one building a list DTO with date strings and a name, the other a model with typed dates.
 * Insert, update and delete send model fields as parameters and return nothing about affected
 * rows.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Reflection.Metadata;
using System.Security.Cryptography.X509Certificates;
namespace TordaVan.Api.Data.Services
{
    public class ConsumableDetailRepository : IConsumableDetailRepository
    {
        /// <summary>
        /// Read once in the constructor from the "DefaultConnection" entry and shared by every
        /// method.
        /// </summary>
        private readonly string _connectionString;

        public ConsumableDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one DTO per row the procedure yields for this consumable; no rows gives an empty
        /// list rather than null.
        /// </summary>
        public async Task<List<ConsumableDetailDto>> GetAll(int consumableId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspConsumableDetailSelect", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableId",consumableId) );
                List<ConsumableDetailDto> response = new List<ConsumableDetailDto>();
                // The using declarations dispose the reader, command and connection when the
                // method returns, after the list is filled.
                await sql.OpenAsync();
                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    response.Add(MapToList(reader));
                }
                return response;
        }

        /// <summary>
        /// Only Quantity and Mrp accept DBNull and become null. A DBNull in ConsumableDetailId,
        /// ConsumableId or PurchaseRate makes the direct cast throw. The string columns go through
        /// ToString, so a DBNull there becomes an empty string rather than null.
        /// </summary>
        private ConsumableDetailDto MapToList(SqlDataReader reader)
        {
            return new ConsumableDetailDto()
            {
                                ConsumableDetailId = (int)reader["ConsumableDetailId"],
                                ConsumableId = (int)reader["ConsumableId"],
                                            Quantity = Convert.IsDBNull( reader["Quantity"]) ? null : (int?)reader["Quantity"] ,
                                            Mrp = Convert.IsDBNull( reader["Mrp"]) ? null : (decimal?)reader["Mrp"] ,
                                PurchaseRate = (decimal)reader["PurchaseRate"],
                                RateActiveDateString = reader["RateActiveDateString"].ToString(),
                                LatestUpdatedDateString = reader["LatestUpdatedDateString"].ToString(),
                                ConsumableName = reader["ConsumableName"].ToString(),
            };
        }

        public async Task<ConsumableDetailModel> GetConsumableDetailDetails(int consumableDetailId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspConsumableDetailSelect", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableDetailId",consumableDetailId) );
                ConsumableDetailModel response = new ConsumableDetailModel();
                await sql.OpenAsync();
                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    response = MapToDetail(reader);
                }
                return response;
        }

        /// <summary>
        /// Reads the dates as DateTime values instead of the preformatted strings. It sets no name,
        /// and the non-nullable casts throw on DBNull.
        /// </summary>
        private ConsumableDetailModel MapToDetail(SqlDataReader reader)
        {
            return new ConsumableDetailModel()
            {
                        ConsumableDetailId = (int)reader["ConsumableDetailId"],
                        ConsumableId = (int)reader["ConsumableId"],
                        Quantity = Convert.IsDBNull( reader["Quantity"]) ? null : (int?)reader["Quantity"] ,
                        Mrp = Convert.IsDBNull( reader["Mrp"]) ? null : (decimal?)reader["Mrp"] ,
                        PurchaseRate = (decimal)reader["PurchaseRate"],
                        RateActiveDate = (DateTime)reader["RateActiveDate"],
                        LatestUpdatedDate = (DateTime)reader["LatestUpdatedDate"]
            };
        }

        public async Task InsertConsumableDetail(ConsumableDetailModel objConsumableDetail)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspConsumableDetailInsert", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableId",objConsumableDetail.ConsumableId) );
                // The cast to object lets ?? combine a nullable value with DBNull.Value. A null
                // Quantity is sent as SQL NULL, while a Quantity of 5 is sent as 5. Mrp on the
                // next line works the same way.
                cmd.Parameters.Add(new SqlParameter("@Quantity",(object)objConsumableDetail.Quantity ?? DBNull.Value) );
                cmd.Parameters.Add(new SqlParameter("@Mrp",(object)objConsumableDetail.Mrp ?? DBNull.Value) );
                cmd.Parameters.Add(new SqlParameter("@PurchaseRate",objConsumableDetail.PurchaseRate) );
                cmd.Parameters.Add(new SqlParameter("@RateActiveDate",objConsumableDetail.RateActiveDate) );
                // UserId is copied from the model as given; nothing here checks that it was set.
                cmd.Parameters.Add(new SqlParameter("@UserId",objConsumableDetail.UserId) );
                await sql.OpenAsync();
                // The affected-row count is discarded, so an insert that changes nothing gives the
                // caller no signal.
                await cmd.ExecuteNonQueryAsync();
        }

        public async Task UpdateConsumableDetail(ConsumableDetailModel objConsumableDetail)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspConsumableDetailUpdate", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                // The row is chosen by ConsumableDetailId. The remaining parameters match the
                // insert, including the DBNull handling for Quantity and Mrp.
                cmd.Parameters.Add(new SqlParameter("@ConsumableDetailId",objConsumableDetail.ConsumableDetailId) );
                cmd.Parameters.Add(new SqlParameter("@ConsumableId",objConsumableDetail.ConsumableId) );
                cmd.Parameters.Add(new SqlParameter("@Quantity",(object)objConsumableDetail.Quantity ?? DBNull.Value) );
                cmd.Parameters.Add(new SqlParameter("@Mrp",(object)objConsumableDetail.Mrp ?? DBNull.Value) );
                cmd.Parameters.Add(new SqlParameter("@PurchaseRate",objConsumableDetail.PurchaseRate) );
                cmd.Parameters.Add(new SqlParameter("@RateActiveDate",objConsumableDetail.RateActiveDate) );
                cmd.Parameters.Add(new SqlParameter("@UserId",objConsumableDetail.UserId) );
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
        }

        /// <summary>
        /// Deletes by id only. As with the update, an id that matches no row completes without any
        /// error from this method.
        /// </summary>
        public async Task DeleteConsumableDetail(int consumableDetailId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspConsumableDetailDelete", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableDetailId",consumableDetailId) );
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
        }
    }
}
