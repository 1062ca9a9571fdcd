/*
 * Reads, inserts and updates material issue header rows through SQL Server stored procedures, and
 * returns a ResultMessage for every outcome instead of throwing. The constructor reads the
 * connection string once, and each method opens and disposes its own connection and command.
 * GetAll and GetMaterialIssueDetails call the same select procedure: GetAll passes no parameter
 * and maps rows to a DTO that adds RequisitionNo, and GetMaterialIssueDetails passes @IssueId and
 * maps to the model. The insert reads the new id back through ExecuteScalar, while the update
 * judges success from the affected-row count.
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
    public class MaterialIssueRepository : IMaterialIssueRepository
    {
        #region Fetch Records

        /// <summary>
        /// Read only in the constructor and then reused by every method to build a new
        /// SqlConnection per call.
        /// </summary>
        private readonly string _connectionString;

        public MaterialIssueRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Calls the select procedure with no parameters and maps every returned row to
        /// MaterialIssueDto.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                var response = new List<MaterialIssueDto>();

                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    // The list is created before the try and never reassigned, so this branch
                    // always runs. With no rows, an empty list is returned as Success.
                    if (response != null)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Every column is read without a DBNull check. A NULL in IssueId, IssueDate or
        /// RequisitionId throws during the cast, so GetAll returns Fail with that message.
        /// </summary>
        private MaterialIssueDto MapToList(SqlDataReader reader)
        {
            return new MaterialIssueDto
            {
                IssueId = (int)reader["IssueId"],
                IssueNo = reader["IssueNo"].ToString(),
                IssueDate = (DateTime)reader["IssueDate"],
                RequisitionId = (int)reader["RequisitionId"],
                RequisitionNo = reader["RequisitionNo"].ToString()
            };
        }

        public async Task<ResultMessage> GetMaterialIssueDetails(int issueId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueId", issueId));

                MaterialIssueModel response = null;

                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // A later row overwrites an earlier one, so the last row wins. With no
                        // rows, response stays null and the method returns NoRecordFound.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }

                    if (response != null)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Unlike MapToList, this leaves out RequisitionNo and fills only the four fields the model
        /// carries.
        /// </summary>
        private MaterialIssueModel MapToDetail(SqlDataReader reader)
        {
            return new MaterialIssueModel
            {
                IssueId = (int)reader["IssueId"],
                IssueNo = reader["IssueNo"].ToString(),
                IssueDate = (DateTime)reader["IssueDate"],
                RequisitionId = (int)reader["RequisitionId"]
            };
        }

        #endregion

        #region Insert Record

        /// <summary>
        /// Inserts a header from IssueNo, IssueDate and RequisitionId. IssueId is not sent, and the
        /// new id is expected as the procedure's first returned value.
        /// </summary>
        public async Task<ResultMessage> InsertMaterialIssue(MaterialIssueModel objMaterialIssue)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueNo", objMaterialIssue.IssueNo));
                cmd.Parameters.Add(new SqlParameter("@IssueDate", objMaterialIssue.IssueDate));
                cmd.Parameters.Add(new SqlParameter("@RequisitionId", objMaterialIssue.RequisitionId));

                try
                {
                    await sql.OpenAsync();
                    // ExecuteScalarAsync yields the first column of the first row, or null when
                    // there are no rows. A null here makes ToString throw, and a non-numeric value
                    // makes Convert.ToInt32 throw; both land in the catch.
                    object result = await cmd.ExecuteScalarAsync();
                    int insertedId = Convert.ToInt32(result.ToString());

                    // For example, a scalar of 42 becomes "42" and then 42, giving Success with
                    // body 42. A scalar of 0 or less gives NoRecordFound.
                    if (insertedId > 0)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = insertedId };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Any exception, including the conversion failures above, is reported as
                    // DuplicateRecord with its message.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }

        #endregion
        #region Update Record

        /// <summary>
        /// Updates the header chosen by IssueId with the same three values the insert sends.
        /// </summary>
        public async Task<ResultMessage> UpdateMaterialIssue(MaterialIssueModel objMaterialIssue)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueId", objMaterialIssue.IssueId));
                cmd.Parameters.Add(new SqlParameter("@IssueNo", objMaterialIssue.IssueNo));
                cmd.Parameters.Add(new SqlParameter("@IssueDate", objMaterialIssue.IssueDate));
                cmd.Parameters.Add(new SqlParameter("@RequisitionId", objMaterialIssue.RequisitionId));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();

                    // Only a negative row count, such as -1, is treated as Success. A count of 0
                    // or more yields NoRecordFound.
                    if (result < 0)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }
        #endregion
    }
}
