using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MinimumWageRepository : IMinimumWageRepository
    {
        /// <summary>
        /// A private readonly field to store the connection string from configuration.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Constructor for dependency injection. Initializes the connection string from configuration.
        /// </summary>
        /// <param name="configuration">Application configuration</param>
        public MinimumWageRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// To list details present in the minimummWages
        /// </summary>
        /// <returns>Asynchronously list the details present</returns>
        public async Task<List<MinimumWageDto>> GetAll()
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMinimumWagesSelect", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<MinimumWageDto> response = new List<MinimumWageDto>();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and returns the result as a SqlDataReader.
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
        /// Maps values from SqlDataReader to MinimumWageDto
        /// </summary>
        /// <param name="reader">SqlDataReader instance</param>
        /// <returns>MinimumWageDto with values populated.</returns>
        private MinimumWageDto MapToList(SqlDataReader reader)
        {
            return new MinimumWageDto
            {
                MinimumWageId = (int)reader["MinimumWageId"],
                StateId = (int)reader["StateId"],
                MinimumWage = (decimal)reader["MinimumWage"],
                FromDate = (DateTime)reader["FromDate"],
                ToDate = Convert.IsDBNull(reader["ToDate"]) ? (DateTime?)null : (DateTime?)reader["ToDate"],
                CountryId = (int)reader["CountryId"],
                NatureofWorkId = (int)reader["NatureofWorkId"],
                DepartmentId = (int)reader["DepartmentId"],
                CategoryId = (int)reader["CategoryId"],
                CountryName = reader["CountryName"].ToString(),
                StateName = reader["StateName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),
                DepartmentName = reader["DepartmentName"].ToString(),
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString()
            };
        }


        /// <summary>
        /// To get details about a MinimumWage by its ID
        /// </summary>
        /// <param name="MinimumWageId">Accepting MinimumWageId</param>
        /// <returns>Asynchronously list the details present</returns>
        public async Task<MinimumWageModel> GetMinimumWageById(int MinimumWageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMinimumWagesSelect", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MinimumWageId", MinimumWageId));

                    MinimumWageModel response = new MinimumWageModel();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and returns the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into MinimumWageModel object.
                        while (await reader.ReadAsync())
                        {
                            response = MapToValues(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps data from SqlDataReader to MinimumWageModel
        /// </summary>
        /// <param name="reader">SqlDataReader</param>
        /// <returns>MinimumWageModel with data populated from the database row.</returns>
        private MinimumWageModel MapToValues(SqlDataReader reader)
        {
            return new MinimumWageModel
            {
                MinimumWageId = (int)reader["MinimumWageId"],
                StateId = (int)reader["StateId"],
                MinimumWage = (decimal)reader["MinimumWage"],
                FromDate = (DateTime)reader["FromDate"],
                ToDate = Convert.IsDBNull(reader["ToDate"]) ? (DateTime?)null : (DateTime?)reader["ToDate"],
                CountryId = (int)reader["CountryId"],
                NatureofWorkId = (int)reader["NatureofWorkId"],
                DepartmentId = (int)reader["DepartmentId"],
                CategoryId = (int)reader["CategoryId"],
            };
        }

        /// <summary>
        /// Asynchronously inserts a new entry to minimum wages
        /// </summary>
        /// <param name="objMinimumWage">MinimumWageModel instance</param>
        /// <returns>Task representing the asynchronous operation </returns>
        public async Task InsertMinimumWage(MinimumWageModel objMinimumWage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMinimumWagesInsert", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@StateId", objMinimumWage.StateId));
                    cmd.Parameters.Add(new SqlParameter("@MinimumWage", objMinimumWage.MinimumWage));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", objMinimumWage.FromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", objMinimumWage.ToDate));
                    cmd.Parameters.Add(new SqlParameter("@CountryId", objMinimumWage.CountryId));
                    cmd.Parameters.Add(new SqlParameter("@NatureofWorkId", objMinimumWage.NatureofWorkId));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objMinimumWage.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@CategoryId", objMinimumWage.CategoryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMinimumWage.UserId));

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command without returning any data.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asynchronously update existing entry
        /// </summary>
        /// <param name="objMinimumWage">MinimumWageModel instance</param>
        /// <returns>Task representing the asynchronous operation </returns>
        public async Task UpdateMinimumWage(MinimumWageModel objMinimumWage)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMinimumWagesUpdate", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MinimumWageId", objMinimumWage.MinimumWageId));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objMinimumWage.StateId));
                    cmd.Parameters.Add(new SqlParameter("@MinimumWage", objMinimumWage.MinimumWage));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", objMinimumWage.FromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", objMinimumWage.ToDate));
                    cmd.Parameters.Add(new SqlParameter("@CountryId", objMinimumWage.CountryId));
                    cmd.Parameters.Add(new SqlParameter("@NatureofWorkId", objMinimumWage.NatureofWorkId));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objMinimumWage.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@CategoryId", objMinimumWage.CategoryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMinimumWage.UserId));

                    //Opens the connection to the database
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asynchronously deletes a MinimumWage entry by its ID.
        /// </summary>
        /// <param name="id">ID of the MinimumWage to delete.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task DeleteMinimumWage(int id)
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMinimumWageDelete", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MinimumWageId", id));

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command without returning any data.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
