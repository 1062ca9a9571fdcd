/*
 * Reads the detail rows of one customer feedback record from SQL Server through a stored procedure
 * and turns each row into a DTO. The connection string is read once from configuration at
 * construction. Each GetAll call then opens its own connection, passes the feedback id to the
 * procedure, and maps the rows with MapToValue in the order the reader returns them.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class CustomerFeedbackDetailRepository: ICustomerFeedbackDetailRepository
    {
        /// <summary>
        /// Null when configuration has no DefaultConnection entry, and nothing here checks it
        /// before use.
        /// </summary>
        private readonly string? _connectionString;

        public CustomerFeedbackDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns an empty list when the procedure yields no rows. The using blocks dispose the
        /// connection, command and reader even if mapping throws.
        /// </summary>
        public async Task<List<CustomerFeedbackDetailDto>> GetAll(int customerFeedbackId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerFeedbackDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CustomerFeedbackId", customerFeedbackId));
                    List<CustomerFeedbackDetailDto> response = new List<CustomerFeedbackDetailDto>();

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
        /// The int casts throw if a column is missing, DBNull or not an int, while DBNull text
        /// columns become empty strings through ToString.
        /// </summary>
        private CustomerFeedbackDetailDto MapToValue(SqlDataReader reader)
        {
            return new CustomerFeedbackDetailDto()
            {
                FeedbackDetailId = (int)reader["FeedbackDetailId"],
                CustomerFeedbackId = (int)reader["CustomerFeedbackId"],
                FeedbackTypeId = (int)reader["FeedbackTypeId"],
                Rating = (int)reader["Rating"],
                FeedbackType = reader["FeedbackType"].ToString()!,
                FeedbackDescription = reader["FeedbackDescription"].ToString()!
            };
        }
    }
}
