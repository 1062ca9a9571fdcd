/*
 * Complaint contract: lists CustomerComplaintModel by company, inserts from CustomerComplaintDto,
 * and updates through its nested CustomerComplaintUpdateDto type.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICustomerComplaintRepository
    {
        Task<List<CustomerComplaintModel>> GetAllAsync(int companyId);
        Task InsertCustomerComplaint(CustomerComplaintDto objCustomerComplaint);
        Task UpdateCustomerComplaintAsync(CustomerComplaintDto.CustomerComplaintUpdateDto objCustomerComplaint);
    }
}
