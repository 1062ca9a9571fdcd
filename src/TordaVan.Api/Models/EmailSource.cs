/*
 * Pairs a recipient address with a user name.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmailSource
    {
        public string EmailTo { get; set; }
         public string UserName { get; set; }
  
    }
}
