/*
 * Login lookup by email, password and phone, returned as an MVC ActionResult.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ILoginRepository
    {
        Task<ActionResult<LoginModel>> GetLoginDetails(string Email, string Password,string Phoneno);
    }
}
