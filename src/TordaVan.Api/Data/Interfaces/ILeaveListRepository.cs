/*
 * One leave list query filtered by company, party, site and work order ids.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ILeaveListRepository
    {
        Task<ResultMessage> LeaveList(int companyId, int partyId, int siteId, int workOrderId);
    }
}
