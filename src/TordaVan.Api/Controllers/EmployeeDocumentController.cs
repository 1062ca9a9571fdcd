/*
 * Serves an employee's documents under api/EmployeeDocument and delegates each action to the
 * injected document repository. The list route returns EmployeeDocumentDto summaries keyed by
 * employee id, and the Detail route returns the full EmployeeDocumentModel for one document id.
 * Unlike the deduction and earning controllers, POST here only ever inserts.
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
    public class EmployeeDocumentController : ControllerBase
    {
        private readonly IEmployeeDocumentRepository _employeeDocumentsRepo;

        public EmployeeDocumentController(IEmployeeDocumentRepository employeeDocumentsRepository)
        {
            _employeeDocumentsRepo = employeeDocumentsRepository ?? throw new ArgumentNullException(nameof(employeeDocumentsRepository));
        }

        [HttpGet]
        [Route("{employeeId}")]
        public async Task<ActionResult<IEnumerable<EmployeeDocumentDto>>> Get(int employeeId)
        {
            var objEmployeeDocuments = await _employeeDocumentsRepo.GetAll(employeeId);
            return objEmployeeDocuments;
        }

        [HttpGet]
        [Route("Detail/{employeeDocumentsId}")]
        public async Task<ActionResult<EmployeeDocumentModel>> GetEmployeeDocumentsDetails(int employeeDocumentsId)
        {
            var response = await _employeeDocumentsRepo.GetEmployeeDocumentsDetails(employeeDocumentsId);
            return response;
        }

        [HttpPost]
        public async Task Post([FromBody] EmployeeDocumentModel objEmployeeDocuments)
        {
            // There is no update branch: every posted document goes to the insert call, whatever
            // its id.
            await _employeeDocumentsRepo.InsertEmployeeDocuments(objEmployeeDocuments);
        }

        [HttpDelete("{employeeDocumentsId}")]
        public async Task Delete(int employeeDocumentsId)
        {
            await _employeeDocumentsRepo.DeleteEmployeeDocuments(employeeDocumentsId);
        }
    }
}
