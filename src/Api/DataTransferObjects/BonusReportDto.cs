namespace TordaVan.Api.DataTransferObjects
{
    public class BonusReportDto
    {
        // Employee Group (Srl No, Code, Name, Month)
        public int SrlNo{ get; set; }
        public string? EmployeeCode { get; set; }
        public string? EmployeeName { get; set; }
        public string? BonusMonthAndYear { get; set; }

        // Basic Amount Annexure (Rates & Days)
        public decimal BasicAmount { get; set; }
        public decimal DaAmount { get; set; }
        public decimal? TotalAmount { get; set; }

        // Duplicated "Rate and Days" Group
        public decimal BonusRate { get; set; }

        // Direct Value Group
        public decimal? BonusAmount { get; set; }
        public decimal? RoundOff { get; set; }
        public decimal? AmountPayable { get; set; }

        //For Header
        public string? CompanyName { get; set; }
        public string? SiteName { get; set; }
        public string? FromDateString { get; set; }
        public string? ToDateString { get; set; }
    }
}
