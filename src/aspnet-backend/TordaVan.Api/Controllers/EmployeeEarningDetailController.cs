/*
 * Exposes HTTP endpoints under api/EmployeeEarningDetail that hand each request to the injected
 * earning-detail repository and return whatever it gives back. Read actions wrap repository
 * results in ActionResult. Write actions return no body, so callers get an empty success response
 * once the repository task completes. Post chooses insert or update from EarningDetailsId, while
 * each named POST route maps to exactly one repository update. Nothing here catches repository
 * exceptions, so failures surface through the framework's error handling.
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
    public class EmployeeEarningDetailController : ControllerBase
    {
        /// <summary>
        /// Set once in the constructor and used by every action; the controller holds no other
        /// state.
        /// </summary>
        private readonly IEmployeeEarningDetailRepository _employeeEarningDetailRepo;

        public EmployeeEarningDetailController(IEmployeeEarningDetailRepository employeeEarningDetailRepository)
        {
            // Rejecting null here makes a missing registration fail when the controller is built,
            // not on the first request.
            _employeeEarningDetailRepo = employeeEarningDetailRepository ?? throw new ArgumentNullException(nameof(employeeEarningDetailRepository));
        }

        [HttpGet]
        [Route("List/{earningId}")]
        public async Task<ActionResult<IEnumerable<EmployeeEarningDetailDto>>> Get(int earningId)
        {
            // earningId comes from the route, so GET api/EmployeeEarningDetail/List/7 passes 7,
            // and the collection is returned with status 200 as received.
            var _collectionList = await _employeeEarningDetailRepo.GetAll(earningId);

            return Ok(_collectionList);
        }

        // GET api/<<EmployeeEarningDetailController>>/5
        [HttpGet("{earningDetailsId}")]
        public async Task<ActionResult<EmployeeEarningDetailModel>> GetEmployeeEarningDetailDetails(int earningDetailsId)
        {
            var temp = await _employeeEarningDetailRepo.GetEmployeeEarningDetailDetails(earningDetailsId);
            // The model converts implicitly to ActionResult, so it becomes the response body
            // without a call such as Ok.
            return temp;
        }

        // POST api/<<EmployeeEarningDetailController>>
        [HttpPost]
        public async Task Post([FromBody] EmployeeEarningDetailModel objEmployeeEarningDetail)
        {

            // A zero id marks a new record: a body with EarningDetailsId 0 is inserted, while a
            // body with 12 updates record 12.
            if (objEmployeeEarningDetail.EarningDetailsId == 0)
            {
                await _employeeEarningDetailRepo.InsertEmployeeEarningDetail(objEmployeeEarningDetail);
            }
            else
            {
                await _employeeEarningDetailRepo.UpdateEmployeeEarningDetail(objEmployeeEarningDetail);
            }

        }

        // DELETE api/<<EmployeeEarningDetailController>>/5
        [HttpDelete("{earningDetailsId}")]
        public async Task Delete(int earningDetailsId)
        {
            await _employeeEarningDetailRepo.DeleteEmployeeEarningDetail(earningDetailsId);
        }

        [HttpGet]
        [Route("EarningCalculation/{employeeId}/{earningMonth}/{earningYear}/{earningId}/{workOrderId}")]
        public async Task GetEaringCalculation(int employeeId, int earningMonth, int earningYear, int earningId, int workOrderId)
        {
            // The five route segments are passed in the same order. The action returns no result,
            // so any computed values stay on the repository side.
            await _employeeEarningDetailRepo.GetEaringCalculation(employeeId, earningMonth, earningYear, earningId, workOrderId);
        }

        [HttpPost]
        [Route("EmployeeEarningDetailUpdate")]
        public async Task DetailSave([FromBody] EmployeeEarningDetailSaveModel objEmployeeEarningDetailSave)
        {
            await _employeeEarningDetailRepo.UpdateEmployeeEarningDetailSave(objEmployeeEarningDetailSave);
        }

        [HttpPost]
        [Route("EmployeeBonusUpdate")]
        public async Task EmployeeBonusUpdate([FromBody] BonusViewModel bonus)
        {
            // Only these three identifiers are taken from the body; any other BonusViewModel
            // fields are not passed on.
            await _employeeEarningDetailRepo.EmployeeBonusUpdate(bonus.EarningDetailsId, bonus.EmployeeId, bonus.WorkOrderId);
        }

        [HttpPost]
        [Route("EmployeeDeductionDetailUpdate")]
        public async Task EmployeeDeductionDetail([FromBody] EmployeeDeductionDetailModel objEmployeeDeductionDetail)
        {
            await _employeeEarningDetailRepo.UpdateEmployeeDeductionDetail(objEmployeeDeductionDetail);
        }

        [HttpPost]
        [Route("EmployeeOtherAllowanceUpdate")]
        public async Task OtherAllowance([FromBody] EmployeeEarningDetailSaveModel objEmployeeOtherAllowance)
        {
            // Takes the same body type as DetailSave but sends it to a separate repository update.
            await _employeeEarningDetailRepo.UpdateEmployeeOtherAllowance(objEmployeeOtherAllowance);
        }

        [HttpGet]
        [Route("GetOtherAllowance/{earningDetailsId}")]
        public async Task<ActionResult<EmployeeEarningDetailSaveModel>> GetEmployeeOtherAllowance(int earningDetailsId)
        {
            // Reads back the shape that OtherAllowance accepts, keyed by earningDetailsId.
            var temp = await _employeeEarningDetailRepo.GetEmployeeOtherAllowance(earningDetailsId);
            return temp;
        }

    }
}
