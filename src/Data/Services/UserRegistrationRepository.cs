/*
 * Registers a user by hashing the plain password with SHA-512 and passing the hex digest, with the
 * other profile fields, to an insert stored procedure. The hash is handed over through the
 * EncryptedPassword field, so PasswordHash must run before the parameters are built. The field
 * keeps the last hash between calls on the same instance.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace TordaVan.Api.Data.Services
{
    public class UserRegistrationRepository : IUserRegistrationRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// Holds the output of the most recent PasswordHash call. InsertUserAsync reads it right
        /// after calling PasswordHash.
        /// </summary>
        private string EncryptedPassword = string.Empty;
        public UserRegistrationRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        //To Insert User
        public async Task InsertUserAsync(UserRegistrationModel objUserRegistration)
        {
            // Must come first, because the @PasswordHash parameter below reads the field this call
            // sets.
            PasswordHash(objUserRegistration.Password);
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Email", objUserRegistration.Email));
                    cmd.Parameters.Add(new SqlParameter("@PasswordHash", EncryptedPassword));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", objUserRegistration.PhoneNumber));
                    cmd.Parameters.Add(new SqlParameter("@UserName", objUserRegistration.UserName));
                    cmd.Parameters.Add(new SqlParameter("@Name", objUserRegistration.Name));
                    cmd.Parameters.Add(new SqlParameter("@Role", objUserRegistration.Role));
                    cmd.Parameters.Add(new SqlParameter("@DOB", objUserRegistration.DOB));
                    cmd.Parameters.Add(new SqlParameter("@ProfilePic_Url", objUserRegistration.ProfilePic_Url));
                    // Sent as an input value of "0". Its direction is never changed, so nothing is
                    // read back from it after the insert.
                    cmd.Parameters.Add(new SqlParameter("@result", "0"));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Turns the password's UTF-8 bytes into a 64-byte SHA-512 digest and stores it as 128
        /// lowercase hex characters. For example, bytes 0xAB, 0x01 come out of BitConverter as
        /// "AB-01", and removing dashes and lowercasing gives "ab01". A null password makes
        /// Encoding.UTF8.GetBytes throw.
        /// </summary>
        private void PasswordHash(string password)
        {
            using (SHA512 sha512 = SHA512.Create())
            {
                byte[] hashBytes = sha512.ComputeHash(Encoding.UTF8.GetBytes(password));

                EncryptedPassword = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
            }
        }

    }
}
