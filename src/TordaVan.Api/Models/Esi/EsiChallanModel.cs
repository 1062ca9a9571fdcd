/*
 * Holds one row of ESI challan data: paid days and total monthly wages as whole ints, with the
 * reason and the last working day kept as plain strings.
 */
namespace TordaVan.Api.Models
{
    public class EsiChallanModel
    {
        
            public string IpName { get; set; }
            public string IpNumber { get; set; }
            public int NoOfPaidDays { get; set; }
            public int TotalMonthlyWages { get; set; }
            public string Reason { get; set; }
            public string LastWorkingDay { get; set; }
            
        } 
}
