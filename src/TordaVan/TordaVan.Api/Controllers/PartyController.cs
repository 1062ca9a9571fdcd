/*
 * Exposes party records under api/Party, with each action awaiting one IPartyRepository call and
 * returning its result as the body. Reads cover the full list, one party, query-filtered dropdown
 * lists and a registered address; one POST both inserts and updates, and DELETE removes by id. No
 * action catches exceptions, so repository failures reach the framework's error handling.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PartyController : ControllerBase
    {
        private readonly IPartyRepository _partyRepo;

        public PartyController(IPartyRepository partyRepository)
        {
            _partyRepo = partyRepository ?? throw new ArgumentNullException(nameof(partyRepository));
        }

        /// <summary>
        /// The literal segment List is matched ahead of the {partyId} template, so GET
        /// api/Party/List reaches this action rather than GetPartyDetails.
        /// </summary>
        [HttpGet("List")]
        public async Task<ActionResult<IEnumerable<PartyDto>>> Get()
        {
            var parties = await _partyRepo.GetAll().ConfigureAwait(false);
            return parties;
        }
        [HttpGet]
        [Route("{partyId}")]
        public async Task<ActionResult<PartyDto>> GetPartyDetails(int partyId)
        {
            var parties = await _partyRepo.GetPartyDetails(partyId);
            return parties;
        }

        [HttpPost]
        public async Task Post([FromBody] PartyModel objParty)
        {
            // A PartyId of 0 marks a new party to insert; any other value, for example 15, is sent
            // to UpdateParty as an existing record.
            if (objParty.PartyId == 0)
            {
                await _partyRepo.InsertParty(objParty);
            }
            else
            {
                await _partyRepo.UpdateParty(objParty);
            }
        }

        [HttpDelete("{id}")]
        public async Task Delete(int id)
        {
            await _partyRepo.DeleteParty(id);
        }

        [HttpGet("DropDown")]
        public async Task<ActionResult<IEnumerable<PartyDropdownModel>>> GetPartyForDdl(string partyType, int companyId)
        {
            // partyType and companyId are not in the route template, so they bind from the query
            // string, as in DropDown?partyType=X&companyId=3.
            var parties = await _partyRepo.GetPartyForDdl(partyType, companyId).ConfigureAwait(false);
            return parties;
        }
        [HttpGet("RegisteredAddress/{partyId}")]
        public async Task<ActionResult<RegisteredAddressModel>> GetRegisteredAddress(int partyId)
        {
            var regAddr = await _partyRepo.GetRegisteredAddress(partyId);
            return regAddr;
        }
        [HttpGet("PartyDropDownCountryWise")]
        public async Task<ActionResult<IEnumerable<PartyDropdownModel>>> GetPartyForDdlCompanyWise(int companyId,int stateId)
        {
            var parties = await _partyRepo.GetPartyForDdlCompanyWise(companyId, stateId).ConfigureAwait(false);
            return parties;
        }
    }
}
