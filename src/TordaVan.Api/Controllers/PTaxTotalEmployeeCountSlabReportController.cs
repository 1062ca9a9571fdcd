/*
 * Serves a GET endpoint that passes a company id and date range to the injected repository and
 * returns its result, or a 400 with the exception message on failure.
 */
using TordaVan.Api.Data.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PTaxTotalEmployeeCountSlabReportController : ControllerBase
    {

        private readonly IPTaxTotalEmployeeCountSlabReportRepository _PTAXEReportRepo;

        public PTaxTotalEmployeeCountSlabReportController(IPTaxTotalEmployeeCountSlabReportRepository pTaxTotalEmployeeCount)
        {
            // Fails at construction if no repository is supplied, so the action never calls
            // through a null field.
            _PTAXEReportRepo = pTaxTotalEmployeeCount ?? throw new ArgumentNullException(nameof(pTaxTotalEmployeeCount));
        }

        /// <summary>
        /// companyId comes from the path, while fromDate and toDate are not in the route template
        /// and so bind from the query string.
        /// </summary>
        [HttpGet]
        [Route("PTaxTotalEmployeeCountSlabReportList/{companyId}")]
        public async Task<ActionResult> PTaxTotalEmployeeCountSlabReportList(int companyId, DateTime fromDate, DateTime toDate)
        {

            try
            {

                var model = await _PTAXEReportRepo.PTaxTotalEmployeeCountSlabReportList(companyId, fromDate, toDate);
                return Ok(model);
            }

            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }


    }
}
