/*
 * Serves the documents attached to a party under api/PartyDocument, forwarding each request to
 * IPartyDocumentRepository and returning its result. A party's document list is fetched by party
 * id, while a single document is fetched by its own id under the Detail prefix. POST inserts or
 * updates depending on the id, and DELETE removes one document. Exceptions are not caught here.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PartyDocumentController : ControllerBase
    {
        private readonly IPartyDocumentRepository _partyDocumentsRepo;

        public PartyDocumentController(IPartyDocumentRepository partyDocumentsRepository)
        {
            _partyDocumentsRepo = partyDocumentsRepository ?? throw new ArgumentNullException(nameof(partyDocumentsRepository));
        }

        [HttpGet]
        [Route("{partyId}")]
        public async Task<ActionResult<IEnumerable<PartyDocumentDto>>> Get(int partyId)
        {
            var partyDocuments = await _partyDocumentsRepo.GetAll(partyId).ConfigureAwait(false);
            return partyDocuments;
        }

        [HttpGet]
        [Route("Detail/{partyDocumentsId}")]
        public async Task<ActionResult<PartyDocumentModel>> GetPartyDocumentsDetails(int partyDocumentsId)
        {
            var partyDocumentDetail = await _partyDocumentsRepo.GetPartyDocumentsDetails(partyDocumentsId);
            return partyDocumentDetail;
        }

        [HttpPost]
        public async Task Post([FromBody] PartyDocumentModel objPartyDocuments)
        {
            // PartyDocumentId 0 means a new document to insert; any non-zero id updates the
            // existing one.
            if (objPartyDocuments.PartyDocumentId == 0)
            {
                await _partyDocumentsRepo.InsertPartyDocuments(objPartyDocuments);
            }
            else
            {
                await _partyDocumentsRepo.UpdatePartyDocuments(objPartyDocuments);
            }
        }

        [HttpDelete("{partyDocumentsId}")]
        public async Task Delete(int partyDocumentsId)
        {
            await _partyDocumentsRepo.DeletePartyDocuments(partyDocumentsId);
        }
    }
}
