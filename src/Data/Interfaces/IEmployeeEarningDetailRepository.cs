/*
 * Declares async operations on earning detail rows: list by earning id, single-row fetch, insert,
 * update and delete, plus an earning calculation and targeted updates of bonus, deductions and
 * other allowances.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeEarningDetailRepository
    {
        Task<List<EmployeeEarningDetailDto>> GetAll(int earningId);
        Task<EmployeeEarningDetailModel> GetEmployeeEarningDetailDetails(int earningDetailsId);
        Task InsertEmployeeEarningDetail(EmployeeEarningDetailModel objEmployeeEarningDetail);
        Task UpdateEmployeeEarningDetail(EmployeeEarningDetailModel objEmployeeEarningDetail);
        Task DeleteEmployeeEarningDetail(int earningDetailsId);
        /// <summary>
        /// Takes employee id, month, year, earning id and work order id together and returns one
        /// EarningCalculationModel.
        /// </summary>
        Task<EarningCalculationModel> GetEaringCalculation(int employeeId, int earningMonth, int earningYear, int earningId, int workOrderId);
        Task UpdateEmployeeEarningDetailSave(EmployeeEarningDetailSaveModel objEmployeeEarningDetailSave);
        Task EmployeeBonusUpdate(int earningDetailsId, int employeeId, int workOrderId);
        Task UpdateEmployeeDeductionDetail(EmployeeDeductionDetailModel objEmployeeDeductionDetail);
        /// <summary>
        /// Other allowances are written and read back through the same
        /// EmployeeEarningDetailSaveModel type, with the read keyed by earningDetailsId.
        /// </summary>
        Task UpdateEmployeeOtherAllowance(EmployeeEarningDetailSaveModel objEmployeeOtherAllowance);
        Task<EmployeeEarningDetailSaveModel> GetEmployeeOtherAllowance(int earningDetailsId);
    }
}
