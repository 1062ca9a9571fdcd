/*
 * Serves quiz user accounts from SQL Server through stored procedures: a login lookup that hashes
 * the supplied password before matching, two dashboard counts, a full user list and deactivation
 * of a user by id. Each public method opens its own connection from the DefaultConnection string
 * and disposes of it on return. Private mapping helpers turn reader rows into models. The login
 * path writes the hex hash into an instance field, and the same call then reads that field as the
 * password parameter.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace TordaVan.Api.Data.Services
{
    public class QuizLoginRepository : IQuizLoginRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// Holds the hash last produced by PasswordHash and is read by GetQuizLoginDetails, so
        /// every call made on this instance shares it.
        /// </summary>
        private string? EncryptedPassword;
        public QuizLoginRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<ActionResult<QuizLoginModel>> GetQuizLoginDetails(string mobileno, string Password, string token)
        {
            // This must run before the @password parameter is built, because that parameter reads
            // EncryptedPassword rather than a returned value.
            PasswordHash(Password);
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLoginSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@mobileno", mobileno));
                    cmd.Parameters.Add(new SqlParameter("@password", EncryptedPassword));
                    cmd.Parameters.Add(new SqlParameter("@token", token));
                    QuizLoginModel response = new QuizLoginModel();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the response, so if the procedure returns several
                        // rows only the last one is kept.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }

                        // When no row came back or the row's id is 0, the string fields are set to
                        // empty strings so that callers get blanks instead of leftover or null
                        // values.
                        if (response.Id == 0)
                        {
                            response.emailid = "";
                            response.mobileno = "";
                            response.state = "";
                            response.profilepic = "";
                            response.devicetype = "";
                            response.UserName = "";
                            response.token = "";
                        }

                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// Produces lowercase hex without separators: SHA-512 gives 64 bytes, BitConverter.ToString
        /// renders bytes 0xAB,0x01 as "AB-01", and the Replace and ToLower calls turn that into
        /// "ab01", for 128 characters in all.
        /// </summary>
        private void PasswordHash(string password)
        {
            using (SHA512 sha512 = SHA512.Create())
            {
                var hashedBytes = sha512.ComputeHash(Encoding.UTF8.GetBytes(password));
                EncryptedPassword = BitConverter.ToString(hashedBytes).Replace("-", "").ToLower();
            }

        }

        /// <summary>
        /// The int casts throw if id, isActive or isAdmin is DBNull, while a DBNull text column
        /// becomes an empty string through ToString.
        /// </summary>
        private QuizLoginModel MapToDetail(SqlDataReader reader)
        {
            QuizLoginModel c = new QuizLoginModel
            {
                Id = (int)reader["id"],
                emailid = reader["emailid"].ToString() ?? string.Empty,
                mobileno = reader["mobileno"].ToString(),
                UserName = reader["username"].ToString() ?? null,
                profilepic = reader["ProfilePic"].ToString() ?? null,
                state = reader["state"].ToString() ?? null,
                devicetype = reader["devicetype"].ToString() ?? null,
                token = reader["token"].ToString().ToString() ?? null,
                isActive = (int)reader["isActive"],
                isAdmin = (int)reader["isAdmin"]
            };

            return c;
        }

        private QuizLoginModel MapToDetailforerror(SqlDataReader reader)
        {
            QuizLoginModel c = new QuizLoginModel
            {
                Id = (int)reader["Id"],
                emailid = "",
                mobileno = "",
                UserName = "",
                profilepic = "",
                state = "",
                devicetype = "",
                token = "",
                isActive = (int)reader["isActive"]
            };
            return c;
        }

        public async Task<ActionResult<QuizDashboardCounts>> GetDashboardCount()
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {

                QuizDashboardCounts quizDashboardCounts = new QuizDashboardCounts();

                await connection.OpenAsync();
                using (SqlCommand command = new SqlCommand("selsanix_quiz.GetDashBoardCount", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        // The first result set supplies UserCount from its first column; if it has
                        // no row, UserCount keeps its initial value.
                        if (await reader.ReadAsync())
                        {
                            quizDashboardCounts.UserCount = reader.GetInt32(0);
                        }

						// NextResultAsync moves to the second result set, and SubjectCategoryCount
						// is set only when that set exists and has a row.
						if (await reader.NextResultAsync() && await reader.ReadAsync())
						{
							quizDashboardCounts.SubjectCategoryCount = reader.GetInt32(0);
						}


                    }

                    return quizDashboardCounts;
                    

                }
            }

        }

        public async Task<List<QuizLoginModel>> GetUserList()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.QuizUsers", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<QuizLoginModel> response = new List<QuizLoginModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row is mapped independently, so an empty result gives an empty
                            // list rather than null.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        private QuizLoginModel MapToList(SqlDataReader reader)
        {
            QuizLoginModel c = new QuizLoginModel();
            c.Id = (int)reader["id"];
            c.emailid = reader["emailid"].ToString();
            c.mobileno = reader["mobileno"].ToString();
            // Unlike the login mapping, this one also copies the stored Password column into the
            // model.
            c.Password = reader["Password"].ToString();
            c.UserName = reader["username"].ToString();
            c.profilepic = reader["ProfilePic"].ToString();
            c.state = reader["state"].ToString();
            c.token = reader["token"].ToString();
            c.devicetype = reader["devicetype"].ToString();
            c.isActive = (int)reader["isActive"];
            c.isAdmin = (int)reader["isAdmin"];
            return c;
        }

		public async Task<ResultMessage> DeleteUser(int id)
		{
			using (SqlConnection sql = new SqlConnection(_connectionString))
			{
				using (SqlCommand cmd = new SqlCommand("selsanix_quiz.UpdateUserById", sql))
				{
					cmd.CommandType = CommandType.StoredProcedure;
                    
					cmd.Parameters.AddWithValue("@id", id);
                    // Passing isActive 0 to an update procedure marks the user inactive rather
                    // than removing the row.
                    cmd.Parameters.AddWithValue("@isActive",0);
					try
					{
						await sql.OpenAsync();
						int val = await cmd.ExecuteNonQueryAsync();
						// A negative affected-row count is reported as Success with the count as
						// the body, and zero or a positive count is reported as NoRecordFound.
						if (val < 0)
						{
							return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = val };
						}
						else
						{ return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound }; }
					}
					catch (Exception ex)
					{
						// Any failure while opening or executing, whatever its kind, is returned
						// as DuplicateRecord with the exception message instead of being rethrown.
						return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
					}
				}
			}
		}
	}
}
