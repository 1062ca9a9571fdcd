/*
 * Loads monthly contribution rows for a company and party from a stored procedure and wraps the
 * outcome in a ResultMessage instead of throwing. The public method sends the company, month, year
 * and party id, maps each row with the private mapper, and reports success, no rows or failure
 * through the message's status code.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class CompanyPfContributionRepository : ICompanyPfContributionRepository
    {
        private readonly string _connectionString;

        public CompanyPfContributionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Has three outcomes: Success with the list as body; NoRecordFound, with that same status
        /// value also used as the body, when no rows come back; or Fail with the exception message.
        /// The try covers opening, reading and mapping, so a bad cast in the mapper also ends as
        /// Fail, and any rows already read are dropped.
        /// </summary>
        public async Task<ResultMessage> CompanyPfContributionList(int companyId,int month,int year,string partyId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspCompanyPfContributionSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
            cmd.Parameters.Add(new SqlParameter("@Month", month));
            cmd.Parameters.Add(new SqlParameter("@Year", year));
            cmd.Parameters.Add(new SqlParameter("@PartyId",partyId));
            // Filled in reader order; it is only returned when it holds at least one row.
            List<CompanyPfContributionDto> response = new List<CompanyPfContributionDto>();
            try
            {
                await sql.OpenAsync();
                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    response.Add(MapToCompanyPfContribution(reader));
                }
                if (response.Count > 0)
                {
                    return new ResultMessage
                {
                    StatusCode = MessageStatus.Success,
                    MessageBody = response
                };
                }
                else {
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.NoRecordFound,
                        MessageBody = MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage
                {
                    StatusCode = MessageStatus.Fail,
                    MessageBody = ex.Message
                };
            }
        }
        /// <summary>
        /// Each cast unboxes straight to its type, so SrlNo must come back as a 64-bit integer and
        /// every wage and contribution column as a 32-bit integer. A null or differently typed
        /// value throws InvalidCastException, which CompanyPfContributionList turns into a Fail
        /// result.
        /// </summary>
        private CompanyPfContributionDto MapToCompanyPfContribution(SqlDataReader reader)
        {
            CompanyPfContributionDto objResult = new CompanyPfContributionDto();
            objResult.SrlNo = (long)reader["SrlNo"];
            objResult.UAN = reader["UAN"].ToString();
            objResult.MemberName = reader["MemberName"].ToString();
            objResult.EpfWages = (int)reader["EpfWages"];
            objResult.EpsWages= (int)reader["EpsWages"];
            objResult.EdliWages = (int)reader["EdliWages"];
            objResult.GrossWages = (int)reader["GrossWages"];
            objResult.EmployeePfCont = (int)reader["EmployeePfCont"];
            objResult.EmployerEpsCont = (int)reader["EmployerEpsCont"];
            objResult.EmployerPfCont = (int)reader["EmployerPfCont"];
            objResult.NcpDays = (int)reader["NcpDays"];
            objResult.Refund = (int)reader["Refund"];
            return objResult;
        }
        
    }
}
