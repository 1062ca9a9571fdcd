/*
 * One payment row per employee for a bank transfer: account and branch details, earnings,
 * deductions and the amount to pay.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EnetBankingDto
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string BankAccountNumber { get; set; }
        public decimal TotalEarning { get; set; }
        public decimal TotalDeduction { get; set; }
        /// <summary>
        /// Unlike the two decimals above, the payable amount is a string, so whoever fills it sets
        /// its format.
        /// </summary>
        public string TotalPaybleAmount { get; set; }
        public string BankIfscCode { get; set; }
        public string BankName { get; set; }
        public string BranchCode { get; set; }
        public string EmailId { get; set; }
        public string TransactionType { get; set; }
        public string ChqDate { get; set; }
        public string BeneBankBranchName { get; set; }
    }
}
