/*
 * Exposes HTTP endpoints for a party's bank records and hands each request to the injected
 * repository. Reads go by party id (a DTO list, or a model list for drop-downs) or by bank id for
 * one record. A single POST both creates and updates, chosen by BankId, and DELETE removes by bank
 * id.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PartyBankController : ControllerBase
    {
        private readonly IPartyBankRepository _partyBankRepo;

        public PartyBankController(IPartyBankRepository partyBankRepository)
        {
            // Failing here means a missing repository registration surfaces when the controller is
            // built, not on the first request.
            _partyBankRepo = partyBankRepository ?? throw new ArgumentNullException(nameof(partyBankRepository));
        }

        // GET api/<PartyBankController>/5
        [HttpGet]
        [Route("{partyId}")]
        public async Task<ActionResult<IEnumerable<PartyBankDto>>> GetPartyBanks(int partyId)
        {
            var users = await _partyBankRepo.GetPartyBanks(partyId);
            // The repository result converts implicitly to ActionResult, giving a 200 response
            // with the list as body.
            return users;
        }

        [HttpGet]
        [Route("BankDetails/{bankId}")]
        public async Task<ActionResult<PartyBankModel>> GetPartyDetails(int bankId)
        {
            var users = await _partyBankRepo.GetPartyBankDetails(bankId);
            return users;
        }

        // POST api/<PartyBankController>
        [HttpPost]
        public async Task Post([FromBody] PartyBankModel objpartybank)
        {
            // Zero marks a new record: BankId 0 inserts, while BankId 7 updates record 7, and so
            // would a negative id.
            if (objpartybank.BankId == 0)
            {
                await _partyBankRepo.InsertPartyBank(objpartybank);
            }
            else
            {
                await _partyBankRepo.UpdatePartyBank(objpartybank);
            }
        }

        // DELETE api/<PartyBankController>/5
        [HttpDelete("{bankId}")]
        public async Task Delete(int bankId)
        {
            await _partyBankRepo.DeletePartyBank(bankId);
        }

        [HttpGet("DropDown/{partyId}")]
        public async Task<ActionResult<IEnumerable<PartyBankModel>>> GetPartyBankForDdl(int partyId)
        {
            var users = await _partyBankRepo.GetPartyBankForDdl(partyId);
            return users;
        }
    }
}
