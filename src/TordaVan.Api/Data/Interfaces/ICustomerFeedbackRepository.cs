/*
 * Feedback header insert returns an int, while detail rows go in separately through
 * InsertCustomerFeedbackDetail.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICustomerFeedbackRepository
    {
        Task<List<CustomerFeedbackDto>> GetAll(int companyId);
        Task<int> InsertCustomerFeedback(CustomerFeedbackModel objCustomerFeedback);
        Task InsertCustomerFeedbackDetail(CustomerFeedbackDetailModel objFeedbackDetail);
    }
}
