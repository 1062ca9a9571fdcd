/*
 * Exposes HTTP endpoints for reading, saving and deleting the goods and machinery lines of a work
 * order. Each action passes its route or body values to the injected repository and returns
 * whatever it produces. The controller keeps no state besides that repository. Saving goes through
 * a single POST, which chooses between insert and update by the record's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
namespace TordaVan.Api.Controllers;

[Route("api/[controller]")]
[ApiController]
public class WorkOrderGoodsAndMachineryController : ControllerBase
{
    private readonly IWorkOrderGoodsAndMachineryRepository _workOrderGoodsAndMachineryRepo;
    public WorkOrderGoodsAndMachineryController(IWorkOrderGoodsAndMachineryRepository workOrderGoodsAndMachinerRepository)
    {
        // Failing here stops the controller from being built, so no action can run against a null
        // repository.
        _workOrderGoodsAndMachineryRepo = workOrderGoodsAndMachinerRepository ?? throw new ArgumentNullException(nameof(workOrderGoodsAndMachinerRepository));
    }

    // GET api/WorkOrderGoodsAndMachinery/WorkOrderId
    [HttpGet]
    [Route("{workOrderId}/{workOrderTypeId}")]
    public async Task<ActionResult<IEnumerable<WorkOrderGoodsAndMachineryDto>>> GetAll(int workOrderId, int workOrderTypeId)
    {
        var objGoodsAndMachinery = await _workOrderGoodsAndMachineryRepo.GetAll(workOrderId, workOrderTypeId);
        // The repository result is returned as is, wrapped by the implicit conversion to
        // ActionResult, so a successful call answers with that data.
        return objGoodsAndMachinery;
    }
    // Get api/WorkOrderGoodsAndMachinery/WorkorderId/RequisitionDate
    [HttpGet]
    [Route("List/{workOrderId}/{requisitionDate}")]
    public async Task<ActionResult<List<MaterialAndMachineRequisitionListModel>>> GetListForRequisition(int workOrderId, DateTime requisitionDate)
    {
        // The requisition date comes from a path segment, so the client must send it in a form
        // that binds to DateTime.
        var objData = await _workOrderGoodsAndMachineryRepo.GetListForRequisition(workOrderId, requisitionDate);
        return objData;
    }

    // Get api/WorkOrderGoodsAndMachinery/Details/workOrderGoodsAndMachineryId
    [HttpGet]
    [Route("Details/{workOrderGoodsAndMachineryId}")]
    public async Task<ActionResult<WorkOrderGoodsAndMachineryModel>> GetWorkOrderGoodsAndMachineryDetails(int workOrderGoodsAndMachineryId)
    {
        var objData = await _workOrderGoodsAndMachineryRepo.GetWorkOrderGoodsAndMachineryDetails(workOrderGoodsAndMachineryId);
        return objData;
    }
    // POST api/WorkOrderGoodsAndMachinery
    [HttpPost]
    public async Task Post([FromBody] WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachinery)
    {
        // An id of 0 marks a record not yet stored, so it is inserted; an id of 7, for example,
        // updates the existing record 7.
        if (objWorkOrderGoodsAndMachinery.GoodsMachineryId == 0)
        {
            await _workOrderGoodsAndMachineryRepo.InsertWorkOrderGoodsAndMachinery(objWorkOrderGoodsAndMachinery);
        }
        else
        {
            await _workOrderGoodsAndMachineryRepo.UpdatWorkOrderGoodsAndMachinery(objWorkOrderGoodsAndMachinery);
        }
    }
    // DELETE: api/WorkOrderGoodsAndMachinery
    [HttpDelete("{workOrderGoodsAndMachineryId}")]
    public async Task Delete(int workOrderGoodsAndMachineryId)
    {
        // The action returns no body, so a successful delete answers with an empty success
        // response.
        await _workOrderGoodsAndMachineryRepo.DeleteWorkOrderGoodsAndMachinery(workOrderGoodsAndMachineryId);
    }

    // Post api/WorkOrderGoodsAndMachinery/Update
    [HttpPost("Update")]
    public async Task UpdatePost([FromBody] WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachineriesUpdate)
    {
        // Unlike Post, this route never inserts and always calls the budget update, whatever the
        // id.
        await _workOrderGoodsAndMachineryRepo.UpdatWorkOrderGoodsAndMachineryBudget(objWorkOrderGoodsAndMachineriesUpdate);
    }
}
