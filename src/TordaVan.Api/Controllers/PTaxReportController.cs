/*
 * Exposes one GET endpoint that passes filter values for a professional tax report straight to the
 * report repository and returns what it gives back. The repository is injected and checked once in
 * the constructor, so the action can assume it is present. Any exception from the query becomes a
 * 400 response that carries only the exception message.
 */
using TordaVan.Api.Data.Interfaces;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;

namespace TordaVan.Api.Controllers
{

    [Route("api/[controller]")]
    [ApiController]
    public class PTaxReportController : ControllerBase
    {

        private readonly IPTaxReportRepository _pTaxReportRepo;

        public PTaxReportController(IPTaxReportRepository pTaxReportRepository)
        {
            // A missing repository fails at construction rather than on the first request.
            _pTaxReportRepo = pTaxReportRepository?? throw new ArgumentNullException(nameof(pTaxReportRepository));
        }

        [HttpGet]
        [Route("PTaxReportList/{companyId}/{reportType}")]
        public async Task<ActionResult> PTaxReportList(int companyId, int stateId, int siteId, int workOrderId,
            string reportType, int reportMonth, int reportYear)
        {

            try
            {

                var model = await _pTaxReportRepo.PTaxReportList(companyId, stateId, siteId, workOrderId,reportType, reportMonth, reportYear);
                return Ok(model);
            }

            catch (Exception e)
            {
                // Every failure, including a database error, reaches the caller as a 400 with the
                // message text.
                return BadRequest(e.Message);
            }
        }
    }
}
