/*
 * Loads every question row that the quiz procedure returns for a category into
 * QuizQuestionAnswerModel objects. Each row includes the four options, the correct answer and the
 * active flag. Only the connection string is kept between calls.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class QuizQuestionAnswerRepository : IQuizQuestionAnswerRepository
    {
        private readonly string _connectionString;
        public QuizQuestionAnswerRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<QuizQuestionAnswerModel>> GetQuestionAnswerDetails(int categoryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizQuestionAnswerSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@categoryId", categoryId));
                    List<QuizQuestionAnswerModel> response = new List<QuizQuestionAnswerModel>();
                    // No try surrounds the open and the read, so SQL and cast errors reach the
                    // caller as exceptions. The report repositories, by contrast, return a Fail
                    // ResultMessage.
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    // A category with no rows yields an empty list, not null.
                    return response;
                }
            }
        }

        /// <summary>
        /// Text columns go through ToString, which turns NULL into an empty string. The id,
        /// categoryId and isActive columns are unboxed as int and throw on NULL. isActive must
        /// therefore be an int column, because a bit column unboxes to bool and the cast would
        /// fail.
        /// </summary>
        private QuizQuestionAnswerModel MapToValue(SqlDataReader reader)
        {
            QuizQuestionAnswerModel c = new QuizQuestionAnswerModel();
            c.id = (int)reader["id"];
            c.categoryId = (int)reader["categoryId"];
            c.question = reader["question"].ToString();
            c.optionA = reader["optionA"].ToString();
            c.optionB = reader["optionB"].ToString();
            c.optionC = reader["optionC"].ToString();
            c.optionD = reader["optionD"].ToString();
            c.correctAnswer = reader["correctAnswer"].ToString();
            c.isActive = (int)reader["isActive"];
            return c;
        }
    }
}
