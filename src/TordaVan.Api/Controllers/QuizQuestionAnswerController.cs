/*
 * Returns the question-and-answer set for one quiz category from the injected repository. Any
 * exception becomes a 400 response whose body is the exception message.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]

    public class QuizQuestionAnswerController : ControllerBase
    {
        private readonly IQuizQuestionAnswerRepository _questionAnswerRepo;
        public QuizQuestionAnswerController(IQuizQuestionAnswerRepository questionAnswerRepo)
        {
            _questionAnswerRepo = questionAnswerRepo ?? throw new ArgumentNullException(nameof(questionAnswerRepo));
        }

        /// <summary>
        /// The category id is taken from the route, so a GET to api/QuizQuestionAnswer/7 asks the
        /// repository for category 7.
        /// </summary>
        [HttpGet]
        [Route("{categoryId}")]
        public async Task<ActionResult<IEnumerable<QuizQuestionAnswerModel>>> GetQuizLibraryDetails(int categoryId)
        {
            try
            {
                var library = await _questionAnswerRepo.GetQuestionAnswerDetails(categoryId);
                // The repository result is returned as it is, with no status envelope.
                return Ok(library);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }


}
