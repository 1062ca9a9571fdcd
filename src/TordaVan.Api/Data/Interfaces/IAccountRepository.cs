/*
 * Exposes one parameterless read, GetAccountDdl, whose result comes wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IAccountRepository
    {
        Task<ResultMessage> GetAccountDdl();
    }
}
