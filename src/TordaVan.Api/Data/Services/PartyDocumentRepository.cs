/*
 * Reads and writes party document records in SQL Server through stored procedures, opening a fresh
 * connection per call from the "DefaultConnection" connection string. GetAll and
 * GetPartyDocumentsDetails call the same select procedure, differing only in which parameter they
 * pass, and turn rows into objects through private mappers. Insert, update and delete send model
 * fields as parameters and discard the affected-row count. The only state kept between calls is
 * the connection string, so the methods need no particular call order.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class PartyDocumentRepository : IPartyDocumentRepository
    {
        private readonly string _connectionString;

        public PartyDocumentRepository(IConfiguration configuration)
        {
            // The connection string is read once here; if the key is absent the value is null and
            // the problem only shows when a method opens a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<PartyDocumentDto>> GetAll(int partyId)
        {
            // The using declarations dispose the reader, command and connection in reverse order
            // when the method returns, closing the connection even if reading throws.
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspPartyDocumentsSelect", sql)
            {
                CommandType = CommandType.StoredProcedure
            };

            // Add parameters
            cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));


            var response = new List<PartyDocumentDto>();

            await sql.OpenAsync();

            using var reader = await cmd.ExecuteReaderAsync();

            while (await reader.ReadAsync())
            {
                // Each row adds one DTO, so a party with no documents yields an empty list rather
                // than null.
                response.Add(MapToList(reader));
            }

            return response;
        }

        /// <summary>
        /// The int casts throw if a column holds DBNull, while ToString turns a DBNull text column
        /// into an empty string; the procedure must also return DocumentTypeName and SiteName or
        /// the lookup throws.
        /// </summary>
        private PartyDocumentDto MapToList(IDataRecord reader)
        {
            return new PartyDocumentDto
            {
                PartyDocumentId = (int)reader["PartyDocumentId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentUrl = reader["DocumentUrl"].ToString(),
                DocumentTypeName = reader["DocumentTypeName"].ToString(),
                SiteName = reader["SiteName"].ToString()
            };
        }

        public async Task<PartyDocumentModel?> GetPartyDocumentsDetails(int partyDocumentsId)
        {
            using var sql = new SqlConnection(_connectionString);

            // Only @PartyDocumentId is sent, so the select procedure must let @PartyId be omitted
            // for this call to run.
            using var cmd = new SqlCommand("udspPartyDocumentsSelect", sql)
            {
                CommandType = CommandType.StoredProcedure
            };

            // Add parameters
            cmd.Parameters.Add(new SqlParameter("@PartyDocumentId", partyDocumentsId));

            // When no row matches, this empty model is returned, so callers get an object with
            // default values instead of null.
            var response = new PartyDocumentModel();

            await sql.OpenAsync();

            using var reader = await cmd.ExecuteReaderAsync();

            // If several rows come back, each overwrites the last, so the final row is the one
            // returned.
            while (await reader.ReadAsync())
            {
                response = MapToDetail(reader);
            }

            return response;
        }
        /// <summary>
        /// Reads only the base columns, so the select may return the joined name columns without
        /// this mapper needing them.
        /// </summary>
        private PartyDocumentModel MapToDetail(IDataRecord reader)
        {
            return new PartyDocumentModel
            {
                PartyDocumentId = (int)reader["PartyDocumentId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                DocumentTypeId = (int)reader["DocumentTypeId"],
                DocumentUrl = reader["DocumentUrl"].ToString(),
            };
        }

        public async Task InsertPartyDocuments(PartyDocumentModel objPartyDocuments)
        {
            using var sql = new SqlConnection(_connectionString);

            using var cmd = new SqlCommand("udspPartyDocumentsInsert", sql)
            {
                CommandType = CommandType.StoredProcedure
            };

            cmd.Parameters.Add(new SqlParameter("@PartyId", objPartyDocuments.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objPartyDocuments.SiteId));
            cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", objPartyDocuments.DocumentTypeId));
            cmd.Parameters.Add(new SqlParameter("@DocumentUrl", objPartyDocuments.DocumentUrl));
            // UserId is sent only on insert; the update call passes no user.
            cmd.Parameters.Add(new SqlParameter("@UserId", objPartyDocuments.UserId));

            await sql.OpenAsync();

            await cmd.ExecuteNonQueryAsync();
        }

        public async Task UpdatePartyDocuments(PartyDocumentModel objPartyDocuments)
        {
            using var sql = new SqlConnection(_connectionString);

            using var cmd = new SqlCommand("udspPartyDocumentsUpdate", sql)
            {
                CommandType = CommandType.StoredProcedure
            };

            // The row to change is picked by PartyDocumentId, and its other four fields are
            // overwritten with the model's values.
            cmd.Parameters.Add(new SqlParameter("@PartyDocumentId", objPartyDocuments.PartyDocumentId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objPartyDocuments.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objPartyDocuments.SiteId));
            cmd.Parameters.Add(new SqlParameter("@DocumentTypeId", objPartyDocuments.DocumentTypeId));
            cmd.Parameters.Add(new SqlParameter("@DocumentUrl", objPartyDocuments.DocumentUrl));

            await sql.OpenAsync();

            await cmd.ExecuteNonQueryAsync();
        }

        public async Task DeletePartyDocuments(int partyDocumentsId)
        {
            using var sql = new SqlConnection(_connectionString);
            using var cmd = new SqlCommand("udspPartyDocumentsDelete", sql)
            {
                CommandType = CommandType.StoredProcedure
            };

            // Add parameters
            cmd.Parameters.Add(new SqlParameter("@PartyDocumentId", partyDocumentsId));

            await sql.OpenAsync();

            // The affected-row count is discarded, so an id that matches nothing does not raise an
            // error here.
            await cmd.ExecuteNonQueryAsync();

        }
    }
}
