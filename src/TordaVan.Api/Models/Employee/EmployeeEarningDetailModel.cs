/*
 * Holds the data shapes used for monthly earnings: a per-month breakdown of pay components, and
 * several small request shapes that name an earning detail, a deduction detail, a bonus or a
 * recalculation scope by ids and period. All of them are property bags with no behaviour. Basic,
 * DA and HRA amounts are non-nullable, so they default to zero. The other allowances are nullable,
 * so an unset value stays null.
 */
namespace TordaVan.Api.Models
{
    public class EmployeeEarningDetailModel
    {
        public int EarningDetailsId { get; set; }
        public int EarningId { get; set; }

        public int EarningMonth { get; set; }
        public int EarningYear { get; set; }

        public decimal BasicAmount { get; set; }
        public decimal DaAmount { get; set; }
        public decimal HraAmount { get; set; }

        public decimal? SpecialAllowance { get; set; }
        public decimal? ConveyanceAmount { get; set; }
        public decimal? GroomingAllowanceAmount { get; set; }
        public decimal? WelfareAllowanceAmount { get; set; }
        public decimal? EducationAllowanceAmount { get; set; }
        public decimal? OtherAllowance { get; set; }

        public decimal? OverTimeAmount { get; set; }
        public decimal? LeaveEncashment { get; set; }
        public decimal? BonusAmount { get; set; }

        /// <summary>
        /// TotalEarning is stored as supplied, and no code here derives it from the component
        /// amounts.
        /// </summary>
        public decimal? TotalEarning { get; set; }
    }

    public class EarningCalculationModel
    {
        public decimal BasicAmount { get; set; }
        public string PayType { get; set; }
    }

    public class EmployeeEarningDetailSaveModel
    {
        public int EarningDetailsId { get; set; }
        public string Reason { get; set; }

        /// <summary>
        /// The three extra allowances here and the three extra deductions below are nullable, so a
        /// request can leave any of them null.
        /// </summary>
        public decimal? OtherAllowance1 { get; set; }

        public decimal? OtherAllowance2 { get; set; }

        public decimal? OtherAllowance3 { get; set; }
    }

    public class EmployeeDeductionDetailModel
    {
        public int EarningDetailsId { get; set; }

        public int DeductionDetailId { get; set; }

        public decimal? OtherDeduction1 { get; set; }
        public decimal? OtherDeduction2 { get; set; }

        public decimal? OtherDeduction3 { get; set; }

        public string Reason { get; set; }
    }

    public class BonusViewModel
    {
        public int EarningDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public int WorkOrderId { get; set; }

    }

    public class RecalculateEarningModel
    {
        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }

        public int EarningMonth { get; set; }
        public int EarningYear { get; set; }

        /// <summary>
        /// UserId is nullable, so a recalculation request may leave it null while the site, work
        /// order and period must carry values.
        /// </summary>
        public int? UserId { get; set; }
    }
}
