/*
 * Manages quiz categories and quizzes through stored procedures in the selsanix_quiz schema: one
 * method lists categories, two insert a category or a quiz, and one deletes a subcategory by id.
 * Every method opens its own connection from the configured "DefaultConnection" string and
 * disposes it before returning. The three write methods share one outcome rule. A negative
 * affected-row count from ExecuteNonQueryAsync is reported as Success, and any zero or positive
 * count is reported as NoRecordFound. Any exception during open or execution is caught and
 * returned as DuplicateRecord with the exception message, so callers get a ResultMessage instead
 * of an exception.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class QuizCategoryRepository : IQuizCatogryRepository
    {
        private readonly string _connectionString;

        public QuizCategoryRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs the select procedure with no parameters and maps each row; if it returns no rows
        /// the list is empty, not null.
        /// </summary>
        public async Task<List<QuizCategoryModel>> Getall()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizCategorySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<QuizCategoryModel> response = new List<QuizCategoryModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Copies four columns from the current row. id must be a non-NULL int or the cast throws,
        /// the three text columns turn NULL into an empty string through ToString, and a missing
        /// column name makes the indexer throw.
        /// </summary>
        private QuizCategoryModel MapToList(SqlDataReader reader)
        {
            QuizCategoryModel getXml = new QuizCategoryModel();
            getXml.id = (int)reader["id"];
            getXml.CategoryName = reader["categoryName"].ToString();
            getXml.CategoryDescription = reader["categoryDescription"].ToString();
            getXml.iconPath = reader["iconPath"].ToString();
            return getXml;
        }

        /// <summary>
        /// Sends the category's three text fields and wraps the outcome in a ResultMessage whose
        /// MessageBody is the raw count on success or the error text on failure.
        /// </summary>
        public async Task<ResultMessage> InsertQuizCategoryrAsync(QuizCategoryModel objQuizCategory)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizCategoryInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CategoryName", objQuizCategory.CategoryName));
                    cmd.Parameters.Add(new SqlParameter("@CategoryDescription", objQuizCategory.CategoryDescription));
                    cmd.Parameters.Add(new SqlParameter("@iconPath", objQuizCategory.iconPath));
                    // The try covers opening the connection as well as executing, so connection
                    // failures, timeouts and constraint violations all come back as
                    // DuplicateRecord rather than being thrown.
                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        // ExecuteNonQueryAsync yields -1 when the procedure reports no row counts,
                        // for example under SET NOCOUNT ON, so i is -1, this branch runs and
                        // MessageBody is -1. If the procedure reports one inserted row, i is 1 and
                        // the NoRecordFound branch runs instead.
                        if (i < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = i
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception error)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = error.Message
                        };
                    }
                }
            }
        }

        public async Task<ResultMessage> InsertQuizAsync(QuizModel objQuiz)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@quizTitle", objQuiz.quizTitle));
                    cmd.Parameters.Add(new SqlParameter("@quizDescription", objQuiz.quizDescription));
                    cmd.Parameters.Add(new SqlParameter("@imagePath", objQuiz.imagePath));
                    cmd.Parameters.Add(new SqlParameter("@categoryId", objQuiz.catId));
                    cmd.Parameters.Add(new SqlParameter("@shuffleQuestions", objQuiz.shuffleQuestions));
                    try
                    {
                        await sql.OpenAsync();
                        // As in the category insert, only a -1 result (no counts reported) reaches
                        // Success; a count of 0 or more gives NoRecordFound.
                        int i = await cmd.ExecuteNonQueryAsync();
                        if (i < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = i
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception error)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = error.Message
                        };
                    }
                }
            }
        }


        public async Task<ResultMessage> DeleteQuizSubCategoryAsync(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.DeleteQuizSubCatogryById", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // AddWithValue infers the parameter type from the value, so the int id is sent
                    // as an int parameter.
                    cmd.Parameters.AddWithValue("@subCatId", id);
                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        if (i < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = i,
                            };
                        }

                        else
                        {
                            return new ResultMessage
                            {

                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }

                    }
                    catch (Exception error)
                    {
                        return new ResultMessage

                        {

                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = error.Message
                        };
                    }
                }
            }
        }
    }
}
