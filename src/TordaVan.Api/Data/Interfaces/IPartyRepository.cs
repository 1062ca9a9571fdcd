/*
 * Party contract: GetAll and fetch yield PartyDto, while writes take PartyModel.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPartyRepository
    {
        Task<List<PartyDto>> GetAll();
        Task<PartyDto> GetPartyDetails(int partyId);
        Task InsertParty(PartyModel objParty);
        Task UpdateParty(PartyModel objParty);
        Task DeleteParty(int id);
        /// <summary>
        /// partyType arrives as a string alongside companyId.
        /// </summary>
        Task<List<PartyDropdownModel>> GetPartyForDdl(string partyType, int companyId);
        Task<RegisteredAddressModel> GetRegisteredAddress(int partyId);
        /// <summary>
        /// Company-wise variant also narrowed by stateId.
        /// </summary>
        Task<List<PartyDropdownModel>> GetPartyForDdlCompanyWise(int companyId, int stateId);
    }
}
