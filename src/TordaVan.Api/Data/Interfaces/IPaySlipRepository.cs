/*
 * Declares the payslip list lookup by work order, month, year and an employee id string, with the
 * result wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPaySlipRepository
    {
        Task<ResultMessage> PaySlipList(int workOrderId, int month, int year, string employeeIds);
    }
}
