/*
 * Handles document types, which carry only an id and a name, through SQL Server stored procedures.
 * Each public method opens a new SqlConnection from the constructor's connection string, runs one
 * procedure, and disposes everything when its using blocks end. List and details share both the
 * select procedure and the MapToValue mapper and differ only in the @DocumentTypeId parameter. The
 * dropdown call uses its own procedure and MapForDdl, which reads the same two columns. Insert and
 * update also pass the caller's UserId.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class DocumentTypeRepository : IDocumentTypeRepository
    {
        #region Configurations

        /// <summary>
        /// Read once under DefaultConnection; each method builds a separate connection from it.
        /// </summary>
        private readonly string _connectionString;

        public DocumentTypeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region List Page

        /// <summary>
        /// Runs the select procedure with no parameters and maps every row through MapToValue; no
        /// rows gives an empty list.
        /// </summary>
        public async Task<List<DocumentTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DocumentTypeModel> response = new List<DocumentTypeModel>();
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

        #endregion

        #region Details Page

        public async Task<DocumentTypeModel> GetDocumentTypeDetails(int documentTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", documentTypeId));
                    DocumentTypeModel response = new DocumentTypeModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToValue(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads DocumentTypeId and DocumentTypeName by column name. A NULL id makes the int cast
        /// throw; a NULL name becomes an empty string.
        /// </summary>
        private DocumentTypeModel MapToValue(SqlDataReader reader)
        {
            return new DocumentTypeModel()
            {
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentTypeName = reader["DocumentTypeName"].ToString()
            };
        }

        #endregion

        #region Add Page

        /// <summary>
        /// Sends the name and UserId but no id, and returns nothing about the new row.
        /// </summary>
        public async Task InsertDocumentType(DocumentTypeModel objDocumentType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DocumentTypeName", objDocumentType.DocumentTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDocumentType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region Edit Page

        /// <summary>
        /// Relies on DocumentTypeId being set on the model to select the row; name and UserId are
        /// sent alongside it, and the affected-row count is discarded.
        /// </summary>
        public async Task UpdateDocumentType(DocumentTypeModel objDocumentType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", objDocumentType.DocumentTypeId));
                    cmd.Parameters.Add(new SqlParameter("@DocumentTypeName", objDocumentType.DocumentTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDocumentType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region Delete Page

        /// <summary>
        /// Passes only the id to the delete procedure and ignores the affected-row count.
        /// </summary>
        public async Task DeleteDocumentType(int documentTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", documentTypeId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region DDL

        /// <summary>
        /// Takes no filter, unlike the district and division dropdown calls, and calls a separate
        /// dropdown procedure; an empty result gives an empty list.
        /// </summary>
        public async Task<List<DocumentTypeModel>> GetDocumentTypeForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDocumentTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DocumentTypeModel> response = new List<DocumentTypeModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Fills the same two fields as MapToValue, so both mappers need the same column names from
        /// their procedures.
        /// </summary>
        private DocumentTypeModel MapForDdl(SqlDataReader reader)
        {
            return new DocumentTypeModel()
            {
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentTypeName = reader["DocumentTypeName"].ToString()
            };
        }

        #endregion
    }
}
