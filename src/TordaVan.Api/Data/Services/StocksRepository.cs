/*
 * Reads stock rows and records stock carry-forwards through SQL Server stored procedures, wrapping
 * each outcome in a ResultMessage instead of throwing. GetAll and Search both call
 * udspStockSelect. Search also passes financial year, item type and stock group filters. Both use
 * MapToList to turn each reader row into a StockDto. StockCarryForwardInsert runs
 * udspStockCarryForwardInsert for one stock item. Each method opens and disposes its own
 * connection from the connection string read once in the constructor, so an instance keeps no
 * other state between calls.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Helpers;
using System.Data.SqlClient;
using System.Data;
using TordaVan.Api.Models;



namespace TordaVan.Api.Data.Services
{
    public class StockRepository : IStockRepository
    {
        /// <summary>
        /// Read once from the DefaultConnection entry. Each call builds a new SqlConnection from it
        /// rather than sharing one.
        /// </summary>
        private readonly string _connectionString;

        public StockRepository(IConfiguration configuration)
        {
            // The null-forgiving operator only silences the compiler, so a missing entry is not
            // detected here. It shows up later, when a method opens a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
            
          
        }
        /// <summary>
        /// Returns every stock row the procedure yields for one company, as a List&lt;StockDto&gt;
        /// in MessageBody with Success. Any exception while opening, reading or mapping becomes
        /// Fail with the exception message, so callers must check StatusCode rather than catch.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId) {


            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));


                    // Created before the query and never reassigned, so response is never null. An
                    // empty result set still returns Success with an empty list, and the
                    // NoRecordFound branch below is not taken.
                    List<StockDto> response = new List<StockDto>();
                    try
                    {
                        await sql.OpenAsync();

                        // Rows are mapped one at a time while the reader is open. A row whose
                        // non-nullable column holds DBNull throws InvalidCastException in
                        // MapToList, and the catch below turns that into Fail, dropping any rows
                        // already read.
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                var nit = MapToList(reader);
                                response.Add(nit);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage()
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response,
                            };
                        }
                        else
                        {
                            return new ResultMessage()
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound,
                            };
                        }



                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message,
                        };
                    }
                }
            }




        }
           /// <summary>
           /// Uses the same procedure and result handling as GetAll, but also passes financial
           /// year, item type and stock group ids so the procedure can narrow the rows. All four
           /// values are sent exactly as given, including zero.
           /// </summary>
           public async Task<ResultMessage> Search(int companyId,int financialYearId,int itemTypeId,int stockGroupId) {


            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", financialYearId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", itemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", stockGroupId));

                    List<StockDto> response = new List<StockDto>();
                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                var nit = MapToList(reader);
                                response.Add(nit);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage()
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response,
                            };
                        }
                        else
                        {
                            return new ResultMessage()
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound,
                            };
                        }



                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message,
                        };
                    }
                }
            }




        }

        /// <summary>
        /// Builds one StockDto from the reader's current row by column name. CompanyId, StockId,
        /// FinancialYearId, ItemId, UnitId and OpeningStock are cast directly and need non-null
        /// values. Group, item type and machine ids, and the received, issued and closing
        /// quantities, map DBNull to null. Text columns use ToString, so DBNull becomes an empty
        /// string rather than null. Every named column must be present in the result set, or the
        /// indexer throws.
        /// </summary>
        private StockDto MapToList(SqlDataReader reader) {

            var employeeMaster = new StockDto()
            {
                CompanyId = (int)reader["CompanyId"],
                StockId = (int)reader["StockId"],
                FinancialYearId = (int)reader["FinancialYearId"],
                StockGroupId = Convert.IsDBNull(reader["StockGroupId"]) ? (int?)null : (int)reader["StockGroupId"],
                ItemTypeId = Convert.IsDBNull(reader["ItemTypeId"]) ? (int?)null : (int)reader["ItemTypeId"],
                OpeningStock = (Decimal)reader["OpeningStock"],
                UnitId= (int)reader["UnitId"],
                MaterialReceived = Convert.IsDBNull(reader["MaterialReceived"]) ? (decimal?)null : (Decimal)reader["MaterialReceived"],
                MaterialIssue = Convert.IsDBNull(reader["MaterialIssue"]) ? (decimal?)null : (Decimal)reader["MaterialIssue"],
                ClosingStock = Convert.IsDBNull(reader["ClosingStock"]) ? (decimal?)null : (Decimal)reader["ClosingStock"],
                ItemTypeName=reader["ItemTypeName"].ToString(),
                StockGroupName = reader["StockGroupName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                ItemId = (int)reader["ItemId"],
                ItemName=reader["ItemName"].ToString(),
                FinancialYear = reader["FinancialYear"].ToString(),
                MachineGroupId = Convert.IsDBNull(reader["MachineGroupId"]) ? (int?)null : (int)reader["MachineGroupId"],
                MachineGroup = reader["MachineGroup"].ToString(),
                MachineTypeId = Convert.IsDBNull(reader["MachineTypeId"]) ? (int?)null : (int)reader["MachineTypeId"],
                MachineType = reader["MachineType"].ToString(),
                CompanyName=reader["CompanyName"].ToString(),
                CarryForwardDate = reader["CarryForwardDate"].ToString(),
              

            };
            return employeeMaster;
        }

        /// <summary>
        /// Records a carry-forward of one stock item into a financial year at the given date,
        /// reporting the outcome through ResultMessage rather than exceptions.
        /// </summary>
        public async Task<ResultMessage> StockCarryForwardInsert(StockCarryForwardModel objStockCarryForward)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockCarryForwardInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The null-forgiving operator adds no check. A null model throws
                    // NullReferenceException here, before the try block, so it reaches the caller
                    // instead of becoming a ResultMessage.
                    cmd.Parameters.Add(new SqlParameter("@StockId", objStockCarryForward!.StockId));
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", objStockCarryForward.FinancialYearId));
                    cmd.Parameters.Add(new SqlParameter("@CarryForwardDate", objStockCarryForward.CarryForwardDate));

                    try
                    {
                        await sql.OpenAsync();

                        int rowsAffected = await cmd.ExecuteNonQueryAsync();

                        // ExecuteNonQueryAsync returns -1 when the procedure reports no row count,
                        // for example under SET NOCOUNT ON. That is the only case treated as
                        // Success, with -1 as MessageBody. A count of 0 or more, such as 1 for one
                        // inserted row, returns NoRecordFound.
                        if (rowsAffected < 0)
                        {
                            return new ResultMessage()
                            {

                                StatusCode = MessageStatus.Success,
                                MessageBody = rowsAffected
                            };
                        }
                        else
                        {

                            return new ResultMessage()
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound

                            };



                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception, including a failed connection or timeout, is reported
                        // as DuplicateRecord with the exception message.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = ex.Message,

                        };


                    }


                }
            }
        }



    }
}
