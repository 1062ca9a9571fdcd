/*
 * Returns the total professional tax deducted for one company over a date range by forwarding the
 * request to an injected repository. Results go out as 200 and any exception as a 400 holding its
 * message.
 */
using TordaVan.Api.Data.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PTaxTotalAmountDeductedReportController : ControllerBase
    {

        private readonly IPTaxTotalAmountDeductedReportRepository _PTAXReportRepo;

        public PTaxTotalAmountDeductedReportController(IPTaxTotalAmountDeductedReportRepository pTaxTotalAmountDeducted)
        {
            _PTAXReportRepo = pTaxTotalAmountDeducted ?? throw new ArgumentNullException(nameof(pTaxTotalAmountDeducted));
        }

        [HttpGet]
        [Route("PTaxTotalAmountDeductedReportList/{companyId}")]
        public async Task<ActionResult> PTaxTotalAmountDeductedReportList(int companyId, DateTime fromDate, DateTime toDate)
        {

            try
            {

                // The dates go to the repository unchanged, so the endpoint itself does no range
                // checks.
                var model = await _PTAXReportRepo.PTaxTotalAmountDeductedReportList(companyId, fromDate, toDate);
                return Ok(model);
            }

            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

    }
}
