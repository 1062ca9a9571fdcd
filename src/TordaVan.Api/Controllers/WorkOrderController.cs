/*
 * Serves work orders over HTTP: a company's list, one order's details, drop-down entries for a
 * site, an order's manpower requisitions, delete, and one POST route for both create and update.
 * Every action delegates to the injected repository. The list and drop-down routes turn a null
 * result into 404, while details and requisitions return whatever the repository gives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class WorkOrderController : ControllerBase
    {
        private readonly IWorkOrderRepository _workOrderRepo;


        public WorkOrderController(IWorkOrderRepository workOrderRepository)
        {
            _workOrderRepo = workOrderRepository ??
                                  throw new System.ArgumentNullException(nameof(workOrderRepository));
        }

        [HttpGet]
        [Route("{companyId}")]
        public async Task<ActionResult<IEnumerable<WorkOrderDto>>> Get(int companyId)
        {
            var workOrder = await _workOrderRepo.GetAll(companyId);
            if (workOrder == null)
            {

                return NotFound();
            }

            return Ok(workOrder);

        }

        [HttpGet]
        [Route("Details/{workOrderId}")]
        public async Task<ActionResult<WorkOrderModel>>
            GetWorkOrdersDetails(int workOrderId)
        {
            var workOrder = await _workOrderRepo.GetWorkOrderDetails(workOrderId);
            return workOrder;
        }

        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WorkOrderModel objWorkOrder)
        {
            // An invalid model state returns a bare 400 before any repository call is made.
            if (!ModelState.IsValid)
            {
                return BadRequest();
            }

            // WorkOrderId 0 means a new order, and the repository's insert returns the new id.
            if (objWorkOrder.WorkOrderId == 0)
            {


                int newWoId = await _workOrderRepo.InsertWorkOrder(objWorkOrder);
                // A non-positive id counts as a failed insert. The failure is still sent with HTTP
                // 200, carried in a ResultMessage with Fail status, so callers must read
                // StatusCode rather than the HTTP code. For example, an id of 57 yields Success
                // with MessageBody 57.
                if (newWoId <= 0)
                {
                    return Ok(new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = MessageStatus.Fail });
                }

                return Ok(new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = newWoId });
            }
            else
            {
                // Updates get an empty 200 with no ResultMessage, unlike inserts.
                await _workOrderRepo.UpdateWorkOrder(objWorkOrder);
            }

            return Ok();
        }


        [HttpDelete("{workOrderId}")]
        public async Task<ActionResult> Delete(int workOrderId)
        {
            await _workOrderRepo.DeleteWorkOrder(workOrderId);
            return Ok();
        }

        [HttpGet("DropDown/{siteId}")]
        public async Task<ActionResult<IEnumerable<WorkOrderDropdownModel>>>
            GetWorkOrderForDdl(int siteId)
        {
            var workOrder = await _workOrderRepo.GetWorkOrderForDdl(siteId);
            // A null result from the repository becomes 404, but an empty list still returns 200.
            if (workOrder == null) return NotFound();
            return Ok(workOrder);

        }


        [HttpGet]
        [Route("ManpowerRequisition/{workOrderId}")]
        public async Task<ActionResult<IEnumerable<WorkOrderManpowerRequisitionModel>>>
            GetWorkOrderManpowerRequisition(int workOrderId)
        {

            var workOrder = await _workOrderRepo.GetWorkOrderManpowerRequisition(workOrderId);

            return Ok(workOrder);


        }
    }
}
