/*
 * Declares create, read, update and delete for professional tax slabs, plus a drop-down list
 * filtered by state id. Reads return ProfessionalTaxSlabDto, while writes take
 * ProfessionalTaxSlabModel. Results come back as typed values, not wrapped in a ResultMessage.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IProfessionalTaxSlabRepository
    {
        Task<List<ProfessionalTaxSlabDto>> GetAll();
        Task<ProfessionalTaxSlabDto> GetProfessionalTaxSlabDetails(int ptaxSlabId);
        Task InsertProfessionalTaxSlab(ProfessionalTaxSlabModel objProfessionalTaxSlab);
        Task UpdateProfessionalTaxSlab(ProfessionalTaxSlabModel objProfessionalTaxSlab);
        Task DeleteProfessionalTaxSlab(int ptaxSlabId);
        Task<List<ProfessionalTaxSlabDropDownModel>> GetProfessionalTaxSlabForDdl(int stateId);
    }
}
