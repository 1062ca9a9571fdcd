/*
 * Lists and records supervisor site visits through SQL Server stored procedures, opening a fresh
 * SqlConnection per call from the DefaultConnection string read in the constructor. GetAll runs
 * udspSupervisorVisitSelect for one company and maps each row with MapToList into a
 * SupervisorVisitDto that carries site, work order, employee, party and company names. It wraps
 * the resulting list, or any exception message, in a ResultMessage. InsertSupervisorVisitAsync
 * sends one visit's check-in, check-out, four contact persons and summary, and lets exceptions
 * propagate instead of wrapping them.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

namespace TordaVan.Api.Data.Services
{
    public class SupervisorVisitRepository : ISupervisorVisitRepository
    {
        private readonly string _connectionString;

        public SupervisorVisitRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
           
          
        }

        /// <summary>
        /// Success carries the list in MessageBody even when it is empty, because response is
        /// created before the query and is never null. Any exception from opening, reading or
        /// mapping becomes Fail with its message, discarding rows already read.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {


            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSupervisorVisitSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));


                    List<SupervisorVisitDto> response = new List<SupervisorVisitDto>();
                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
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
        /// Every id, and both Checkin and Checkout, are cast directly. A row whose Checkout is
        /// DBNull therefore throws InvalidCastException, which GetAll reports as Fail for the whole
        /// call. Text columns, including the CheckinString and CheckoutString forms returned by the
        /// query, go through ToString and turn DBNull into an empty string.
        /// </summary>
        private SupervisorVisitDto MapToList(SqlDataReader reader)
        {
            return new SupervisorVisitDto()
            {
                SupervisorVisitId = (int)reader["SupervisorVisitId"],
                UserId = (int)reader["UserId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Checkin = (DateTime)reader["Checkin"],
                ContactPerson1 = reader["ContactPerson1"].ToString(),
                ContactPerson2 = reader["ContactPerson2"].ToString(),
                ContactPerson3 = reader["ContactPerson3"].ToString(),
                ContactPerson4 = reader["ContactPerson4"].ToString(),
                Checkout = (DateTime)reader["Checkout"],
                VisitSummary = reader["VisitSummary"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                CheckinString = reader["CheckinString"].ToString(),
                CheckoutString = reader["CheckoutString"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
               
            };
        }
        /// <summary>
        /// Sends all ten model values as procedure parameters and discards the row count. The
        /// method returns nothing, so callers learn of failure only through a thrown exception.
        /// </summary>
        public async Task InsertSupervisorVisitAsync(SupervisorVisitModel objSupervisorVisit)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udSpSupervisorVisitInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@UserId", objSupervisorVisit.UserId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objSupervisorVisit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objSupervisorVisit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Checkin", objSupervisorVisit.Checkin));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson1", objSupervisorVisit.ContactPerson1));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson2", objSupervisorVisit.ContactPerson2));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson3", objSupervisorVisit.ContactPerson3));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson4", objSupervisorVisit.ContactPerson4));
                    cmd.Parameters.Add(new SqlParameter("@Checkout", objSupervisorVisit.Checkout));
                    cmd.Parameters.Add(new SqlParameter("@VisitSummary", objSupervisorVisit.VisitSummary));
                    // The connection is opened only after every parameter is built, so a null
                    // model fails with NullReferenceException before any database round trip.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();


                }
            }


        }
    }
}
