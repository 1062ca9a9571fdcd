/*
 * Holds one rating for one feedback type, tied to its parent feedback by CustomerFeedbackId.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CustomerFeedbackDetailModel
    {
        public int FeedbackDetailId { get; set; }
        public int CustomerFeedbackId { get; set; }
        public int FeedbackTypeId { get; set; }  
        public int Rating { get; set; } 
    }
}
