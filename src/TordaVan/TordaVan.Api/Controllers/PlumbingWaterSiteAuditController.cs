/*
 * Records plumbing, water and drainage site audits under api/PlumbingWaterSiteAudit as a header
 * with detail rows, and reads them back. POST stores the header first to obtain its id, then links
 * and stores each detail row. The two GET actions read audits by a query model and details by
 * header id, returning 400 with the message on any exception; POST has no such handling.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PlumbingWaterSiteAuditController : ControllerBase
    {
        private readonly IPlumberWaterDrainageSiteAuditRepository _plumberWaterDrainageSiteAuditRepository;

        public PlumbingWaterSiteAuditController(IPlumberWaterDrainageSiteAuditRepository plumberWaterDrainageSiteAuditRepository)
        {
            _plumberWaterDrainageSiteAuditRepository = plumberWaterDrainageSiteAuditRepository ?? throw new ArgumentNullException(nameof(plumberWaterDrainageSiteAuditRepository));
        }

        /// <summary>
        /// The model binds from form data rather than a JSON body, so clients post form fields,
        /// including the DetailList entries.
        /// </summary>
        [HttpPost]
        public async Task Post([FromForm] PlumberWaterDrainageSiteAuditModel objPlumberWaterDrainageSiteAudit)
        {
            var PlumbingWaterSiteAuditId = await _plumberWaterDrainageSiteAuditRepository.InsertPlumberWaterDrainageSiteAudit(objPlumberWaterDrainageSiteAudit);
            // Detail rows are stored only when the header insert returns a positive id; otherwise
            // the request finishes with no details written and no error returned.
            if (PlumbingWaterSiteAuditId > 0)
            {
                foreach (PlumberWaterDrainageSiteAuditDetailModel item in objPlumberWaterDrainageSiteAudit.DetailList)
                {
                    // Each row takes the new header id before its insert so that it is linked to
                    // that header; rows are inserted one at a time in list order.
                    item.PlumbingWaterSiteAuditId = PlumbingWaterSiteAuditId;
                    await _plumberWaterDrainageSiteAuditRepository.InsertPlumberWaterDrainageDetailSiteAudit(item);
                }
            }
        }       

        /// <summary>
        /// [FromQuery] binds the filter model's properties from query string values.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<System.Collections.Generic.IEnumerable<PlumberWaterDrainageSiteAuditModel>>> GetPlumberWaterDrainageSiteAuditDetails([FromQuery] PlumberWaterDrainageSiteAuditGetModel objpolumberWaterDrainageSiteAuditGet)
        {
            try
            {
                var lstPlumberWaterDrainageSiteAudit = await _plumberWaterDrainageSiteAuditRepository.GetPlumberWaterDrainageSiteAuditDetailsAsync(objpolumberWaterDrainageSiteAuditGet);
                return Ok(lstPlumberWaterDrainageSiteAudit);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        

        [HttpGet]
        [Route("DetailList/{PlumbingWaterSiteAuditId}")]
        public async Task<ActionResult<System.Collections.Generic.IEnumerable<PlumberWaterDrainageSiteAuditModel>>> GetPlumberWaterDrainageSiteAuditDetailDetails(int PlumbingWaterSiteAuditId)
        {
            try
            {
                var lstPlumberWaterDrainageSiteAudit = await _plumberWaterDrainageSiteAuditRepository.GetPlumberWaterDrainageSiteAuditdetailDetailsAsync(PlumbingWaterSiteAuditId);
                return Ok(lstPlumberWaterDrainageSiteAudit);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
