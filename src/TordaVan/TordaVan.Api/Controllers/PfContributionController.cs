/*
 * Manages PF contribution records under api/PfContribution through IPfContributionRepository.
 * Every action returns the repository's result inside 200 OK, including the outcome of insert,
 * update and delete. Each action wraps its call in try/catch and maps any exception to 400 Bad
 * Request carrying only the exception message, so clients see every failure as a 400 whatever its
 * cause.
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
    public class PfContributionController : ControllerBase
    {
        private readonly IPfContributionRepository _pfContributionRepo;
        public PfContributionController(IPfContributionRepository pfContributionRepository)
        {
            _pfContributionRepo = pfContributionRepository ?? throw new ArgumentNullException(nameof(pfContributionRepository));
        }

        /// <summary>
        /// The literal List is matched ahead of the {contributionId} template, so GET
        /// api/PfContribution/List lists all records rather than looking up an id.
        /// </summary>
        [HttpGet]
        [Route("List")]
        public async Task<ActionResult> GetAll()
        {
            try
            {
                var pfContributions = await _pfContributionRepo.GetAll();
                return Ok(pfContributions);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }            
        }

        [HttpGet]
        [Route("{contributionId}")]
        public async Task<ActionResult> GetPfContributionDetails(int contributionId)
        {
            try
            {
                var pfContributions = await _pfContributionRepo.GetPfContributionDetails(contributionId);
                return Ok(pfContributions);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] PfContributionModel objPfContribution)
        {
            try
            {
                // ContributionId 0 selects insert, and a non-zero id such as 7 selects an update
                // of that record; either way the repository's return value is sent back.
                if (objPfContribution.ContributionId == 0)
                {
                    var result = await _pfContributionRepo.InsertPfContribution(objPfContribution);
                    return Ok(result);
                }
                else
                {
                    var result = await _pfContributionRepo.UpdatePfContribution(objPfContribution);
                    return Ok(result);
                }
            }
            catch(Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpDelete("{contributionId}")]
        public async Task<ActionResult> DeletePfContribution(int contributionId)
        {
            try
            {
                // The delete result is returned as is, so the client receives whatever the
                // repository reports for the id.
                var result = await _pfContributionRepo.DeletePfContribution(contributionId);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
