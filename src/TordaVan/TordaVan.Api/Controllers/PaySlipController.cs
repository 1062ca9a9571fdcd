/*
 * Returns pay slips for one work order and month under api/PaySlip. The repository result is
 * wrapped in 200 OK, and any exception becomes a 400 response whose body is the exception message.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PaySlipController : ControllerBase
    {
        private readonly IPaySlipRepository _paySlipRepo;

        public PaySlipController(IPaySlipRepository paySlipRepository)
        {
            _paySlipRepo = paySlipRepository ?? throw new ArgumentNullException(nameof(paySlipRepository));
        }

        [HttpGet]
        [Route("PaySlipList/{workOrderId}/{month}/{year}")]
        public async Task<ActionResult> PaySlipList(int workOrderId, int month, int year, string employeeIds)
        {
            try
            {
                // employeeIds is absent from the route template, so it comes from the query string
                // and is passed on unparsed.
                var paySlipList = await _paySlipRepo.PaySlipList(workOrderId, month, year, employeeIds);
                return Ok(paySlipList);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
