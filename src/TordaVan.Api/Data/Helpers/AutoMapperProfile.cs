/*
 * Registers one AutoMapper map, UserDto to UserModel only; the reverse direction is not mapped.
 */
using AutoMapper;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Helpers
{
    public class AutoMapperProfile : Profile
    {
        public AutoMapperProfile()
        {
            CreateMap<UserDto, UserModel>();
        }
    }
}
