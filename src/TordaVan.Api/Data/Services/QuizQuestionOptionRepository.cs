/*
 * Maintains quiz questions and users' quiz history through procedures in the selsanix_quiz schema.
 * The five write methods share one pattern: build a fresh connection and command, run a non-query,
 * then return a fixed confirmation text on success or a Fail ResultMessage with the exception
 * message. GetQuizzesByUserIdAsync instead returns a plain list mapped by MapToValue and lets
 * exceptions escape. Beyond the connection string no state is shared, and no method requires
 * another to be called first.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class QuizQuestionOptionRepository : IQuizQuestionOptionRepository
    {
        private readonly string _connectionString;
        public QuizQuestionOptionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Sends the category, question text, four options and correct answer. Null strings are
        /// replaced by DBNull.Value because ADO.NET does not send a parameter whose Value is null;
        /// the procedure would then see a missing parameter rather than receiving NULL.
        /// </summary>
        public async Task<ResultMessage> InsertQuestionOptionAsync(QuizQuestionOptionModel objQuiz)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizQuestionOptionInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@categoryId", objQuiz.categoryId));
                    // The cast to object lets ?? combine a string with DBNull, since the two types
                    // have no other common type.
                    cmd.Parameters.Add(new SqlParameter("@question", (object)objQuiz.question ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionA", (object)objQuiz.optionA ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionB", (object)objQuiz.optionB ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionC", (object)objQuiz.optionC ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionD", (object)objQuiz.optionD ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@correctAnswer", (object)objQuiz.correctAnswer ?? DBNull.Value));
                    try
                    {
                        // The connection is opened inside the try, so an unreachable server yields
                        // Fail just like a procedure error. The affected-row count is discarded,
                        // so Success means only that nothing threw.
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Question & Option Added Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Passes only the question id. An id that matches nothing still returns Success, because
        /// the row count is not read. This method differs from DeleteQuestionOption only in the
        /// procedure name and the success text.
        /// </summary>
        public async Task<ResultMessage> DeactivateQuestion(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizQuestionDeactivate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", id));
                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Question Deactivated Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// A foreign-key conflict or any other SQL error raised by the delete comes back as Fail
        /// with that error's message, not as a thrown exception.
        /// </summary>
        public async Task<ResultMessage> DeleteQuestionOption(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizQuestionOptionDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", id));
                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Question Deleted Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Sends the id together with every field of the model, turning null strings into SQL NULL.
        /// Nothing is merged from the stored row, unlike UserRepository.UpdateUser, so a partly
        /// filled model passes NULL for each of its empty text fields.
        /// </summary>
        public async Task<ResultMessage> UpdateQuestionOption(QuizQuestionOptionModel objQuiz)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizQuestionOptionUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", objQuiz.id));
                    cmd.Parameters.Add(new SqlParameter("@categoryId", objQuiz.categoryId));
                    cmd.Parameters.Add(new SqlParameter("@question", (object)objQuiz.question ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionA", (object)objQuiz.optionA ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionB", (object)objQuiz.optionB ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionC", (object)objQuiz.optionC ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@optionD", (object)objQuiz.optionD ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@correctAnswer", (object)objQuiz.correctAnswer ?? DBNull.Value));
                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Question Option Updated Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Stores one attempt with the figures exactly as the caller supplies them. Nothing here
        /// checks that correctAnswers does not exceed totalQuestions, or derives score from them.
        /// For example, with 10 questions and 7 correct, the score recorded is whatever the caller
        /// puts in objQuiz.score.
        /// </summary>
        public async Task<ResultMessage> InsertQuizHistoryAsync(QuizHistoryModel objQuiz)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizHistoryInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@userId", objQuiz.userId));
                    cmd.Parameters.Add(new SqlParameter("@categoryId", objQuiz.categoryId));
                    cmd.Parameters.Add(new SqlParameter("@totalQuestions", objQuiz.totalQuestions));
                    cmd.Parameters.Add(new SqlParameter("@correctAnswers", objQuiz.correctAnswers));
                    cmd.Parameters.Add(new SqlParameter("@score", objQuiz.score));
                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Quiz History Added Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the write methods, errors are not caught here: a failed open, or a cast error in
        /// MapToValue, propagates to the caller. A user with no attempts gets an empty list.
        /// </summary>
        public async Task<List<QuizHistoryResponse>> GetQuizzesByUserIdAsync(int userId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizHistorySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@userId", userId));
                    List<QuizHistoryResponse> response = new List<QuizHistoryResponse>();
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
        /// quizTitle is read from the result set even though the history insert sends no title, so
        /// the procedure's select must supply that column. ToString turns a NULL title into an
        /// empty string, while the int and DateTime unboxings throw InvalidCastException on NULL.
        /// </summary>
        private QuizHistoryResponse MapToValue(SqlDataReader reader)
        {
            QuizHistoryResponse c = new QuizHistoryResponse();
            c.id = (int)reader["id"];
            c.userId = (int)reader["userId"];
            c.categoryId = (int)reader["categoryId"];
            c.quizTitle = reader["quizTitle"].ToString();
            c.totalQuestions = (int)reader["totalQuestions"];
            c.correctAnswers = (int)reader["correctAnswers"];
            c.score = (int)reader["score"];
            c.attemptDate = (DateTime)reader["attemptDate"];
            return c;
        }
    }
}
