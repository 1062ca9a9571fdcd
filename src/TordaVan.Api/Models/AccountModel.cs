/*
 * Holds an account's id together with its code and description text.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AccountModel
    {
        public int AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountDescription { get; set; }
    }
}
