/*
 * Serves document type records over HTTP under api/DocumentType, with each action awaiting one
 * call on the injected repository and returning its result as it is. The repository, set once in
 * the constructor, is the only state the actions share. Posting one model either creates or
 * updates a record, depending on its id.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DocumentTypeController : ControllerBase
    {
        private readonly IDocumentTypeRepository _documentTypeRepo;

        public DocumentTypeController(IDocumentTypeRepository documentTypeRepository)
        {
            // Rejecting null here means no action can run against a missing repository.
            _documentTypeRepo = documentTypeRepository
                                ?? throw new System.ArgumentNullException(nameof(documentTypeRepository));
        }

        // GET: api/DocumentType
        [HttpGet]
        public async Task<ActionResult<IEnumerable<DocumentTypeModel>>> Get()
        {
            var docTypes = await _documentTypeRepo.GetAll();
            // The list converts implicitly to an ActionResult, so the client gets 200 with the
            // list as the body.
            return docTypes;
        }

        // GET: api/DocumentType/{documentTypeId}
        [HttpGet]
        [Route("{documentTypeId}")]
        public async Task<ActionResult<DocumentTypeModel>> GetDocumentTypeDetails(int documentTypeId)
        {
            var result = await _documentTypeRepo.GetDocumentTypeDetails(documentTypeId);
            // If the repository returns null, the default output formatters answer 204 No Content
            // rather than 404.
            return result;
        }

        // POST: api/DocumentType
        [HttpPost]
        public async Task Post([FromBody] DocumentTypeModel objDocumentType)
        {
            // An id of 0 marks a new record. For example, a body with DocumentTypeId 0 is
            // inserted, while DocumentTypeId 5 updates record 5. Either way the client gets 200
            // with an empty body.
            if (objDocumentType.DocumentTypeId == 0)
            {
                await _documentTypeRepo.InsertDocumentType(objDocumentType);
            }
            else
            {
                await _documentTypeRepo.UpdateDocumentType(objDocumentType);
            }
        }

        // DELETE: api/DocumentType/{documentTypeId}
        [HttpDelete("{documentTypeId}")]
        public async Task DeleteDocumentType(int documentTypeId)
        {
            await _documentTypeRepo.DeleteDocumentType(documentTypeId);
        }

        // GET: api/DocumentType/Dropdown
        [HttpGet("Dropdown")]
        public async Task<ActionResult<IEnumerable<DocumentTypeModel>>> GetDocumentTypeForDdl()
        {
            // Routing prefers the literal segment Dropdown over the unconstrained {documentTypeId}
            // template, so this action receives api/DocumentType/Dropdown.
            var ddlData = await _documentTypeRepo.GetDocumentTypeForDdl();
            return ddlData;
        }
    }
}
