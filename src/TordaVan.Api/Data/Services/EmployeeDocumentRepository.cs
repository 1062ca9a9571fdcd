/*
 * Reads and writes employee document records in SQL Server through stored procedures, opening a
 * new connection for each call. GetAll and GetEmployeeDocumentsDetails both run the same select
 * procedure and differ only in the parameter they pass; they map each row through MapToList or
 * MapToDetail. Insert, update and delete each run their own procedure and return no result to the
 * caller. The only state the methods share is the connection string read at construction.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeDocumentRepository : IEmployeeDocumentRepository
    {
        private readonly string _connectionString;

        public EmployeeDocumentRepository(IConfiguration configuration)
        {
            // Read once here; every method builds its own SqlConnection from this string, so no
            // connection outlives a single call.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EmployeeDocumentDto>> GetAll(int employeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspEmployeeDocumentsSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only @EmployeeId is sent, so the select procedure is filtered by employee here,
                // while the details method sends @EmployeeDocumentId to the same procedure.
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                List<EmployeeDocumentDto> response = new List<EmployeeDocumentDto>();
                // The connection opens only after the command is built, and the using blocks
                // dispose the reader before the connection on return.
                await sql.OpenAsync();

                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row adds one DTO, so a query with no matching rows returns an empty
                        // list rather than null.
                        response.Add(MapToList(reader));
                    }
                }
                return response;
            }
        }

        public async Task<EmployeeDocumentModel> GetEmployeeDocumentsDetails(int employeeDocumentsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspEmployeeDocumentsSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@EmployeeDocumentId", employeeDocumentsId));

                // This default instance is returned unchanged when no row matches, so callers get
                // an object with zero ids instead of null.
                EmployeeDocumentModel response = new EmployeeDocumentModel();
                await sql.OpenAsync();

                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row overwrites the previous one, so if the procedure returns
                        // several rows, for example two, the second is returned.
                        response = MapToDetail(reader);
                    }
                }
                return response;
            }
        }

        /// <summary>
        /// The int casts throw if a column is DBNull or not an int, while the string columns use
        /// ToString, which turns DBNull into an empty string.
        /// </summary>
        private EmployeeDocumentDto MapToList(SqlDataReader reader)
        {
            return new EmployeeDocumentDto
            {
                EmployeeDocumentId = (int)reader["EmployeeDocumentId"],
                EmployeeId = (int)reader["EmployeeId"],
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentUrl = reader["DocumentUrl"].ToString(),
                DocumentTypeName = reader["DocumentTypeName"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString()
            };
        }

        /// <summary>
        /// Maps the same columns as MapToList except the two name columns, and leaves UserId at its
        /// default.
        /// </summary>
        private EmployeeDocumentModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeDocumentModel
            {
                EmployeeDocumentId = (int)reader["EmployeeDocumentId"],
                EmployeeId = (int)reader["EmployeeId"],
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentUrl = reader["DocumentUrl"].ToString()
            };
        }

        public async Task InsertEmployeeDocuments(EmployeeDocumentModel objEmployeeDocuments)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspEmployeeDocumentsInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeDocuments.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", objEmployeeDocuments.DocumentTypeId));
                cmd.Parameters.Add(new SqlParameter("@DocumentUrl", objEmployeeDocuments.DocumentUrl));
                // UserId is sent to the insert procedure but is not part of the update parameters
                // below.
                cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeDocuments.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }

        public async Task UpdateEmployeeDocuments(EmployeeDocumentModel objEmployeeDocuments)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspEmployeeDocumentsUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // EmployeeDocumentId selects the row, and the other three values are passed as its
                // new contents.
                cmd.Parameters.Add(new SqlParameter("@EmployeeDocumentId", objEmployeeDocuments.EmployeeDocumentId));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeDocuments.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", objEmployeeDocuments.DocumentTypeId));
                cmd.Parameters.Add(new SqlParameter("@DocumentUrl", objEmployeeDocuments.DocumentUrl));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }

        public async Task DeleteEmployeeDocuments(int employeeDocumentsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspEmployeeDocumentsDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the document id is sent, so the delete procedure alone decides which rows
                // are removed.
                cmd.Parameters.Add(new SqlParameter("@EmployeeDocumentId", employeeDocumentsId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }
}
