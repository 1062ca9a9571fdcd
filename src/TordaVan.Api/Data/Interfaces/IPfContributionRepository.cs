/*
 * Declares listing, lookup by id, insert, update and delete for PF contribution records. Each
 * returns a ResultMessage instead of a typed value, so callers read the outcome from its status
 * and body.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPfContributionRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetPfContributionDetails(int contributionId);
        Task<ResultMessage> InsertPfContribution(PfContributionModel objPfContribution);
        Task<ResultMessage> UpdatePfContribution(PfContributionModel objPfContribution);
        Task<ResultMessage> DeletePfContribution(int contributionId);
    }
}
