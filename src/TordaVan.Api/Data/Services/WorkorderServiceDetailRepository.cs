/*
 * Reads and writes work-order service detail rows in SQL Server through stored procedures. Each
 * public method opens its own connection from the "DefaultConnection" string, runs one procedure
 * and disposes everything before returning. GetAll and GetWorkOrderServiceDetails call the same
 * select procedure but send different parameters and map rows differently: MapToList fills display
 * names, tax text and the revised-rate flag, while MapToDetail fills WorkOrderToDate instead.
 * Insert, update and delete run a procedure with ExecuteNonQueryAsync and return nothing to the
 * caller. Between calls, the only shared state is the connection string.
 */
using System;
using System.Collections.Generic;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Server.IISIntegration;


namespace TordaVan.Api.Data.Services
{
    public class WorkOrderServiceDetailRepository : IWorkOrderServiceDetailRepository
    {
        /// <summary>
        /// Read once in the constructor and reused by every method. The instance holds no open
        /// connection.
        /// </summary>
        private readonly string _connectionString;

        public WorkOrderServiceDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one DTO per row the procedure yields, in reader order. If no row matches, the
        /// result is an empty list, never null.
        /// </summary>
        public async Task<List<WorkOrderServiceDetailDto>> GetAll(int serviceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDetailsSelect", sql))
            {
                // StoredProcedure makes the command text a procedure name, and parameters are
                // bound by their @ names rather than by position.
                cmd.CommandType = CommandType.StoredProcedure;

                // Only @ServiceId is sent here. GetWorkOrderServiceDetails calls the same
                // procedure with @ServiceDetailId, so each call selects by a different key.
                cmd.Parameters.Add(new SqlParameter("@ServiceId", serviceId));
                List<WorkOrderServiceDetailDto> response = new List<WorkOrderServiceDetailDto>();


                // The using blocks close the reader, command and connection in reverse order, even
                // when a cast in MapToList throws partway through the rows.
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        response.Add(MapToList(reader));
                    }
                }
                return response;
            }
        }

        /// <summary>
        /// Columns mapped to non-nullable types are cast directly, so a DBNull in UnitRate or
        /// WorkOrderId throws InvalidCastException. Nullable decimals and dates go through
        /// Convert.IsDBNull first: a NULL BasicRate becomes null, and 1250.50 becomes 1250.50m.
        /// Text columns use ToString, so a DBNull name becomes an empty string. TaxAmount is also
        /// kept as text this way.
        /// </summary>
        private WorkOrderServiceDetailDto MapToList(SqlDataReader reader)
        {
            return new WorkOrderServiceDetailDto
            {
                ServiceDetailId = (int)reader["ServiceDetailId"],
                ServiceId = (int)reader["ServiceId"],
                DesignationId = (int)reader["DesignationId"],
                NumberOfEmployees = (int)reader["NumberOfEmployees"],
                UnitRate = (decimal)reader["UnitRate"],
                Amount = (decimal)reader["Amount"],
                BasicRate = Convert.IsDBNull(reader["BasicRate"]) ? null : (decimal)reader["BasicRate"],
                DaRate = Convert.IsDBNull(reader["DaRate"]) ? null : (decimal)reader["DaRate"],
                HraRate = Convert.IsDBNull(reader["HraRate"]) ? null : (decimal)reader["HraRate"],
                OtherAllowance = Convert.IsDBNull(reader["OtherAllowance"]) ? null : (decimal)reader["OtherAllowance"],
                GrossSalary = Convert.IsDBNull(reader["GrossSalary"]) ? null : (decimal)reader["GrossSalary"],
                NetSalary = Convert.IsDBNull(reader["NetSalary"]) ? null : (decimal)reader["NetSalary"],
                CostToCompany = Convert.IsDBNull(reader["CostToCompany"]) ? null : (decimal)reader["CostToCompany"],
                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                DesignationName = reader["DesignationName"].ToString(),
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),
                LeaveRate = Convert.IsDBNull(reader["LeaveRate"]) ? null : (decimal)reader["LeaveRate"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal)reader["BonusAmount"],
                RateEffectiveDate = Convert.IsDBNull(reader["RateEffectiveDate"]) ? null : (DateTime)reader["RateEffectiveDate"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                TaxAmount = reader["TaxAmount"].ToString(),
                RevisedOrNewRate = (bool)reader["RevisedOrNewRate"],
                RateEffectiveDateString = reader["RateEffectiveDateString"].ToString(),
            };
        }

        /// <summary>
        /// If the procedure returns no row, the caller gets a freshly constructed DTO with default
        /// values rather than null. Callers cannot tell "not found" from the result alone except by
        /// checking a field such as ServiceDetailId.
        /// </summary>
        public async Task<WorkOrderServiceDetailDto> GetWorkOrderServiceDetails(int serviceDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDetailsSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ServiceDetailId", serviceDetailId));
                WorkOrderServiceDetailDto response = new WorkOrderServiceDetailDto();

                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row replaces the previous one, so if several rows come back, the
                        // last one is returned.
                        response = MapToDetail(reader);
                    }
                }
                return response;
            }
        }

        private WorkOrderServiceDetailDto MapToDetail(SqlDataReader reader)
        {
            return new WorkOrderServiceDetailDto
            {
                ServiceDetailId = (int)reader["ServiceDetailId"],
                ServiceId = (int)reader["ServiceId"],
                DesignationId = (int)reader["DesignationId"],
                NumberOfEmployees = (int)reader["NumberOfEmployees"],
                UnitRate = (decimal)reader["UnitRate"],
                Amount = (decimal)reader["Amount"],
                BasicRate = Convert.IsDBNull(reader["BasicRate"]) ? null : (decimal)reader["BasicRate"],
                DaRate = Convert.IsDBNull(reader["DaRate"]) ? null : (decimal)reader["DaRate"],
                HraRate = Convert.IsDBNull(reader["HraRate"]) ? null : (decimal)reader["HraRate"],
                OtherAllowance = Convert.IsDBNull(reader["OtherAllowance"]) ? null : (decimal)reader["OtherAllowance"],
                GrossSalary = Convert.IsDBNull(reader["GrossSalary"]) ? null : (decimal)reader["GrossSalary"],
                NetSalary = Convert.IsDBNull(reader["NetSalary"]) ? null : (decimal)reader["NetSalary"],
                CostToCompany = Convert.IsDBNull(reader["CostToCompany"]) ? null : (decimal)reader["CostToCompany"],
                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                LeaveRate = Convert.IsDBNull(reader["LeaveRate"]) ? null : (decimal)reader["LeaveRate"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal)reader["BonusAmount"],
                RateEffectiveDate = Convert.IsDBNull(reader["RateEffectiveDate"]) ? null : (DateTime)reader["RateEffectiveDate"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                WorkOrderToDate = Convert.IsDBNull(reader["WorkOrderToDate"]) ? null : (DateTime)reader["WorkOrderToDate"],
            };
        }

        /// <summary>
        /// ServiceDetailId is not sent, and nothing is read back from the procedure, so the caller
        /// does not receive an identifier for the new row.
        /// </summary>
        public async Task InsertWorkOrderServiceDetail(WorkOrderServiceDetailDto objServiceDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDetailsInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ServiceId", objServiceDetail.ServiceId));
                cmd.Parameters.Add(new SqlParameter("@DesignationId", objServiceDetail.DesignationId));
                cmd.Parameters.Add(new SqlParameter("@NumberOfEmployees", objServiceDetail.NumberOfEmployees));
                cmd.Parameters.Add(new SqlParameter("@UnitRate", objServiceDetail.UnitRate));
                cmd.Parameters.Add(new SqlParameter("@Amount", objServiceDetail.Amount));
                // Casting the nullable to object gives null when it has no value, and ?? then
                // substitutes DBNull.Value. A parameter whose Value is plain null counts as not
                // supplied to the procedure, while DBNull.Value sends SQL NULL.
                cmd.Parameters.Add(new SqlParameter("@BasicRate", (object)objServiceDetail.BasicRate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@DaRate", (object)objServiceDetail.DaRate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@HraRate", (object)objServiceDetail.HraRate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@OtherAllowance", (object)objServiceDetail.OtherAllowance ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@LeaveRate", (object)objServiceDetail.LeaveRate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@BonusAmount", (object)objServiceDetail.BonusAmount ?? DBNull.Value));
                // RateEffectiveDate and RevisedOrNewRate are sent on insert only.
                // UpdateWorkOrderServiceDetail does not pass either of them.
                cmd.Parameters.Add(new SqlParameter("@RateEffectiveDate", (object)objServiceDetail.RateEffectiveDate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@RevisedOrNewRate", objServiceDetail.RevisedOrNewRate));
                cmd.Parameters.Add(new SqlParameter("@UserId", objServiceDetail.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                return;
            }
        }

        /// <summary>
        /// ServiceDetailId identifies the row to change, and the remaining fields carry its new
        /// values. RateEffectiveDate, RevisedOrNewRate and WorkOrderToDate are not part of this
        /// call.
        /// </summary>
        public async Task UpdateWorkOrderServiceDetail(WorkOrderServiceDetailDto objServiceDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDetailsUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ServiceDetailId", objServiceDetail.ServiceDetailId));
                cmd.Parameters.Add(new SqlParameter("@ServiceId", objServiceDetail.ServiceId));
                cmd.Parameters.Add(new SqlParameter("@DesignationId", objServiceDetail.DesignationId));
                cmd.Parameters.Add(new SqlParameter("@NumberOfEmployees", objServiceDetail.NumberOfEmployees));
                cmd.Parameters.Add(new SqlParameter("@UnitRate", objServiceDetail.UnitRate));
                cmd.Parameters.Add(new SqlParameter("@Amount", objServiceDetail.Amount));
                cmd.Parameters.Add(new SqlParameter("@BasicRate", objServiceDetail.BasicRate));
                cmd.Parameters.Add(new SqlParameter("@DaRate", objServiceDetail.DaRate));
                cmd.Parameters.Add(new SqlParameter("@HraRate", objServiceDetail.HraRate));
                cmd.Parameters.Add(new SqlParameter("@OtherAllowance", objServiceDetail.OtherAllowance));
                cmd.Parameters.Add(new SqlParameter("@LeaveRate", objServiceDetail.LeaveRate));
                cmd.Parameters.Add(new SqlParameter("@BonusAmount", objServiceDetail.BonusAmount));
                // UserId travels with both insert and update. The DTO must have it set before
                // either call.
                cmd.Parameters.Add(new SqlParameter("@UserId", objServiceDetail.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                return;
            }
        }

        /// <summary>
        /// The affected-row count from ExecuteNonQueryAsync is discarded. This method itself
        /// therefore reports nothing about whether a row with that id existed, and only an error
        /// raised by the procedure or connection reaches the caller.
        /// </summary>
        public async Task DeleteWorkOrderServiceDetail(int serviceDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDetailsDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ServiceDetailId", serviceDetailId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                return;
            }

        }
    }
}
