/*
 * Serves employee category records over HTTP under api/EmployeeCategory. Each action awaits a
 * single call on the injected repository and returns its result unchanged. The POST action inserts
 * or updates depending on the id in the body. The DELETE and dropdown routes take their ids from
 * the URL.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeCategoryController : ControllerBase
    {
        private readonly IEmployeeCategoryRepository _employeeCategoryRepo;
        public EmployeeCategoryController(IEmployeeCategoryRepository employeeCategoryRepository)
        {
            // Throwing here means a missing repository shows up when the controller is built, not
            // as a null reference inside an action.
            _employeeCategoryRepo = employeeCategoryRepository ?? throw new ArgumentNullException(nameof(employeeCategoryRepository));

        }
        // GET: api/<EmployeeCategoryController>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<EmployeeCategoryDto>>> Get()
        {
            var objListOfEmployeeCategory = await _employeeCategoryRepo.GetAll();
            return objListOfEmployeeCategory;
        }

        // GET api/<EmployeeCategoryController>/5
        [HttpGet]
        [Route("{employeeCategoryId}")]
        public async Task<ActionResult<EmployeeCategoryModel>> GetEmployeeCategoryDetails(int employeeCategoryId)
        {
            var objEmployeeCategory = await _employeeCategoryRepo.GetEmployeeCategoryDetails(employeeCategoryId);
            return objEmployeeCategory;
        }

        // POST api/<EmployeeCategoryController>
        [HttpPost]
        public async Task Post([FromBody] EmployeeCategoryModel objEmployeeCategory)
        {
            // An id of 0 marks a new record, so it is inserted. Any other id, including a negative
            // one, goes to update. Either way no body is returned, so the caller gets an empty
            // success response.
            if (objEmployeeCategory.EmployeeCategoryId == 0)
            {
                await _employeeCategoryRepo.InsertEmployeeCategory(objEmployeeCategory);
            }
            else
            {
                await _employeeCategoryRepo.UpdateEmployeeCategory(objEmployeeCategory);
            }
        }


        // DELETE api/<EmployeeCategoryController>/5
        [HttpDelete("{employeeCategoryId}")]
        public async Task Delete(int employeeCategoryId)
        {
            await _employeeCategoryRepo.DeleteEmployeeCategory(employeeCategoryId);
        }

        /// <summary>
        /// The fixed DropDown segment keeps this route apart from GET api/EmployeeCategory/{id}.
        /// For example, api/EmployeeCategory/DropDown/3 passes 3 to the repository as departmentId.
        /// </summary>
        [HttpGet("DropDown/{departmentId}")]
        public async Task<ActionResult<IEnumerable<EmployeeCategoryModel>>> GetEmployeeCategoryForDdl(int departmentId)
        {
            return await _employeeCategoryRepo.GetEmployeeCategoryForDdl(departmentId);
        }
    }
}
