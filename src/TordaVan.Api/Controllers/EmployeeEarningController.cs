/*
 * Handles employee earnings under api/EmployeeEarning and forwards each request to the injected
 * earning repository. Earnings are listed per company, or filtered by company, party, site, work
 * order, month and year. They are read and deleted by earning id and saved through a POST that
 * inserts or updates by EarningId. A separate GenerateEarning POST passes a
 * RecalculateEarningModel to the repository instead of saving a single record.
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
    public class EmployeeEarningController : ControllerBase
    {
        private readonly IEmployeeEarningRepository _employeeEarningRepo;

        public EmployeeEarningController(IEmployeeEarningRepository employeeEarningRepository)
        {
            _employeeEarningRepo = employeeEarningRepository ?? throw new ArgumentNullException(nameof(employeeEarningRepository));
        }

        [HttpGet]
        [Route("List/{companyId}")]
        public async Task<ActionResult<IEnumerable<EmployeeEarningDto>>> Get(int companyId)
        {
            var objEmployeeEarnings = await _employeeEarningRepo.GetAll(companyId);
            return objEmployeeEarnings;
        }
        [HttpGet]
        [Route("Search")]
        public async Task<ActionResult<IEnumerable<EmployeeEarningDto>>> Search(int companyId, int partyId, int siteId, int workOrderId, int month,int year)
        {
            var objEmployeeEarnings = await _employeeEarningRepo.Search(companyId,partyId,siteId,workOrderId,month,year);
            return objEmployeeEarnings;
        }

        [HttpGet]
        [Route("{employeeEarningId}")]
        public async Task<ActionResult<EmployeeEarningModel>> GetEmployeeEarningDetails(int employeeEarningId)
        {
            var response = await _employeeEarningRepo.GetEmployeeEarningDetails(employeeEarningId);
            return response;
        }

        [HttpPost]
        public async Task Post([FromBody] EmployeeEarningModel objEmployeeEarning)
        {
            // An EarningId of 0 creates a new earning, and any other value updates that earning.
            if (objEmployeeEarning.EarningId == 0)
            {
                await _employeeEarningRepo.InsertEmployeeEarning(objEmployeeEarning);
            }
            else
            {
                await _employeeEarningRepo.UpdateEmployeeEarning(objEmployeeEarning);
            }
        }

        [HttpDelete("{employeeEarningId}")]
        public async Task Delete(int employeeEarningId)
        {
            await _employeeEarningRepo.DeleteEmployeeEarning(employeeEarningId);
        }

        [HttpPost]
        [Route("GenerateEarning")]
        public async Task GenerateEarning([FromBody] RecalculateEarningModel objReCalculate)
        {
            await _employeeEarningRepo.GenerateEarning(objReCalculate);
        }
    }
}
