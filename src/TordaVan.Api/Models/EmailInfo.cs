/*
 * Carries one message's recipient, subject and body with a CompanyId.
 */
namespace TordaVan.Api.Models
{
    public class EmailInfo
    {
        public string EmailTo { get; set; } 
        public string Subject { get; set; } 
        public string Body { get; set; } 
        public int CompanyId { get; set; }

    }
}
