using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Service repository class for handling database interactions related to menu management.
    /// Implements the IMenuRepository interface, providing CRUD operations and retrieval of menu data.
    /// </summary>
    public class MenuRepository : IMenuRepository
    {
        /// <summary>
        /// Private readonly field to store the database connection string loaded from configuration.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Constructor for dependency injection that retrieves the connection string from IConfiguration.
        /// </summary>
        /// <param name="configuration">Application configuration instance.</param>
        public MenuRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Asynchronously fetches a list of all menu entries.
        /// </summary>
        /// <returns>Task containing a list of MenuModel objects.</returns>
        public async Task <List<MenuModel>> GetAll()
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuSelect", sql))
                {
                    //Specify command type as stored procedure.
                    cmd.CommandType = CommandType.StoredProcedure;

                    //A list to store menu records.
                    List<MenuModel> response = new List<MenuModel>();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and return the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into MenuModel object and add it to response list.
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
        /// Asynchronously retrieves menu details by their MenuId.
        /// </summary>
        /// <param name="menuId">ID of the menu to retrieve.</param>
        /// <returns>Task containing MenuModel object with details.</returns>
        public async Task<MenuModel> GetMenuDetails(int menuId)
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuSelect", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MenuId", menuId));

                    //Stores the details as a Value object, to pass it to user interface
                    MenuModel response = new MenuModel();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and returns the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into Value object.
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
        /// Asynchronously inserts a new menu item into the database.
        /// </summary>
        /// <param name="objMenu">MenuModel instance with details of the new menu item.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task InsertMenu(MenuModel objMenu)
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuInsert", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MenuName", objMenu.MenuName));
                    cmd.Parameters.Add(new SqlParameter("@IconClass", objMenu.IconClass));
                    cmd.Parameters.Add(new SqlParameter("@ParentMenuId", objMenu.ParentMenuId));
                    cmd.Parameters.Add(new SqlParameter("@MenuUrl", objMenu.MenuUrl));
                    cmd.Parameters.Add(new SqlParameter("@DisplayOrder", objMenu.DisplayOrder));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMenu.UserId));

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command without returning any data.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asynchronously updates an existing menu entry in the database.
        /// </summary>
        /// <param name="objMenu">MenuModel instance with updated menu information.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task UpdateMenu(MenuModel objMenu)
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuUpdate", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@MenuId", objMenu.MenuId));
                    cmd.Parameters.Add(new SqlParameter("@MenuName", objMenu.MenuName));
                    cmd.Parameters.Add(new SqlParameter("@IconClass", objMenu.IconClass));
                    cmd.Parameters.Add(new SqlParameter("@ParentMenuId", objMenu.ParentMenuId));
                    cmd.Parameters.Add(new SqlParameter("@MenuUrl", objMenu.MenuUrl));
                    cmd.Parameters.Add(new SqlParameter("@DisplayOrder", objMenu.DisplayOrder));
                    cmd.Parameters.Add(new SqlParameter("@Active", objMenu.Active));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMenu.UserId));

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command without returning any data.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asynchronously deletes a menu item by its MenuId from the database.
        /// </summary>
        /// <param name="menuId">ID of the menu to delete.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task DeleteMenu(int menuId)
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuDelete", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding the parameter 
                    cmd.Parameters.Add(new SqlParameter("@MenuId", menuId));

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command without returning any data.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asynchronously  method list all the active menu to the user interface
        /// </summary>
        /// <returns>Task containing a list of MenuModel objects.</returns>
        public async Task<List<MenuModel>> GetActiveMenus()
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenusSelect", sql))
                {
                    //Specify command type as stored procedure. 
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Stores the details as a list, to pass it to user interface
                    List<MenuModel> response = new List<MenuModel>();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and returns the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into MenuModel object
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
        /// Maps the data from SqlDataReader to MenuModel object.
        /// </summary>
        /// <param name="reader">SqlDataReader positioned on the row to map</param>
        /// <returns>MenuModel object with data populated from the row</returns>
        private MenuModel MapToValue(SqlDataReader reader)
        {
            return new MenuModel
            {
                MenuId = (int)reader["MenuId"],
                MenuName = reader["MenuName"].ToString(),
                IconClass = reader["IconClass"].ToString(),
                ParentMenuId = Convert.IsDBNull(reader["ParentMenuId"]) ? (int?)null : (int?)reader["ParentMenuId"],
                MenuUrl = reader["MenuUrl"].ToString(),
                DisplayOrder = (int)reader["DisplayOrder"],
                Active = (bool)reader["Active"]
            };
        }
        /// <summary>
        /// Method for getting menu drop down details
        /// </summary>
        /// <returns>Task containing a list of MenuDropDownModel</returns>
        public async Task<List<MenuDropDownModel>> GetMenuForDdl()
        {
            //Creates a new connection instance
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMenuDdlSelect", sql))
                {
                    //Specify command type as stored procedure.
                    cmd.CommandType = CommandType.StoredProcedure;

                    //A list to store menu records.
                    List<MenuDropDownModel> response = new List<MenuDropDownModel>();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and return the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into MenuDropDownModel object and add it to response list.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps the data from SqlDataReader to MenuDropDownModel object.
        /// </summary>
        /// <param name="reader">SqlDataReader positioned on the row to map</param>
        /// <returns>MenuDropDownModel object with data populated from the row</returns>
        private MenuDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new MenuDropDownModel
            {
                MenuId = (int)reader["MenuId"],
                MenuName = reader["MenuName"].ToString(),
            };
        }
    }
}
