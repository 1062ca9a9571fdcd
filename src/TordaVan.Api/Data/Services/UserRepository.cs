/*
 * Stores user accounts through stored procedures and keeps each password as an HMAC-SHA512 hash,
 * using a random key generated per password as the salt. GetUserDetails is the shared lookup:
 * AuthenticateUser and Register call it with a name and id 0, and UpdateUser calls it with an id
 * and an empty name. Register validates the input, hashes with CreatePasswordHash and passes the
 * result to InsertUser, while VerifyPasswordHash recomputes a hash from a stored salt for
 * comparison. Several methods are synchronous and wait on that async lookup through .Result.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace TordaVan.Api.Data.Services
{
    public class UserRepository : IUserRepository
    {
        private readonly string _connectionString;
        public UserRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        // The active user of that name, or null
        public async Task<UserModel> AuthenticateUser(string userName, string password)
        {
            // Null or empty input returns null without touching the database.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                return null;

            // Passes the name with id 0, the form this class uses for lookups by name. An inactive
            // user is handled the same way as a missing one.
            var user = await GetUserDetails(userName, 0);
            return user != null && user.Active ? user : null;
        }

        /// <summary>
        /// Keys HMACSHA512 with the stored salt, as CreatePasswordHash did, so the same password
        /// reproduces the same 64-byte hash. FixedTimeEquals takes the same time wherever the bytes
        /// differ, and returns false if the lengths differ. A null password makes
        /// Encoding.UTF8.GetBytes throw.
        /// </summary>
        public bool VerifyPasswordHash(string password, byte[] storedHash, byte[] storedSalt)
        {
            using (var hmac = new HMACSHA512(storedSalt))
            {
                var computedHash = hmac.ComputeHash(Encoding.UTF8.GetBytes(password));
                return CryptographicOperations.FixedTimeEquals(computedHash, storedHash);
            }
        }

        // Checks the input here, so that the caller gets an AppException, then inserts the user
        public Task Register(UserDto userDto, string password)
        {
            // Both checks throw synchronously, since the method is not async. The username check
            // blocks on .Result, so a database error there arrives wrapped in an
            // AggregateException rather than as the SqlException itself.
            if (string.IsNullOrWhiteSpace(password))
                throw new AppException("Password is required");
            if (GetUserDetails(userDto.UserName, 0).Result != null)
                throw new AppException("Username \"" + userDto.UserName + "\" is already taken");

            CreatePasswordHash(password, out byte[] passwordHash, out byte[] passwordSalt);
            // The insert task is returned without being awaited, so database errors from the
            // insert surface only when the caller awaits the returned Task.
            return InsertUser(userDto, passwordHash, passwordSalt);
        }

        private async Task InsertUser(UserDto userDto, byte[] passwordHash, byte[] passwordSalt)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserRegister", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserName", userDto.UserName));
                    cmd.Parameters.Add(new SqlParameter("@EmailId", userDto.EmailId));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", userDto.PhoneNumber));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", userDto.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@RoleIds", userDto.RoleIds));
                    cmd.Parameters.Add(new SqlParameter("@PasswordHash", passwordHash));
                    cmd.Parameters.Add(new SqlParameter("@PasswordSalt", passwordSalt));
                    cmd.Parameters.Add(new SqlParameter("@CreatedUserId", userDto.CreatedUserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Calls the select procedure synchronously with no parameters. Every row goes through
        /// MapToValue, so each returned UserModel also carries its hash and salt.
        /// </summary>
        public List<UserModel> GetUsers()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<UserModel>();

                    sql.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Every row is read and each one overwrites response. If the procedure returns several
        /// rows, the last one wins; if it returns none, the result is null.
        /// </summary>
        public async Task<UserModel> GetUserDetails(string userName, int userId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", userId));
                    cmd.Parameters.Add(new SqlParameter("@UserName", userName));

                    UserModel response = null;

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        /// Active is unboxed as bool, so that column must be bit. PasswordHash and PasswordSalt
        /// must be non-NULL binary, because casting DBNull to byte[] throws InvalidCastException.
        /// Text columns become empty strings when they are NULL.
        /// </summary>
        private UserModel MapToValue(SqlDataReader reader)
        {
            return new UserModel()
            {
                UserId = (int)reader["UserId"],
                UserName = reader["UserName"].ToString(),
                EmailId = reader["EmailId"].ToString(),
                PhoneNumber = reader["PhoneNumber"].ToString(),
                CompanyId = (int)reader["CompanyId"],
                RoleIds = reader["RoleIds"].ToString(),
                Active = (bool)reader["Active"],
                PasswordHash = (byte[])reader["PasswordHash"],
                PasswordSalt = (byte[])reader["PasswordSalt"]
            };
        }

        // Keeps the stored password unless a new one is given
        public void UpdateUser(UserModel objUser, string password)
        {
            // Fetches the current row by id, blocking on .Result. Its values fill in whatever the
            // caller leaves null below.
            var user = GetUserDetails(string.Empty, objUser.UserId).Result;
            if (user == null)
                throw new AppException("User not found");

            // Starts from the stored hash and salt and replaces both only when the password is not
            // blank. An update with an empty or null password leaves the login unchanged, while
            // any other password gets a fresh salt and hash.
            byte[] passwordHash = user.PasswordHash, passwordSalt = user.PasswordSalt;
            if (!string.IsNullOrWhiteSpace(password))
                CreatePasswordHash(password, out passwordHash, out passwordSalt);

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUser.UserId));
                    cmd.Parameters.Add(new SqlParameter("@UserName", objUser.UserName ?? user.UserName));
                    cmd.Parameters.Add(new SqlParameter("@EmailId", objUser.EmailId ?? user.EmailId));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", objUser.PhoneNumber ?? user.PhoneNumber));
                    // Among the profile fields, only CompanyId has no fallback to the stored row,
                    // so the caller's value always replaces it.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objUser.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@RoleIds", objUser.RoleIds ?? user.RoleIds));
                    cmd.Parameters.Add(new SqlParameter("@PasswordHash", passwordHash));
                    cmd.Parameters.Add(new SqlParameter("@PasswordSalt", passwordSalt));

                    sql.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs the delete synchronously with no lookup or row-count check, so this method does not
        /// detect an id that matches nothing.
        /// </summary>
        public void DeleteUser(int userId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUserDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", userId));

                    sql.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The parameterless HMACSHA512 constructor creates a random key, which becomes the salt;
        /// the hash is that key's HMAC of the UTF-8 password. Two users with the same password
        /// therefore get different salts and different hashes.
        /// </summary>
        private static void CreatePasswordHash(string password, out byte[] passwordHash, out byte[] passwordSalt)
        {
            using (var hmac = new HMACSHA512())
            {
                passwordSalt = hmac.Key;
                passwordHash = hmac.ComputeHash(Encoding.UTF8.GetBytes(password));
            }
        }
    }
}
