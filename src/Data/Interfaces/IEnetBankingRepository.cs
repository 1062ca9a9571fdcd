/*
 * Declares one async listing chosen by a report type string plus company, party, site, work order,
 * month and year.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEnetBankingRepository
    {
        Task<ResultMessage> EnetBankingList(string reportType, int companyId, int partyId, int siteId, int workOrderId, int month, int year);
    }
}
