/*
 * Issue detail contract: GetAll takes the parent issueId, fetch an issueDetailId, and insert and
 * update a MaterialIssueDetailModel, all via a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMaterialIssueDetailRepository
    {
        Task<ResultMessage> GetAll(int issueId);
        Task<ResultMessage> GetMaterialIssueDetailDetails(int issueDetailId);
        Task<ResultMessage> InsertMaterialIssueDetail(MaterialIssueDetailModel objMaterialIssueDetail);
        Task<ResultMessage> UpdateMaterialIssueDetail(MaterialIssueDetailModel objMaterialIssueDetail);
    }
}
