/*
 * Handles quiz questions with their options, and quiz history, through one injected repository.
 * Clients can insert a question with options, deactivate or delete a question, update one, save a
 * quiz result, and list a user's past quizzes. The two insert actions report failure as HTTP 200
 * with status 0 and hide the exception. The deactivate, delete and update actions return 500 with
 * the exception message. The history list uses 404 for an empty result.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]

    public class QuizQuestionOptionController : ControllerBase
    {
        private readonly IQuizQuestionOptionRepository _questionOptionRepo;
        public QuizQuestionOptionController(IQuizQuestionOptionRepository questionOptionRepo)
        {
            _questionOptionRepo = questionOptionRepo ?? throw new ArgumentNullException(nameof(questionOptionRepo));
        }

        [HttpPost]
        [Route("QuestionOptionInsert")]
        public async Task<ActionResult> PostQO([FromBody] QuizQuestionOptionModel objQuiz)
        {
            try
            {
                // The repository's return value is not inspected, so success here means only that
                // the call did not throw.
                var result = await _questionOptionRepo.InsertQuestionOptionAsync(objQuiz);
                return Ok(new { status = 1, message = "Question & Option Added!!" });

            }
            catch (Exception)
            {
                // Any exception becomes HTTP 200 with status 0, and the exception text is not sent
                // to the client.
                return Ok(new { status = 0, message = "Question & Option not Added , Please try agian!!" });
            }
        }

        /// <summary>
        /// Deactivate Quiz QuestionOption
        /// </summary>
        [HttpPut("Deactivate/{id}")]
        public async Task<IActionResult> DeactivateQuestionAsync(int id)
        {
            try
            {
                // This is a PUT that calls DeactivateQuestion, which is separate from the DELETE
                // route below that calls DeleteQuestionOption.
                var result = await _questionOptionRepo.DeactivateQuestion(id);

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "Question DeActivated Successfully!!",
                    data = result
                });
            }
            catch (Exception ex)
            {
                return StatusCode(500, new
                {
                    message = "An error occurred while Deleting the User.",
                    error = ex.Message
                });
            }
        }

        /// <summary>
        /// Delete Question Option
        /// </summary>
        [HttpDelete("DeleteQuestionOption/{id}")]
        public async Task<IActionResult> DeleteQuestionOptionAsync(int id)
        {
            try
            {
                // Reached through HTTP DELETE at DeleteQuestionOption/{id}, and the repository
                // result is returned in data.
                var result = await _questionOptionRepo.DeleteQuestionOption(id);

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "Question Deleted Successfully!!",
                    data = result
                });
            }
            catch (Exception ex)
            {
                return StatusCode(500, new
                {
                    message = "An error occurred while Deleting the User.",
                    error = ex.Message
                });
            }
        }

        /// <summary>
        /// Update Option
        /// </summary>
        [HttpPut("QuestionOptionUpdate")]
        public async Task<IActionResult> UpdateQuestionOptionAsync(QuizQuestionOptionModel objQuiz)
        {
            try
            {
                var result = await _questionOptionRepo.UpdateQuestionOption(objQuiz);

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "Question Option Updated Successfully!!",
                    data = result
                });
            }
            catch (Exception ex)
            {
                return StatusCode(500, new
                {
                    message = "An error occurred while Deleting the User.",
                    error = ex.Message
                });
            }
        }



        [HttpPost]
        [Route("QuizHistoryInsert")]
        public async Task<ActionResult> PostQH([FromBody] QuizHistoryModel objQuiz)
        {
            try
            {
                // As with question insert, the result is ignored, and success is reported whenever
                // the repository call returns without throwing.
                var result = await _questionOptionRepo.InsertQuizHistoryAsync(objQuiz);
                return Ok(new { status = 1, message = "Quiz result saved!!" });

            }
            catch (Exception)
            {
                return Ok(new { status = 0, message = "Quiz result not saved , Please try agian!!" });
            }
        }

        /// <summary>
        /// Get quiz history based on userId
        /// </summary>
        [HttpGet("quizHistoryList/{userId}")]
        public async Task<IActionResult> GetQuizzesByUserId(int userId)
        {
            // No try/catch wraps this action, so repository exceptions propagate out of the
            // action.
            var result = await _questionOptionRepo.GetQuizzesByUserIdAsync(userId);

            // Both a null result and a list with zero entries give a 404 with a message; otherwise
            // the list is returned bare with 200.
            if (result == null || result.Count == 0)
                return NotFound(new { message = "No quizzes found for this user." });

            return Ok(result);
        }
    }


}
