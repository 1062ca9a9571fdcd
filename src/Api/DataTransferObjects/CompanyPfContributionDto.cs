/*
 * Holds one member row of a contribution listing. All the wage, contribution, day and refund
 * fields are int, so they cannot hold fractions and must reach this type as whole numbers; SrlNo
 * is a long.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CompanyPfContributionDto
    {
        public long SrlNo { get; set; }
        public string? UAN { get; set; }
        public string? MemberName { get; set; }
        public int EpfWages { get; set; }
        public int EpsWages { get; set; }
        public int EdliWages { get; set; }
        public int GrossWages { get; set; }
        public int EmployeePfCont { get; set; }
        public int EmployerEpsCont { get; set; }
        public int EmployerPfCont { get; set; }
        public int NcpDays { get; set; }
        public int Refund { get; set; }
    }
}
