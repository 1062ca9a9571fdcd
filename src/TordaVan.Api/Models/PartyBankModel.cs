/*
 * Records one bank account for a party: account name and number, bank, BankIfsc, branch, address,
 * Swiftcode, routing number, MicrCode and an operational flag, plus the party's name and email.
 */
namespace TordaVan.Api.Models
{
    public class PartyBankModel
    {
        public int BankId { get; set; }
        public string AccountName { get; set; } = null!;
        public int PartyId { get; set; }
        public string BankName { get; set; } = null!;
        public string AccountNo { get; set; } = null!;
        public string BankIfsc { get; set; } = null!;
        public string BankBranchName { get; set; } = null!;
        public string BankAddress { get; set; } = null!;
        public string Swiftcode { get; set; } = null!;
        /// <summary>
        /// Numeric and nullable, so it is null when absent rather than an empty string.
        /// </summary>
        public int? RoutingNumber { get; set; }
        public string MicrCode { get; set; } = null!;
        /// <summary>
        /// Reads false when not set, so an account built without it counts as not operational.
        /// </summary>
        public bool Operational { get; set; }
        public string PartyName { get; set; } = null!;
        public string EmailId { get; set; } = null!;
        public int? UserId { get; set; }
        
    }
}
