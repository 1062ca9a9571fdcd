/*
 * An ASP.NET Core API controller for quiz library categories, their sub-category details and their
 * documents, which passes all storage work to the injected repository. The read endpoints return
 * the repository result with 200, or 400 with the exception message. Most write endpoints answer
 * 200 and put a StatusCode of 1 or 0 in the body, so clients must check that field rather than the
 * HTTP status. The multipart LibDetailInsert endpoint can save a PDF under wwwroot/uploads/library
 * before inserting, and then stores that file's path as the documentUrl.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TordaVan.Api.Data;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class QuizLibraryCategoryController : ControllerBase
    {
        private readonly IQuizLibCatogryRepository _quizLibcategoryRepo;
        public QuizLibraryCategoryController(IQuizLibCatogryRepository quizLibCatogryRepository)
        {
            // Failing here means the controller cannot be constructed when no repository is
            // supplied.
            _quizLibcategoryRepo = quizLibCatogryRepository ?? throw new ArgumentNullException(nameof(quizLibCatogryRepository));
        }
        [HttpGet]
        [Route("List")]

        public async Task<ActionResult<QuizLibCategoryModel>> GetAll()
        {
            try
            {
                var ModuleCats = await _quizLibcategoryRepo.Getall();
                return Ok(ModuleCats);
            }
            catch (Exception ex)
            {
                // Any repository exception reaches the client as a 400 whose body is just the
                // exception text.
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] QuizLibCategoryModel objQuizLibCategory)
        {
            try
            {
                var response = await _quizLibcategoryRepo.InsertQuizLibCategoryrAsync(objQuizLibCategory);
                // The repository response is not inspected, so success is reported whenever the
                // insert finishes without throwing.
                return Ok(new { StatusCode = 1, Message = "Subject Addedd!!" });
            }
            catch (Exception ex)
            {
                // The exception detail is dropped, and the client gets a generic failure message
                // with HTTP 200.
                return Ok(new { StatusCode = 0, Message = "Subject not Added , Please try agian!!" });
            }
        }
        /// <summary>
        /// The category id is bound from the route, so GET api/QuizLibraryCategory/5 passes 5 to
        /// the repository.
        /// </summary>
        [HttpGet]
        [Route("{categoryId}")]
        public async Task<ActionResult<IEnumerable<QuizQuestionAnswerModel>>> GetQuizLibraryDetails(int categoryId)
        {
            try
            {
                var ModuleCats = await _quizLibcategoryRepo.GetQuizLibraryDetails(categoryId);
                return Ok(ModuleCats);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        [HttpPost]
        [Route("LibSubCategoryInsert")]
        public async Task<ActionResult> PostQ([FromBody] QuizLibCategoryDetailModel objLibDQuiz)
        {
            try
            {
                var response = await _quizLibcategoryRepo.InsertLibSubCategoryrDetialsAsync(objLibDQuiz);
                // Only MessageStatus.Success maps to StatusCode 1; for any other status the
                // repository's MessageBody is passed to the client.
                if (response.StatusCode == MessageStatus.Success)
                {
                    return Ok(new { StatusCode = 1, Message = "Library SubCategory Added Successfully" });

                }
                else
                    return Ok(new { StatusCode = 0, Message = response.MessageBody });
            }
            catch (Exception ex)
            {
                return Ok(new { StatusCode = 0, Message = ex.Message });
            }
        }
        /// <summary>
        /// This shares the name PostQ with the action above; the two are told apart by route and by
        /// binding form data rather than a JSON body.
        /// </summary>
        [HttpPost]
        [Route("LibDetailInsert")]
        [Consumes("multipart/form-data")]
        public async Task<ActionResult> PostQ([FromForm] QuizLibCategoryDetailUploadModel request)
        {
            try
            {
                // The form's documentUrl is kept as the default and is replaced only when a PDF is
                // uploaded.
                var objLibDQuiz = new QuizLibDocumentModel
                {
                    title = request.title,
                    description = request.description,
                    documentUrl = request.documentUrl,
                    libCategoryDetailId = request.libCategoryDetailId
                };
                // With no file or an empty file, the detail is inserted with whatever URL the
                // caller sent.
                if (request.pdfFile != null && request.pdfFile.Length > 0)
                {
                    var folderPath = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "uploads", "library");
                    if (!Directory.Exists(folderPath))
                        Directory.CreateDirectory(folderPath);

                    // Path.GetFileName removes any directory parts of the client-supplied name, so
                    // the file is written inside folderPath.
                    var fileName = Path.GetFileName(request.pdfFile.FileName);
                    // Only the extension is checked, ignoring case: "Report.PDF" passes, while
                    // "notes.docx" is rejected before anything is written.
                    if (!string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
                        return Ok(new { StatusCode = 0, Message = "Only PDF files are allowed" });
                    // The GUID prefix keeps two uploads of "notes.pdf" from overwriting each
                    // other, for example "<guid>_notes.pdf".
                    fileName = $"{Guid.NewGuid()}_{fileName}";
                    var filePath = Path.Combine(folderPath, fileName);

                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        await request.pdfFile.CopyToAsync(stream);
                    }

                    // This path is relative to wwwroot and matches folderPath, and it replaces any
                    // URL given in the form.
                    objLibDQuiz.documentUrl = "/uploads/library/" + fileName;
                }
                var response = await _quizLibcategoryRepo.InsertLibCategoryrDetialsAsync(objLibDQuiz);
                if (response.StatusCode == MessageStatus.Success)
                {
                    // The URL is echoed back so the client learns the generated file name.
                    return Ok(new {
                        StatusCode = 1 ,
                        Message = "Document Added Successfully" ,
                        documentUrl = objLibDQuiz.documentUrl });

                }
                else
                    return Ok(new { StatusCode = 0, Message = response.MessageBody });
            }
            catch (Exception ex)
            {
                return Ok(new { StatusCode = 0, Message = ex.Message });
            }
        }
        /// <summary>
        /// This endpoint is hidden from API explorer output, and it passes the raw IFormFile to the
        /// repository instead of saving it here.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        [Route("LibDocumentInsert")]
        public async Task<ActionResult> PostDocument([FromForm] QuizLibDocumentDetailModel objLibDocQuiz , [FromForm] IFormFile pdfFile)
        {
            try
            {
                // A missing or empty file gets a 400 before the repository is called.
                if (pdfFile == null || pdfFile.Length == 0)
                    return BadRequest(new { StatusCode = 0, Message = "PDF file is required!" });

                var result = await _quizLibcategoryRepo.InsertLibDocumentDetialsAsync(objLibDocQuiz , pdfFile);
                // Whatever the repository puts in MessageBody is returned to the client as
                // docDetails.
                return Ok(new { StatusCode = 1, Message = "Document Details Addedd!!" , docDetails= result.MessageBody });
            }
            catch (Exception ex)
            {
                return Ok(new { StatusCode = 0, Message = "Document Details not Added , Please try agian!!" });
            }
        }

        /// <summary>
        /// The detail id comes from the Document/{detailId} route segment.
        /// </summary>
        [HttpGet]
        [Route("Document/{detailId}")]
        public async Task<ActionResult<IEnumerable<QuizLibDocumentModel>>> GetLibraryDocumentDetails(int detailId)
        {
            try
            {
                var ModuleCats = await _quizLibcategoryRepo.GetLibraryDocumentDetails(detailId);
                return Ok(ModuleCats);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
