/*
 * Reads and writes home-allowance expense claims and their per-trip detail rows through SQL Server
 * stored procedures, and wraps each outcome in a ResultMessage instead of letting exceptions reach
 * the caller. Each public method builds its own SqlConnection from the one connection string
 * captured at construction, runs a single procedure, and disposes the command and connection
 * before returning. Read methods pass each reader row to a private mapper that builds a model or
 * DTO, and write methods send model properties as named parameters. The connection string is the
 * only state the methods share, so they can be called in any order.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;
using System.Threading.Tasks;


namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Callers should check StatusCode before casting MessageBody, because the body can be a list,
    /// an int, a MessageStatus value or an exception message, depending on which path produced it.
    /// </summary>
    public class HomeAllowanceExpensesRepository : IHomeAllowanceExpensesRepository
    {
        /// <summary>
        /// Set once in the constructor and only read after that; each method creates a new
        /// connection from it.
        /// </summary>
        private readonly string _connectionString;

        public HomeAllowanceExpensesRepository(IConfiguration configuration)
        {
            // Reads the "DefaultConnection" entry from the configuration's connection strings, and
            // the value is not checked here.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        /// <summary>
        /// Returns header claims from udspHomeAllowanceExpensesSelect as a
        /// List&lt;HomeAllowanceModel&gt; under Success. Any exception from opening, executing or
        /// mapping is caught and returned as Fail, with the exception message as the body. That
        /// includes a cast failure on an unexpected NULL.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {

                // CommandType is set on the next line, so this name is run as a stored procedure
                // rather than as SQL text.
                using (SqlCommand cmd = new SqlCommand("udspHomeAllowanceExpensesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The list is created before the try and filled one row at a time while the
                    // reader is open, so each mapper call sees exactly one current row.
                    List<HomeAllowanceModel> response = new List<HomeAllowanceModel>();

                    try
                    {
                        // The connection is opened inside the try, so a failure to connect becomes
                        // a Fail result rather than an exception thrown to the caller.
                        await sql.OpenAsync();
                        // The reader is disposed before the result message is built, so the
                        // connection is no longer busy when the outer using block closes it.
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Builds one header model from the row the reader is positioned on, so ReadAsync must
        /// already have returned true. HomeExpenseId and UserId are cast directly and throw
        /// InvalidCastException if the column is NULL. The date, amount and approver columns become
        /// null on DBNull. Text columns go through ToString, so a NULL remarks or name column
        /// yields an empty string rather than null. Every column named here must exist in the
        /// procedure's result set, or the indexer throws and the call returns Fail.
        /// </summary>
        private HomeAllowanceModel MapToList(SqlDataReader reader)
        {
            HomeAllowanceModel response = new HomeAllowanceModel()
            {
                HomeExpenseId = (int)reader["HomeExpenseId"],
                UserId = (int)reader["UserId"],
                TravelDate = Convert.IsDBNull(reader["TravelDate"]) ? null : (DateTime?)reader["TravelDate"],
                TotalExpense = Convert.IsDBNull(reader["TotalExpense"]) ? null : (decimal?)reader["TotalExpense"],
                ApprovedBy = (int?)(Convert.IsDBNull(reader["ApprovedBy"]) ? (int?)null : reader["ApprovedBy"]),
                ApprovedDate = Convert.IsDBNull(reader["ApprovedDate"]) ? null : (DateTime?)reader["ApprovedDate"],
                ApprovedExpense = Convert.IsDBNull(reader["ApprovedExpense"]) ? null : (decimal?)reader["ApprovedExpense"],
                ApproverRemarks = reader["ApproverRemarks"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                ApprovedByName = reader["ApprovedByName"].ToString(),
            };

            return response;

        }


        public Task<HomeAllowanceModel> GetHomeAllowanceExpense(int Id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sends the user id, travel date and total to udspHomeAllowanceExpensesInsert and reads
        /// the first column of the first row the procedure returns. A value above zero is returned
        /// as the Success body, and zero or below maps to NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> InsertHomeAllowanceExpensesAsync(HomeAllowanceModel objHomeAllowance)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspHomeAllowanceExpensesInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SqlClient matches stored-procedure parameters by name, so these names must
                    // match the procedure's declared parameters, while their order does not
                    // matter.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objHomeAllowance.UserId));
                    cmd.Parameters.Add(new SqlParameter("@TravelDate", objHomeAllowance.TravelDate));
                    cmd.Parameters.Add(new SqlParameter("@TotalExpense", objHomeAllowance.TotalExpense));

                    try
                    {

                        await sql.OpenAsync();
                        object result = await cmd.ExecuteScalarAsync();

                        // The scalar is converted through its text form, so a returned 42 of any
                        // integer column type becomes the int 42. Text that is not a whole number
                        // throws and lands in the catch.
                        int data = Convert.ToInt32(result.ToString());
                        if (data > 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = data };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Sends only the header id and the model's Expenses value to
        /// udspHomeAllowanceExpensesUpdate, and every other property of the model is ignored. On
        /// Success the body carries the count that ExecuteNonQueryAsync returned.
        /// </summary>
        public async Task<ResultMessage> UpdateHomeAllowance(HomeAllowanceModel objHomeAllowance)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspHomeAllowanceExpensesUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@HomeExpenseId", objHomeAllowance.HomeExpenseId));
                    cmd.Parameters.Add(new SqlParameter("@Expenses", objHomeAllowance.Expenses));

                    try
                    {

                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();

                        if (result < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }


        /// <summary>
        /// Inserts one trip line under an existing header through
        /// udspHomeAllowanceExpensesDetailInsert. It passes the header id, the from and to places,
        /// the site, the work order, the mode of travel and the amount. Header fields such as
        /// UserId and TravelDate are not sent. The count is classified by the same rule as in
        /// UpdateHomeAllowance.
        /// </summary>
        public async Task<ResultMessage> InsertHomeAllowanceDetailExpenses(HomeAllowanceModel objHomeAllowance)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspHomeAllowanceExpensesDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@HomeExpenseId", objHomeAllowance.HomeExpenseId));
                    cmd.Parameters.Add(new SqlParameter("@TravelFrom", objHomeAllowance.TravelFrom));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objHomeAllowance.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objHomeAllowance.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TravelTo", objHomeAllowance.TravelTo));
                    cmd.Parameters.Add(new SqlParameter("@ModeOfTravel", objHomeAllowance.ModeOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@Expenses", objHomeAllowance.Expenses));

                    try
                    {

                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();

                        if (result < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Loads the trip lines for one header id through udspHomeAllowanceExpensesDetaiSelect and
        /// maps each row with MapToDetail. Because this method checks Count, a header with no lines
        /// yields NoRecordFound, so Success always carries at least one line.
        /// </summary>
        public async Task<ResultMessage> GetHomeAllowanceExpensesDetails(int HomeExpenseId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspHomeAllowanceExpensesDetaiSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@HomeExpenseId", HomeExpenseId));
                    List<HomeAllowanceModel> response = new List<HomeAllowanceModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {

                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToDetail(reader));
                            }
                        }
                        if (response.Count > 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Maps a detail row. SiteId, WorkOrderId and Expenses are cast without a DBNull check, so
        /// a NULL in any of them throws and the caller gets Fail. The procedure must also return
        /// SiteName and WorkOrderNo, which the otherwise matching
        /// MapToEmployeeHomeExpenseDetailList does not read.
        /// </summary>
        private HomeAllowanceModel MapToDetail(SqlDataReader reader)
        {

            HomeAllowanceModel response = new HomeAllowanceModel()
            {
                HomeExpenseDetailId = (int)reader["HomeExpenseDetailId"],
                HomeExpenseId = (int)reader["HomeExpenseId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TravelFrom = reader["TravelFrom"].ToString(),
                TravelTo = reader["TravelTo"].ToString(),
                ModeOfTravel = reader["ModeOfTravel"].ToString(),
                Expenses = (decimal)reader["Expenses"],
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
            };

            return response;
        }


        /// <summary>
        /// Lists claims for the employee view through udspEmployeeHomeExpenseSelect, mapping each
        /// row into an EmployeeHomeExpenseDto. It returns and catches results the same way GetAll
        /// does.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeHomeExpenseList()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeHomeExpenseSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<EmployeeHomeExpenseDto> response = new List<EmployeeHomeExpenseDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeHomeExpenseList(reader));
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// This mapper differs from MapToList in two ways. TravelDate is cast to a non-nullable
        /// DateTime, so one header with a NULL TravelDate makes the whole list call fail. UserId,
        /// on the other hand, is nullable here.
        /// </summary>
        private EmployeeHomeExpenseDto MapToEmployeeHomeExpenseList(SqlDataReader reader)
        {
            EmployeeHomeExpenseDto response = new EmployeeHomeExpenseDto();
            response.HomeExpenseId = (int)reader["HomeExpenseId"];
            response.TravelDate = (DateTime)reader["TravelDate"];
            response.TotalExpense = Convert.IsDBNull(reader["TotalExpense"]) ? null : (decimal?)reader["TotalExpense"];
            response.ApprovedBy = Convert.IsDBNull(reader["ApprovedBy"]) ? null : (int?)reader["ApprovedBy"];
            response.ApprovedDate = Convert.IsDBNull(reader["ApprovedDate"]) ? null : (DateTime?)reader["ApprovedDate"];
            response.ApprovedExpense = Convert.IsDBNull(reader["ApprovedExpense"]) ? null : (decimal?)reader["ApprovedExpense"];
            response.ApproverRemarks = reader["ApproverRemarks"].ToString();
            response.UserId = Convert.IsDBNull(reader["UserId"]) ? null : (int?)reader["UserId"];
            response.UserName = reader["UserName"].ToString();
            // TravelDateString is taken as the column's text as returned, and is not formatted
            // from TravelDate in this code.
            response.TravelDateString = reader["TravelDateString"].ToString();
            return response;

        }
        /// <summary>
        /// Returns the lines of one claim for the employee view through
        /// udspEmployeeHomeExpenseDetailSelect, mapping each row into an
        /// EmployeeHomeExpenseDetailDto. It uses the same null check as GetAll rather than the
        /// Count check in GetHomeAllowanceExpensesDetails.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeHomeExpenseDetailList(int homeExpenseId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeHomeExpenseDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@HomeExpenseId", homeExpenseId));
                    List<EmployeeHomeExpenseDetailDto> response = new List<EmployeeHomeExpenseDetailDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeHomeExpenseDetailList(reader));
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Reads the same row shape as MapToDetail except SiteName and WorkOrderNo. As there, the
        /// id, site, work order and amount columns must be non-null, and NULL text columns become
        /// empty strings.
        /// </summary>
        private EmployeeHomeExpenseDetailDto MapToEmployeeHomeExpenseDetailList(SqlDataReader reader)
        {

            EmployeeHomeExpenseDetailDto response = new EmployeeHomeExpenseDetailDto();
            response.HomeExpenseDetailId = (int)reader["HomeExpenseDetailId"];
            response.HomeExpenseId = (int)reader["HomeExpenseId"];
            response.TravelFrom = reader["TravelFrom"].ToString();
            response.SiteId = (int)reader["SiteId"];
            response.WorkOrderId = (int)reader["WorkOrderId"];
            response.TravelTo = reader["TravelTo"].ToString();
            response.ModeOfTravel = reader["ModeOfTravel"].ToString();
            response.Expenses = (decimal)reader["Expenses"];
            return response;
        }
    }
}
