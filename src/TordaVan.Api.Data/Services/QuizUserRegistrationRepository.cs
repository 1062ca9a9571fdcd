/*
 * Registers a quiz user by hashing the supplied password and passing it, with the profile fields,
 * to a stored procedure, then turning the outcome into a ResultMessage. PasswordHash writes its
 * hex digest into the EncryptedPassword field, and InsertQuizUserAsync then reads that field as
 * the @PasswordHash parameter. Because of this, the hash call must run before the parameters are
 * built. Each call opens and disposes its own connection and command.
 */
using TordaVan.Api.Data;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
namespace TordaVan.Api.Data.Services
{
    public class QuizUserRegistrationRepository : IQuizUserRegistrationRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// Holds the digest last computed by PasswordHash and carries it between the two methods.
        /// </summary>
        private string EncryptedPassword;

        public QuizUserRegistrationRepository(IConfiguration configuration)
        {
            // Read once per repository instance, and every insert opens a new connection with it.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<ResultMessage> InsertQuizUserAsync(QuizUserRegistrationModel objQuizUserRegistration)
        {
            // Must come first because it fills EncryptedPassword, which the @PasswordHash
            // parameter below reads.
            PasswordHash(objQuizUserRegistration.Password);
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizUserInsert", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserName", objQuizUserRegistration.UserName));
                    cmd.Parameters.Add(new SqlParameter("@mobileno", objQuizUserRegistration.mobileno));
                    cmd.Parameters.Add(new SqlParameter("@EmailId", objQuizUserRegistration.emailid));
                    cmd.Parameters.Add(new SqlParameter("@PasswordHash", EncryptedPassword));
                    cmd.Parameters.Add(new SqlParameter("@token", objQuizUserRegistration.token));
                    cmd.Parameters.Add(new SqlParameter("@devicetype", objQuizUserRegistration.devicetype));
                    cmd.Parameters.Add(new SqlParameter("@profilePic", objQuizUserRegistration.ProfilePic));
                    cmd.Parameters.Add(new SqlParameter("@state", objQuizUserRegistration.state));
                    try
                    {
                        await sql.OpenAsync();
                        var val = await cmd.ExecuteNonQueryAsync();
                        // returning result from store proccedure
                        int Result;
                        Result = val;
                        // ExecuteNonQueryAsync returns -1 when no rows-affected count is reported,
                        // so a negative value maps to Success, and a count of zero or more maps to
                        // NoRecordFound.
                        if (Result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = Result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from opening or executing, whatever its cause, is reported
                        // as DuplicateRecord with the exception text as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        private void PasswordHash(string password)
        {
            using (SHA512 sha512Hash = SHA512.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = sha512Hash.ComputeHash(Encoding.UTF8.GetBytes(password));
                // BitConverter gives dash-separated pairs such as "AB-01". Removing the dashes and
                // lowering the case turns the 64-byte SHA-512 digest into 128 lowercase hex
                // characters.
                EncryptedPassword = BitConverter.ToString(data).Replace("-", "").ToLower();
            }
        }
    }
}
