/*
 * Serves single requisition lines under api/MaterialAndMachineRequisitionDetail. Each action
 * passes its request to the detail repository and returns the result as is. The header
 * controller's Post inserts lines through the same InsertMaterialAndMachineRequisitionDetail
 * method used here, so any change to that method affects both paths.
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
	public class MaterialAndMachineRequisitionDetailController : ControllerBase
	{
		private readonly IMaterialAndMachineRequisitionDetailRepository _materialAndMachineRequisitionDetailRepo;

		public MaterialAndMachineRequisitionDetailController(
			IMaterialAndMachineRequisitionDetailRepository materialAndMachineRequisitionDetailRepository)
		{
			_materialAndMachineRequisitionDetailRepo = materialAndMachineRequisitionDetailRepository ?? throw new ArgumentNullException(nameof(materialAndMachineRequisitionDetailRepository));
		}

		[HttpGet, Route("List/{requisitionId}")]
		public async Task<ActionResult<IEnumerable<MaterialAndMachineRequisitionDetailDto>>> GetAll(int requisitionId)
		{
			var objMaterialAndMachineRequisitionDetailQlst = await _materialAndMachineRequisitionDetailRepo.GetAll(requisitionId);
			return objMaterialAndMachineRequisitionDetailQlst;
		}

		/// <summary>
		/// The route token and the parameter must keep the same name for binding to fill
		/// requisitionDetailIdId.
		/// </summary>
		[HttpGet, Route("{requisitionDetailIdId}")]
		public async Task<ActionResult<MaterialAndMachineRequisitionDetailModel>> GetMaterialRequisitionDetails(int requisitionDetailIdId)
		{
			var objMaterialAndMachineRequisitionDetail = await _materialAndMachineRequisitionDetailRepo.GetMaterialAndMachineRequisitionDetailDetails(requisitionDetailIdId);
			return objMaterialAndMachineRequisitionDetail;
		}

		[HttpPost]
		public async Task Post([FromBody] MaterialAndMachineRequisitionDetailModel objMaterialAndMachineRequisitionDetail)
		{
			// A zero id means a new line, which goes to insert, and any other id is updated. For a
			// new line, the header it joins comes only from the RequisitionId the client sent,
			// since nothing here sets it.
			if (objMaterialAndMachineRequisitionDetail.RequisitionDetailId == 0)
				await _materialAndMachineRequisitionDetailRepo.InsertMaterialAndMachineRequisitionDetail(objMaterialAndMachineRequisitionDetail);
			else
			{
				await _materialAndMachineRequisitionDetailRepo.UpdateMaterialAndMachineRequisitionDetail(objMaterialAndMachineRequisitionDetail);
			}
		}


		[HttpDelete("{requisitionDetailId}")]
		public async Task Delete(int requisitionDetailId)
		{
			await _materialAndMachineRequisitionDetailRepo.DeleteMaterialAndMachineRequisitionDetail(requisitionDetailId);
		}



		/// <summary>
		/// Returns detail DTOs for the given consigneeRequisitionId, and the repository decides
		/// which lines qualify for delivery challan use.
		/// </summary>
		[HttpGet, Route("MaterialandMachineDetailListForDeliveryChallan/{consigneeRequisitionId}")]
		public async Task<ActionResult<IEnumerable<MaterialAndMachineRequisitionDetailDto>>> GetMaterialandMachineDetailSelectForDeliveryChallan(int consigneeRequisitionId)
		{
			var objMaterialAndMachineRequisitionDetailQlst = await _materialAndMachineRequisitionDetailRepo.GetMaterialandMachineDetailSelectForDeliveryChallan(consigneeRequisitionId);
			return objMaterialAndMachineRequisitionDetailQlst;
		}
	}
}
