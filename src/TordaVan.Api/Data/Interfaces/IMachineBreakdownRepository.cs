/*
 * Breakdown contract: unfiltered GetAll yields MachineBreakdownDto, single fetch yields
 * MachineBreakdownModel, and insert, update and delete return bare Task with no ResultMessage
 * wrapper.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineBreakdownRepository
    {
        Task<List<MachineBreakdownDto>> GetAll();
        Task<MachineBreakdownModel> GetMachineBreakdownDetails(int machineBreakdownId);
        Task InsertMachineBreakdown(MachineBreakdownModel objMachineBreakdown);
        Task UpdateMachineBreakdown(MachineBreakdownModel objMachineBreakdown);
        Task DeleteMachineBreakdown(int machineBreakdownId);
    }
}
