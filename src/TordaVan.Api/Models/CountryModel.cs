/*
 * Defines a country with its code and currency names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TordaVan.Api.Models
{
    public class CountryModel
    {
        /// <summary>
        /// These data annotations mark CountryId as the key whose value the database generates on
        /// insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencyAlias { get; set; }
        public int? UserId { get; set; }

    }
}
