/*
 * Bank records per party: GetPartyBanks and GetPartyBankForDdl both filter by partyId, while fetch
 * and delete take a bank id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPartyBankRepository
    {
        Task<List<PartyBankDto>> GetPartyBanks(int partyId);
        Task<PartyBankModel> GetPartyBankDetails(int bankId);
        Task InsertPartyBank(PartyBankModel objPartyBank);
        Task UpdatePartyBank(PartyBankModel objPartyBank);
        Task DeletePartyBank(int id);
        Task<List<PartyBankModel>> GetPartyBankForDdl(int partyId);
    }
}
