/*
 * Declares the asynchronous contract for a three-level quiz library. Categories hold details
 * looked up by category id, and details hold documents looked up by detail id, with inserts at
 * each level returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizLibCatogryRepository
    {
        Task<List<QuizLibCategoryModel>> Getall();
        Task<ResultMessage> InsertQuizLibCategoryrAsync(QuizLibCategoryModel objQuizlibCategory);
        /// <summary>
        /// The list itself is nullable, so callers must handle a null result as well as an empty
        /// list.
        /// </summary>
        Task<List<QuizLibCategoryDetailModel>?> GetQuizLibraryDetails(int categoryId);
        Task<ResultMessage> InsertLibCategoryrDetialsAsync(QuizLibDocumentModel objQuizlibDCategory);
        Task<ResultMessage> InsertLibSubCategoryrDetialsAsync(QuizLibCategoryDetailModel objQuizlibDCategory);
        Task<List<QuizLibDocumentModel>> GetLibraryDocumentDetails(int detailId);
        /// <summary>
        /// The uploaded PDF arrives as an ASP.NET Core IFormFile next to the model, which is why
        /// Microsoft.AspNetCore.Http is imported.
        /// </summary>
        Task<ResultMessage> InsertLibDocumentDetialsAsync(QuizLibDocumentDetailModel objQuizlibDocCategory, IFormFile pdfFile);
    }

}
