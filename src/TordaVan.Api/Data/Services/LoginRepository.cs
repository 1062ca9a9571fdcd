/*
 * Looks up a user for sign-in: it hashes the supplied password, passes email, hash and phone
 * number to a login stored procedure, and maps the returned row to a LoginModel. PasswordHash
 * writes the hash to an instance field, which is read back when the parameters are built.
 * PasswordHash must therefore run first in each call.
 */
using TordaVan.Api.DataTransferObjects;
 using TordaVan.Api.Data.Interfaces;
using System.Data;
using Microsoft.Extensions.Configuration;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Http; 
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System.Security.Cryptography;
using System.Text;

namespace TordaVan.Api.Data.Services
{
    public class LoginRepository : ILoginRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// Set by PasswordHash and read by GetLoginDetails; it holds the hash of the most recently
        /// supplied password.
        /// </summary>
        private string EncryptedPassword;

        public LoginRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// With no matching row the result wraps a new LoginModel holding default values rather
        /// than a not-found result. If several rows come back, the last one wins.
        /// </summary>
        public async Task<ActionResult<LoginModel>> GetLoginDetails(string Email, string Password,string Phoneno)
        {
            PasswordHash(Password);
            
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspLoginSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Email", Email));
                    cmd.Parameters.Add(new SqlParameter("@PasswordHash", EncryptedPassword));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", Phoneno));

                    LoginModel response = new LoginModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Text columns become an empty string when the value is DBNull, and only DOB maps DBNull
        /// to null. Id must be a non-null int, or the unboxing throws.
        /// </summary>
        private LoginModel MapToDetail(SqlDataReader reader)
        {
            return new LoginModel()
            {
                Id = (int)reader["Id"],
                Email = reader["Email"].ToString() ?? null,
                PhoneNo = reader["PhoneNumber"].ToString() ?? null,
                UserName = reader["UserName"].ToString() ?? null,
                Name = reader["Name"].ToString() ?? null,
                Role = reader["Role"].ToString() ?? null,
                DOB = Convert.IsDBNull(reader["DOB"])
                            ? (DateTime?)null
                            : (DateTime?)reader["DOB"],
                ProfilePicUrl = reader["ProfilePic_Url"].ToString() ?? null

            };
        }
        /// <summary>
        /// SHA-512 over the password's UTF-8 bytes gives 64 bytes. BitConverter writes them as
        /// dash-separated hex pairs, then the dashes are removed and the letters lowercased: bytes
        /// 0xAB, 0x01 become "AB-01" and then "ab01", so the full result is 128 characters. A null
        /// password throws from GetBytes.
        /// </summary>
        private void PasswordHash(string password)
        {
            using (SHA512 sha512Hash = SHA512.Create())
            {
                byte[] bytes = sha512Hash.ComputeHash(Encoding.UTF8.GetBytes(password));
                EncryptedPassword = BitConverter.ToString(bytes).Replace("-", "").ToLower();

            }
        }
    }
}
