/*
 * Serves requisition headers under api/MaterialAndMachineRequisition, and each action returns one
 * repository call's result unchanged. Post is the exception: it inserts a new header, then uses
 * the key that insert returns to attach and insert each line in its detail list through the detail
 * repository.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace TordaVan.Api.Controllers
{
	[Route("api/[controller]")]
	[ApiController]
	public class MaterialAndMachineRequisitionController : ControllerBase
	{
		private readonly IMaterialAndMachineRequisitionRepository _materialAndMachineRequisitionRepo;
		private readonly IMaterialAndMachineRequisitionDetailRepository _materialAndMachineRequisitionDetailRepo;

		public MaterialAndMachineRequisitionController(
			IMaterialAndMachineRequisitionRepository materialAndMachineRequisitionRepository,
			IMaterialAndMachineRequisitionDetailRepository materialAndMachineRequisitionDetailRepository)
		{
			_materialAndMachineRequisitionRepo = materialAndMachineRequisitionRepository ?? throw new ArgumentNullException(nameof(materialAndMachineRequisitionRepository));
			_materialAndMachineRequisitionDetailRepo = materialAndMachineRequisitionDetailRepository ?? throw new ArgumentNullException(nameof(materialAndMachineRequisitionDetailRepository));
		}

		[HttpGet, Route("List/{companyId}")]
		public async Task<ActionResult<IEnumerable<MaterialAndMachineRequisitionDto>>> GetAll(int companyId)
		{
			var objMaterialAndMachineRequisitionQlst = await _materialAndMachineRequisitionRepo.GetAll(companyId);
			return objMaterialAndMachineRequisitionQlst;
		}

		[HttpGet, Route("{materialRequisitionId}")]
		public async Task<ActionResult<MaterialAndMachineRequisitionModel>> GetMaterialAndMachineRequisitionDetails(int materialRequisitionId)
		{
			var objMaterialAndMachineRequisition = await _materialAndMachineRequisitionRepo.GetMaterialAndMachineRequisitionDetails(materialRequisitionId);
			return objMaterialAndMachineRequisition;
		}

		[HttpPost]
		public async Task Post([FromBody] MaterialAndMachineRequisitionModel objMaterialAndMachineRequisition)
		{
			// A zero id marks a new requisition, and any other value is sent to update.
			if (objMaterialAndMachineRequisition.RequisitionId == 0)
			{
				int requisitionId = await _materialAndMachineRequisitionRepo.InsertMaterialAndMachineRequisition(objMaterialAndMachineRequisition);
				// Details are written only when the insert yields a positive key, so a zero or
				// negative result skips them and the request still completes.
				if (requisitionId > 0)
				{
					if (objMaterialAndMachineRequisition.DetailList.Count > 0)
					{
						foreach (var detail in objMaterialAndMachineRequisition.DetailList)
						{
							// Each line is stamped with the new key before insertion, so every
							// line of a header given key 57 gets 57. Lines are inserted one at a
							// time, in list order.
							detail.RequisitionId = requisitionId;
							await _materialAndMachineRequisitionDetailRepo.InsertMaterialAndMachineRequisitionDetail(detail);
						}
					}
				}

			}
			else
			{
				// The update branch calls only the header repository, so detail lines sent with an
				// existing requisition are not written here.
				await _materialAndMachineRequisitionRepo.UpdateMaterialAndMachineRequisition(objMaterialAndMachineRequisition);
			}
		}


		[HttpDelete("{requisitionId}")]
		public async Task Delete(int requisitionId)
		{
			await _materialAndMachineRequisitionRepo.DeleteMaterialAndMachineRequisition(requisitionId);
		}


		/// <summary>
		/// The route has no workOrderId segment, so binding reads it from the query string, as in
		/// DropDown?workOrderId=12.
		/// </summary>
		[HttpGet("DropDown")]
		public async Task<ActionResult<IEnumerable<MaterialAndMachineRequisitionDropdownModel>>> GetMaterialAndMachineRequisitionForDdl(int workOrderId)
		{
			var objMaterialAndMachineRequisition = await _materialAndMachineRequisitionRepo.GetMaterialAndMachineRequisitionForDdl(workOrderId);
			return objMaterialAndMachineRequisition;
		}

	}
}
