/*
 * Bank account details for a party, with no behaviour. Text fields are nullable strings, so absent
 * values stay null.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PartyBankDto
    {
        public int BankId { get; set; }
        public string? AccountName { get; set; }
        public int PartyId { get; set; }
        public string? BankName { get; set; }
        public string? AccountNo { get; set; }
        public string? BankIfsc { get; set; }
        public string? BankBranchName { get; set; }
        public string? BankAddress { get; set; }
        public string? Swiftcode { get; set; }
        /// <summary>
        /// Stored as a nullable number, unlike MicrCode, which is text, so values above
        /// 2,147,483,647 cannot be held here.
        /// </summary>
        public int? RoutingNumber { get; set; }
        public string? MicrCode { get; set; }
        public bool Operational { get; set; }
        public string? PartyName { get; set; }
        public string? EmailId { get; set; }
    }
}
