/*
 * Upload payload for a library document: title, description, a URL and the target detail id, with
 * the PDF itself as an IFormFile bound from a form post.
 */
namespace TordaVan.Api.Models
{
    public class QuizLibCategoryDetailUploadModel
    {
        public string title { get; set; }
        public string description { get; set; }
        public string documentUrl { get; set; }
        public int libCategoryDetailId { get; set; }
        public Microsoft.AspNetCore.Http.IFormFile pdfFile { get; set; }
    }
}
