/*
 * Muster roll contract: company-scoped list, fetch and delete via ResultMessage, while insert and
 * update return bare Task.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMusterRollRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetMusterRollDetails(int musterRollId);
        Task InsertMusterRoll(MusterRollModel objMusterRoll);
        Task UpdateMusterRoll(MusterRollModel objMusterRoll);
        Task<ResultMessage> DeleteMusterRoll(int musterRollId);
        /// <summary>
        /// Summary for one work order and month/year, separate from the verification update below.
        /// </summary>
        Task<ResultMessage> MusterRollSummaryForVerified(int workOrderId, int summaryMonth,int summaryYear);
        Task<ResultMessage> GetMusterRollSummaryList();
        Task UpdateMusterRollSummaryForVerified(MusterRollSummary objMusterRollSummary);
        /// <summary>
        /// Holiday attendance rows go through their own model type.
        /// </summary>
        Task InsertMusterRollForAttendedDaysOnHoliday(MusterRollModelForAttendedDaysOnHoliday objAttendedDaysOnHoliday);
    }
}
