/*
 * Company deduction contract: GetAll lists CompanyDeductionDto for one company, while the
 * single-record fetch returns the CompanyDeductionModel itself; insert, update and delete return
 * bare Task.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICompanyDeductionRepository
    {
        Task<List<CompanyDeductionDto>> GetAll(int companyId);
        Task<CompanyDeductionModel> GetCompanyDeductionDetails(int companyDeductionId);
        Task InsertCompanyDeduction(CompanyDeductionModel objCompanyDeduction);
        Task UpdateCompanyDeduction(CompanyDeductionModel objCompanyDeduction);
        Task DeleteCompanyDeduction(int companyDeductionId);
    }
}
