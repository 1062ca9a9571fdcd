/*
 * Declares one async read: the detail rows for a fine-and-damage record id.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeFineAndDamageDetailRepository
    {
        Task<List<EmployeeFineAndDamageDetailModel>> GetAll(int fineAndDamageId);
    }
}
