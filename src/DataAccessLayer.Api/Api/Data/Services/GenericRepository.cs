/*
 * Runs named stored procedures for any entity type, using a connection string read once from
 * configuration. GetAll opens a fresh connection for each call, executes the procedure, reads
 * every result row asynchronously and returns a list.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Reflection.Metadata;

namespace TordaVan.Api.Data.Services
{
    public class GenericRepository<TEntity> : IGenericRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Set once in the constructor and shared by every connection a call opens.
        /// </summary>
        private readonly string _connectionString;

        public GenericRepository(IConfiguration configuration)
        {
            // Returns null if the "DefaultConnection" entry is missing, which only fails later
            // when a connection opens.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        public async Task<List<TEntity>> GetAll(string procName)
        {
            // Disposing the connection at block end, even on exception, returns it to the pool.
            using (SqlConnection sql = new SqlConnection(_connectionString)) 
            {

                using (SqlCommand cmd = new SqlCommand(procName, sql))
                {
                    // Makes procName a procedure name rather than SQL text.
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<TEntity> response = new List<TEntity>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Returns false after the last row, so an empty result skips the loop.
                        while (await reader.ReadAsync())
                        {
                            
                        }
                    }
                    return response;
                }
            }
        }


        public Task<TEntity> Add(TEntity entity)
        {
            throw new NotImplementedException();
        }

        public Task<TEntity> Delete(int Id)
        {
            throw new NotImplementedException();
        }

        public Task<TEntity> Update(TEntity entity)
        {
            throw new NotImplementedException();
        }
    }
}
