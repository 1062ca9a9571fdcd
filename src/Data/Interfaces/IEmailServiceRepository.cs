/*
 * Declares two async sends that return no result: one takes a UserDto, the other an EmailInfo for
 * training.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmailServiceRepository
    {
        Task SendEmailAsync(UserDto emailInfo);
        Task SendEmailAsyncForTraining(EmailInfo emailInfo);
    }
}
