/*
 * Declares async operations on employee promotions: company list, fetch, insert, update and
 * delete. Every method, writes included, returns a ResultMessage, so callers read outcomes from
 * it.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeePromotionRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetEmployeePromotionDetails(int promotionId);
        Task<ResultMessage> InsertEmployeePromotion(EmployeePromotionModel objEmployeePromotion);
        Task<ResultMessage> UpdateEmployeePromotion(EmployeePromotionModel objEmployeePromotion);
        Task<ResultMessage> DeleteEmployeePromotion(int promotionId);
    }
}
