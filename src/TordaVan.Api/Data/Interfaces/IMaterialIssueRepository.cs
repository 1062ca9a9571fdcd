/*
 * Material issue header contract with an unfiltered GetAll, fetch by issueId, insert and update,
 * each returning a ResultMessage; IMaterialIssueDetailRepository lists its rows by issueId.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMaterialIssueRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetMaterialIssueDetails(int issueId);
        Task<ResultMessage> InsertMaterialIssue(MaterialIssueModel objMaterialIssue);
        Task<ResultMessage> UpdateMaterialIssue(MaterialIssueModel objMaterialIssue);
    }
}
