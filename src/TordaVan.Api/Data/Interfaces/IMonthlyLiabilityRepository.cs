/*
 * Monthly liability query by company, month and year, wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMonthlyLiabilityRepository
    {
        Task<ResultMessage> MonthlyLiabilityList(int companyId, int month, int year);
    }
}
