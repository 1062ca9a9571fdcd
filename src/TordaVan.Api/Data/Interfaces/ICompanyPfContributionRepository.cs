/*
 * Pf contribution query for a company, month and year; partyId is a string, not an int.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICompanyPfContributionRepository
    {
        Task<ResultMessage> CompanyPfContributionList(int companyId,int month,int year,string partyId);
    }
}
