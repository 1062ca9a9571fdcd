/*
 * Read-only: lists feedback detail DTOs for one customerFeedbackId.
 */
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICustomerFeedbackDetailRepository
    {
        Task<List<CustomerFeedbackDetailDto>> GetAll(int customerFeedbackId);
    }
}
