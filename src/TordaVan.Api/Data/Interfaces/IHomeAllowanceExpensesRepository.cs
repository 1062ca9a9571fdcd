/*
 * Home allowance expense contract mixing ResultMessage results with one direct model fetch; header
 * and detail inserts are separate calls that both take a HomeAllowanceModel.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IHomeAllowanceExpensesRepository
    {
        Task<ResultMessage> GetAll();
        /// <summary>
        /// Returns the model itself, unlike the other reads here.
        /// </summary>
        Task<HomeAllowanceModel> GetHomeAllowanceExpense(int Id);
        Task<ResultMessage> InsertHomeAllowanceExpensesAsync(HomeAllowanceModel objHomeAllowance);
        Task<ResultMessage> UpdateHomeAllowance(HomeAllowanceModel objHomeAllowance);
        Task<ResultMessage> InsertHomeAllowanceDetailExpenses(HomeAllowanceModel objHomeAllowance);
        Task<ResultMessage> GetHomeAllowanceExpensesDetails(int HomeExpenseId);
        Task<ResultMessage> GetEmployeeHomeExpenseList();
        /// <summary>
        /// Detail list for one homeExpenseId.
        /// </summary>
        Task<ResultMessage> GetEmployeeHomeExpenseDetailList(int homeExpenseId);
    }
}
