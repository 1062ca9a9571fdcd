/*
 * Reads, creates, changes and removes work-order service settings in a SQL Server database by
 * calling stored procedures, opening a new connection for each call. The two read methods run the
 * same select procedure with different keys. One looks up by work order and type and maps the row
 * into a DTO that also carries head names, site and work-order fields. The other looks up by
 * service id and maps the row into the model used for editing. Insert and update pass the model's
 * settings as parameters and turn nulls into DBNull before running; delete sends only the service
 * id. Calls share no state beyond the connection string read at construction.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Repository behind IWorkOrderServiceRepository. Every public method is self-contained: it
    /// builds its own connection and command, runs one stored procedure, and disposes both before
    /// returning, so methods can be called in any order.
    /// </summary>
    public class WorkOrderServiceRepository : IWorkOrderServiceRepository
    {
        /// <summary>
        /// Set once in the constructor and reused by every method. Each method builds and disposes
        /// its own SqlConnection from it, so no connection outlives a single call.
        /// </summary>
        private readonly String? _connectionString;

        public WorkOrderServiceRepository(IConfiguration configuration)
        {
            // GetConnectionString reads the ConnectionStrings section of configuration; if no
            // DefaultConnection entry exists, the field holds null.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns the settings for one work order and work-order type. If the procedure yields no
        /// row, a new, unfilled DTO comes back rather than null. If it yields several rows, each is
        /// mapped in turn and only the last one read is returned.
        /// </summary>
        public async Task<WorkOrderServiceDto> GetWorkOrderService(int workOrderId, int workOrderTypeId)
        {
            // The using block closes and disposes the connection when the method leaves, including
            // when the query or the mapping throws.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceSelect", sql))
                {
                    // With StoredProcedure, the command text is taken as the procedure name and
                    // the parameters are bound to the procedure's parameters by name.
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the work-order and type keys are sent here. GetWorkOrderServiceDetails
                    // calls the same procedure with @ServiceId instead, so the procedure has to
                    // accept either set of keys.
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", workOrderTypeId));
                    // Created before the query runs so that the no-row case still returns an
                    // object; callers therefore cannot test for null to detect a missing service.
                    WorkOrderServiceDto response = new WorkOrderServiceDto();
                    // Opened only after the command is fully built. The connection must be open
                    // before ExecuteReaderAsync, which otherwise throws InvalidOperationException.
                    await sql.OpenAsync();

                    // The reader's using block ends inside the connection's, so the reader is
                    // closed before the connection it reads from.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // ReadAsync advances one row at a time and returns false when the rows run
                        // out; with zero rows the body never runs.
                        while (await reader.ReadAsync())
                        {
                            // Each pass replaces response. For example, two rows for the same work
                            // order and type would leave the second row's values in the result.
                            response = (MapToList(reader));
                        }
                    }
                    // Returned after the reader is disposed but while the connection is still
                    // open; the DTO holds plain values, so it stays usable after both are closed.
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps the reader's current row into one DTO without advancing the reader, so the caller
        /// must already have had ReadAsync return true. The indexer throws IndexOutOfRangeException
        /// for any named column missing from the result set. The plain int casts throw if the
        /// column is NULL. String fields go through ToString, which gives an empty string for
        /// DBNull, so a NULL text column arrives as "" and never as null.
        /// </summary>
        private WorkOrderServiceDto MapToList(SqlDataReader reader)
        {
            // Nullable fields test for DBNull first and then unbox. Unboxing does not convert, so
            // the column must come back as exactly the target CLR type; for example, a float
            // column read as decimal? throws InvalidCastException. For a row with PaidLeave NULL,
            // OvertimeRate 1.50 and PayType NULL, the result has PaidLeave null, OvertimeRate
            // 1.50m and PayType "".
            WorkOrderServiceDto temp = new WorkOrderServiceDto()
            {

                ServiceId = (int)reader["ServiceId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                PayType = reader["PayType"].ToString(),
                PaidLeave = (reader["PaidLeave"] != DBNull.Value) ? (int?)reader["PaidLeave"] : default(int?),
                LeaveHeadId = reader["LeaveHeadId"].ToString(),
                FestivalLeaveAndHoliday = (reader["FestivalLeaveAndHoliday"] != DBNull.Value) ? (int?)reader["FestivalLeaveAndHoliday"] : default(int?),
                HolidayHeadId = reader["HolidayHeadId"].ToString(),
                GrossEarningId = reader["GrossEarningId"].ToString(),
                OvertimePayType = reader["OvertimePayType"].ToString(),
                OvertimeHeadId = reader["OvertimeHeadId"].ToString(),
                OvertimeRate = (reader["OvertimeRate"] != DBNull.Value) ? (decimal?)reader["OvertimeRate"] : default(decimal?),
                WeeklyOffDay = reader["WeeklyOffDay"].ToString(),
                BonusActive = (reader["BonusActive"] != DBNull.Value) ? (bool?)reader["BonusActive"] : default(bool?),
                BonusRate = (reader["BonusRate"] != DBNull.Value) ? (decimal?)reader["BonusRate"] : default(decimal?),
                BonusHeadId = reader["BonusHeadId"].ToString(),
                BonusCapAmount = (reader["BonusCapAmount"] != DBNull.Value) ? (decimal?)reader["BonusCapAmount"] : default(decimal?),
                EmployeeLwf = (reader["EmployeeLwf"] != DBNull.Value) ? (decimal?)reader["EmployeeLwf"] : default(decimal?),
                EmployerLwf = (reader["EmployerLwf"] != DBNull.Value) ? (decimal?)reader["EmployerLwf"] : default(decimal?),
                RestRoom = (reader["RestRoom"] != DBNull.Value) ? (bool?)reader["RestRoom"] : default(bool?),
                DrinkingWater = (reader["DrinkingWater"] != DBNull.Value) ? (bool?)reader["DrinkingWater"] : default(bool?),
                Creches = (reader["Creches"] != DBNull.Value) ? (bool?)reader["Creches"] : default(bool?),
                FirstAid = (reader["FirstAid"] != DBNull.Value) ? (bool?)reader["FirstAid"] : default(bool?),
                PFChallan = (reader["PFChallan"] != DBNull.Value) ? (bool?)reader["PFChallan"] : default(bool?),
                ESIChallan = (reader["ESIChallan"] != DBNull.Value) ? (bool?)reader["ESIChallan"] : default(bool?),
                PTaxChallan = (reader["PTaxChallan"] != DBNull.Value) ? (bool?)reader["PTaxChallan"] : default(bool?),
                ServiceCharge = (reader["ServiceCharge"] != DBNull.Value) ? (decimal?)reader["ServiceCharge"] : default(decimal?),
                SpecialAllowance = (reader["SpecialAllowance"] != DBNull.Value) ? (decimal?)reader["SpecialAllowance"] : default(decimal?),
                ConveyanceAmount = (reader["ConveyanceAmount"] != DBNull.Value) ? (decimal?)reader["ConveyanceAmount"] : default(decimal?),
                GroomingAllowance = (reader["GroomingAllowance"] != DBNull.Value) ? (decimal?)reader["GroomingAllowance"] : default(decimal?),
                WelfareAllowance = (reader["WelfareAllowance"] != DBNull.Value) ? (decimal?)reader["WelfareAllowance"] : default(decimal?),
                EducationAllowance = (reader["EducationAllowance"] != DBNull.Value) ? (decimal?)reader["EducationAllowance"] : default(decimal?),
                EmployeePfRate = (reader["EmployeePfRate"] != DBNull.Value) ? (decimal?)reader["EmployeePfRate"] : default(decimal?),
                EmployeePfHeadId = reader["EmployeePfHeadId"].ToString(),
                EmployeeEsicRate = (reader["EmployeeEsicRate"] != DBNull.Value) ? (decimal?)reader["EmployeeEsicRate"] : default(decimal?),
                EmployeeEsicHeadId = reader["EmployeeEsicHeadId"].ToString(),
                EmployerPfRate = (reader["EmployerPfRate"] != DBNull.Value) ? (decimal?)reader["EmployerPfRate"] : default(decimal?),
                EmployerPfHeadId = reader["EmployerPfHeadId"].ToString(),
                EmployerEsicRate = (reader["EmployerEsicRate"] != DBNull.Value) ? (decimal?)reader["EmployerEsicRate"] : default(decimal?),
                EmployerEsicHeadId = reader["EmployerEsicHeadId"].ToString(),
                Uniform = (reader["Uniform"] != DBNull.Value) ? (decimal?)reader["Uniform"] : default(decimal?),
                GrossEarningHead = reader["GrossEarningHead"].ToString(),
                OvertimeHead = reader["OvertimeHead"].ToString(),
                BonusHead = reader["BonusHead"].ToString(),
                EmployeePfHead = reader["EmployeePfHead"].ToString(),
                EmployeeEsicHead = reader["EmployeeEsicHead"].ToString(),
                EmployerPfHead = reader["EmployerPfHead"].ToString(),
                EmployerEsicHead = reader["EmployerEsicHead"].ToString(),
                LeaveHead = reader["LeaveHead"].ToString(),
                HolidayHead = reader["HolidayHead"].ToString(),
                LeavePayType = reader["LeavePayType"].ToString(),
                BonusPayType = reader["BonusPayType"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                MinimumWage = (reader["MinimumWage"] != DBNull.Value) ? (decimal?)reader["MinimumWage"] : default(decimal?),
                BonusSession = reader["BonusSession"].ToString(),
                BonusFrom = (reader["BonusFrom"] != DBNull.Value) ? (DateTime?)reader["BonusFrom"] : default(DateTime?),
                BonusTo = (reader["BonusTo"] != DBNull.Value) ? (DateTime?)reader["BonusTo"] : default(DateTime?),
                WorkOrderToDate = (reader["WorkOrderToDate"] != DBNull.Value) ? (DateTime?)reader["WorkOrderToDate"] : default(DateTime?),
            };


            // Beyond what MapToDetail reads, this DTO also needs the head-name columns,
            // WorkOrderNo, SiteName, MinimumWage and WorkOrderToDate in the result set.
            return temp;
        }

        /// <summary>
        /// Returns the editable settings for one service row, found by its id. As in
        /// GetWorkOrderService, no row gives a new, unfilled model, and several rows leave the last
        /// one read.
        /// </summary>
        public async Task<WorkOrderServiceModel> GetWorkOrderServiceDetails(int serviceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // This is the same procedure as the work-order lookup; only the parameters differ.
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @ServiceId is sent. The work-order and type keys are left out, so the
                    // procedure picks its rows by service id alone.
                    cmd.Parameters.Add(new SqlParameter("@ServiceId", serviceId));
                    // Constructed up front so that a missing service id still returns a non-null
                    // model.
                    WorkOrderServiceModel response = new WorkOrderServiceModel();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // The loop stops when ReadAsync returns false. The reader is then disposed
                        // before the connection.
                        while (await reader.ReadAsync())
                        {
                            // Each row read overwrites the previous response.
                            response = (MapToDetail(reader));
                        }
                    }
                    // The model returned here is the shape InsertWorkOrderService and
                    // UpdateWorkOrderService take, so a caller can read, edit and write back the
                    // same object.
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps the current row into the editable model. It reads fewer columns than MapToList: no
        /// head names, WorkOrderNo, SiteName, MinimumWage or WorkOrderToDate. A result set for the
        /// service-id lookup therefore needs only the columns named here; extra columns are
        /// ignored. The null rules match MapToList: plain int casts throw on NULL, ToString turns
        /// NULL into "", and the nullable casts need the exact CLR type.
        /// </summary>
        private WorkOrderServiceModel MapToDetail(SqlDataReader reader)
        {

            // For example, a row with BonusActive NULL, BonusRate 8.33 and BonusFrom NULL gives
            // BonusActive null, BonusRate 8.33m and BonusFrom null. UserId is not read, so it
            // keeps whatever the model's constructor gives it.
            WorkOrderServiceModel temp = new WorkOrderServiceModel()
            {

                ServiceId = (int)reader["ServiceId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                PayType = reader["PayType"].ToString(),
                PaidLeave = (reader["PaidLeave"] != DBNull.Value) ? (int?)reader["PaidLeave"] : default(int?),
                LeaveHeadId = reader["LeaveHeadId"].ToString(),
                FestivalLeaveAndHoliday = (reader["FestivalLeaveAndHoliday"] != DBNull.Value) ? (int?)reader["FestivalLeaveAndHoliday"] : default(int?),
                HolidayHeadId = reader["HolidayHeadId"].ToString(),
                GrossEarningId = reader["GrossEarningId"].ToString(),
                OvertimePayType = reader["OvertimePayType"].ToString(),
                OvertimeHeadId = reader["OvertimeHeadId"].ToString(),
                OvertimeRate = (reader["OvertimeRate"] != DBNull.Value) ? (decimal?)reader["OvertimeRate"] : default(decimal?),
                WeeklyOffDay = reader["WeeklyOffDay"].ToString(),
                BonusActive = (reader["BonusActive"] != DBNull.Value) ? (bool?)reader["BonusActive"] : default(bool?),
                BonusRate = (reader["BonusRate"] != DBNull.Value) ? (decimal?)reader["BonusRate"] : default(decimal?),
                BonusHeadId = reader["BonusHeadId"].ToString(),
                BonusCapAmount = (reader["BonusCapAmount"] != DBNull.Value) ? (decimal?)reader["BonusCapAmount"] : default(decimal?),
                EmployeeLwf = (reader["EmployeeLwf"] != DBNull.Value) ? (decimal?)reader["EmployeeLwf"] : default(decimal?),
                EmployerLwf = (reader["EmployerLwf"] != DBNull.Value) ? (decimal?)reader["EmployerLwf"] : default(decimal?),
                RestRoom = (reader["RestRoom"] != DBNull.Value) ? (bool?)reader["RestRoom"] : default(bool?),
                DrinkingWater = (reader["DrinkingWater"] != DBNull.Value) ? (bool?)reader["DrinkingWater"] : default(bool?),
                Creches = (reader["Creches"] != DBNull.Value) ? (bool?)reader["Creches"] : default(bool?),
                FirstAid = (reader["FirstAid"] != DBNull.Value) ? (bool?)reader["FirstAid"] : default(bool?),
                PFChallan = (reader["PFChallan"] != DBNull.Value) ? (bool?)reader["PFChallan"] : default(bool?),
                ESIChallan = (reader["ESIChallan"] != DBNull.Value) ? (bool?)reader["ESIChallan"] : default(bool?),
                PTaxChallan = (reader["PTaxChallan"] != DBNull.Value) ? (bool?)reader["PTaxChallan"] : default(bool?),
                ServiceCharge = (reader["ServiceCharge"] != DBNull.Value) ? (decimal?)reader["ServiceCharge"] : default(decimal?),
                SpecialAllowance = (reader["SpecialAllowance"] != DBNull.Value) ? (decimal?)reader["SpecialAllowance"] : default(decimal?),
                ConveyanceAmount = (reader["ConveyanceAmount"] != DBNull.Value) ? (decimal?)reader["ConveyanceAmount"] : default(decimal?),
                GroomingAllowance = (reader["GroomingAllowance"] != DBNull.Value) ? (decimal?)reader["GroomingAllowance"] : default(decimal?),
                WelfareAllowance = (reader["WelfareAllowance"] != DBNull.Value) ? (decimal?)reader["WelfareAllowance"] : default(decimal?),
                EducationAllowance = (reader["EducationAllowance"] != DBNull.Value) ? (decimal?)reader["EducationAllowance"] : default(decimal?),
                EmployeePfRate = (reader["EmployeePfRate"] != DBNull.Value) ? (decimal?)reader["EmployeePfRate"] : default(decimal?),
                EmployeePfHeadId = reader["EmployeePfHeadId"].ToString(),
                EmployeeEsicRate = (reader["EmployeeEsicRate"] != DBNull.Value) ? (decimal?)reader["EmployeeEsicRate"] : default(decimal?),
                EmployeeEsicHeadId = reader["EmployeeEsicHeadId"].ToString(),
                EmployerPfRate = (reader["EmployerPfRate"] != DBNull.Value) ? (decimal?)reader["EmployerPfRate"] : default(decimal?),
                EmployerPfHeadId = reader["EmployerPfHeadId"].ToString(),
                EmployerEsicRate = (reader["EmployerEsicRate"] != DBNull.Value) ? (decimal?)reader["EmployerEsicRate"] : default(decimal?),
                EmployerEsicHeadId = reader["EmployerEsicHeadId"].ToString(),
                Uniform = (reader["Uniform"] != DBNull.Value) ? (decimal?)reader["Uniform"] : default(decimal?),
                LeavePayType = reader["LeavePayType"].ToString(),
                BonusPayType = reader["BonusPayType"].ToString(),
                BonusSession = reader["BonusSession"].ToString(),
                BonusFrom = (reader["BonusFrom"] != DBNull.Value) ? (DateTime?)reader["BonusFrom"] : default(DateTime?),
                BonusTo = (reader["BonusTo"] != DBNull.Value) ? (DateTime?)reader["BonusTo"] : default(DateTime?),
            };


            return temp;
        }


        public async Task InsertWorkOrderService(WorkOrderServiceModel objWorkOrderService)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Runs the insert procedure; the command's parameter list must hold every
                // parameter it requires before it is run.
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SqlParameter(string, object) infers the SQL type from the runtime value.
                    // Parameters bind by name, so their order in this list does not matter to the
                    // procedure.
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objWorkOrderService.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrderService.WorkOrderTypeId));
                    cmd.Parameters.Add(new SqlParameter("@PayType", objWorkOrderService.PayType));
                    cmd.Parameters.Add(new SqlParameter("@PaidLeave", objWorkOrderService.PaidLeave));
                    cmd.Parameters.Add(new SqlParameter("@LeaveHeadId", objWorkOrderService.LeaveHeadId));
                    cmd.Parameters.Add(new SqlParameter("@FestivalLeaveAndHoliday", objWorkOrderService.FestivalLeaveAndHoliday));
                    cmd.Parameters.Add(new SqlParameter("@HolidayHeadId", objWorkOrderService.HolidayHeadId));
                    cmd.Parameters.Add(new SqlParameter("@GrossEarningId", objWorkOrderService.GrossEarningId));
                    cmd.Parameters.Add(new SqlParameter("@OvertimePayType", objWorkOrderService.OvertimePayType));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeHeadId", objWorkOrderService.OvertimeHeadId));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeRate", objWorkOrderService.OvertimeRate));
                    cmd.Parameters.Add(new SqlParameter("@WeeklyOffDay", objWorkOrderService.WeeklyOffDay));
                    cmd.Parameters.Add(new SqlParameter("@BonusActive", objWorkOrderService.BonusActive));
                    cmd.Parameters.Add(new SqlParameter("@BonusRate", objWorkOrderService.BonusRate));
                    cmd.Parameters.Add(new SqlParameter("@BonusHeadId", objWorkOrderService.BonusHeadId));
                    cmd.Parameters.Add(new SqlParameter("@BonusCapAmount", objWorkOrderService.BonusCapAmount));
                    cmd.Parameters.Add(new SqlParameter("@BonusPayType", objWorkOrderService.BonusPayType));
                    cmd.Parameters.Add(new SqlParameter("@BonusSession", objWorkOrderService.BonusSession));
                    cmd.Parameters.Add(new SqlParameter("@BonusFrom", objWorkOrderService.BonusFrom));
                    cmd.Parameters.Add(new SqlParameter("@BonusTo", objWorkOrderService.BonusTo));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLwf", objWorkOrderService.EmployeeLwf));
                    cmd.Parameters.Add(new SqlParameter("@EmployerLwf", objWorkOrderService.EmployerLwf));
                    cmd.Parameters.Add(new SqlParameter("@RestRoom", objWorkOrderService.RestRoom));
                    cmd.Parameters.Add(new SqlParameter("@DrinkingWater", objWorkOrderService.DrinkingWater));
                    cmd.Parameters.Add(new SqlParameter("@Creches", objWorkOrderService.Creches));
                    cmd.Parameters.Add(new SqlParameter("@FirstAid", objWorkOrderService.FirstAid));
                    cmd.Parameters.Add(new SqlParameter("@PFChallan", objWorkOrderService.PFChallan));
                    cmd.Parameters.Add(new SqlParameter("@ESIChallan", objWorkOrderService.ESIChallan));
                    cmd.Parameters.Add(new SqlParameter("@PTaxChallan", objWorkOrderService.PTaxChallan));
                    cmd.Parameters.Add(new SqlParameter("@ServiceCharge", objWorkOrderService.ServiceCharge));
                    cmd.Parameters.Add(new SqlParameter("@SpecialAllowance", objWorkOrderService.SpecialAllowance));
                    cmd.Parameters.Add(new SqlParameter("@ConveyanceAmount", objWorkOrderService.ConveyanceAmount));
                    cmd.Parameters.Add(new SqlParameter("@GroomingAllowance", objWorkOrderService.GroomingAllowance));
                    cmd.Parameters.Add(new SqlParameter("@WelfareAllowance ", objWorkOrderService.WelfareAllowance));
                    cmd.Parameters.Add(new SqlParameter("@EducationAllowance", objWorkOrderService.EducationAllowance));
                    cmd.Parameters.Add(new SqlParameter("@EmployeePfRate", objWorkOrderService.EmployeePfRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeePfHeadId", objWorkOrderService.EmployeePfHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeEsicRate", objWorkOrderService.EmployeeEsicRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeEsicHeadId", objWorkOrderService.EmployeeEsicHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployerPfRate", objWorkOrderService.EmployerPfRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployerPfHeadId", objWorkOrderService.EmployerPfHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployerEsicRate", objWorkOrderService.EmployerEsicRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployerEsicHeadId", objWorkOrderService.EmployerEsicHeadId));
                    cmd.Parameters.Add(new SqlParameter("@Uniform", objWorkOrderService.Uniform));
                    cmd.Parameters.Add(new SqlParameter("@LeavePayType", objWorkOrderService.LeavePayType));
                    // UserId is sent on insert and update but is read by neither mapper, so it
                    // does not appear in what the read methods return.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrderService.UserId));
                    // A parameter whose Value is null is treated by ADO.NET as not supplied, so
                    // the procedure would use its default or fail if the parameter has none.
                    // Setting DBNull sends an actual SQL NULL. For example, a null PaidLeave
                    // becomes @PaidLeave = NULL. This loop must run after every Add, because a
                    // parameter added after it would not be converted.
                    foreach (SqlParameter p in cmd.Parameters) { if (p.Value == null) p.Value = DBNull.Value; }


                    // Opening after the parameters are built keeps the connection open only for
                    // the execution; the using block closes it right after.
                    await sql.OpenAsync();
                    // The affected-row count that ExecuteNonQueryAsync returns is discarded, so a
                    // call that inserts nothing still completes without error unless the procedure
                    // raises one.
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Overwrites an existing service row, identified by the model's ServiceId, with the
        /// model's values. WorkOrderId and WorkOrderTypeId are not sent, so this method cannot move
        /// a service to another work order. Null values are converted to DBNull, so a property left
        /// null clears the matching column rather than keeping its old value, unless the procedure
        /// handles NULL itself.
        /// </summary>
        public async Task UpdateWorkOrderService(WorkOrderServiceModel objWorkOrderService)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Runs the update procedure; its parameter set differs from the insert's only at
                // the start, with @ServiceId in place of the work-order and type keys.
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This is the row key. If no row has this ServiceId, the affected-row count is
                    // discarded and nothing here reports it.
                    cmd.Parameters.Add(new SqlParameter("@ServiceId", objWorkOrderService.ServiceId));
                    cmd.Parameters.Add(new SqlParameter("@PayType", objWorkOrderService.PayType));
                    cmd.Parameters.Add(new SqlParameter("@PaidLeave", objWorkOrderService.PaidLeave));
                    cmd.Parameters.Add(new SqlParameter("@LeaveHeadId", objWorkOrderService.LeaveHeadId));
                    cmd.Parameters.Add(new SqlParameter("@FestivalLeaveAndHoliday", objWorkOrderService.FestivalLeaveAndHoliday));
                    cmd.Parameters.Add(new SqlParameter("@HolidayHeadId", objWorkOrderService.HolidayHeadId));
                    cmd.Parameters.Add(new SqlParameter("@GrossEarningId", objWorkOrderService.GrossEarningId));
                    cmd.Parameters.Add(new SqlParameter("@OvertimePayType", objWorkOrderService.OvertimePayType));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeHeadId", objWorkOrderService.OvertimeHeadId));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeRate", objWorkOrderService.OvertimeRate));
                    cmd.Parameters.Add(new SqlParameter("@WeeklyOffDay", objWorkOrderService.WeeklyOffDay));
                    cmd.Parameters.Add(new SqlParameter("@BonusActive", objWorkOrderService.BonusActive));
                    cmd.Parameters.Add(new SqlParameter("@BonusRate", objWorkOrderService.BonusRate));
                    cmd.Parameters.Add(new SqlParameter("@BonusHeadId", objWorkOrderService.BonusHeadId));
                    cmd.Parameters.Add(new SqlParameter("@BonusCapAmount", objWorkOrderService.BonusCapAmount));
                    cmd.Parameters.Add(new SqlParameter("@BonusPayType", objWorkOrderService.BonusPayType));
                    cmd.Parameters.Add(new SqlParameter("@BonusSession", objWorkOrderService.BonusSession));
                    cmd.Parameters.Add(new SqlParameter("@BonusFrom", objWorkOrderService.BonusFrom));
                    cmd.Parameters.Add(new SqlParameter("@BonusTo", objWorkOrderService.BonusTo));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLwf", objWorkOrderService.EmployeeLwf));
                    cmd.Parameters.Add(new SqlParameter("@EmployerLwf", objWorkOrderService.EmployerLwf));
                    cmd.Parameters.Add(new SqlParameter("@RestRoom", objWorkOrderService.RestRoom));
                    cmd.Parameters.Add(new SqlParameter("@DrinkingWater", objWorkOrderService.DrinkingWater));
                    cmd.Parameters.Add(new SqlParameter("@Creches", objWorkOrderService.Creches));
                    cmd.Parameters.Add(new SqlParameter("@FirstAid", objWorkOrderService.FirstAid));
                    cmd.Parameters.Add(new SqlParameter("@PFChallan", objWorkOrderService.PFChallan));
                    cmd.Parameters.Add(new SqlParameter("@ESIChallan", objWorkOrderService.ESIChallan));
                    cmd.Parameters.Add(new SqlParameter("@PTaxChallan", objWorkOrderService.PTaxChallan));
                    cmd.Parameters.Add(new SqlParameter("@ServiceCharge", objWorkOrderService.ServiceCharge));
                    cmd.Parameters.Add(new SqlParameter("@SpecialAllowance", objWorkOrderService.SpecialAllowance));
                    cmd.Parameters.Add(new SqlParameter("@ConveyanceAmount", objWorkOrderService.ConveyanceAmount));
                    cmd.Parameters.Add(new SqlParameter("@GroomingAllowance", objWorkOrderService.GroomingAllowance));
                    cmd.Parameters.Add(new SqlParameter("@WelfareAllowance ", objWorkOrderService.WelfareAllowance));
                    cmd.Parameters.Add(new SqlParameter("@EducationAllowance", objWorkOrderService.EducationAllowance));
                    cmd.Parameters.Add(new SqlParameter("@EmployeePfRate", objWorkOrderService.EmployeePfRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeePfHeadId", objWorkOrderService.EmployeePfHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeEsicRate", objWorkOrderService.EmployeeEsicRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeEsicHeadId", objWorkOrderService.EmployeeEsicHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployerPfRate", objWorkOrderService.EmployerPfRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployerPfHeadId", objWorkOrderService.EmployerPfHeadId));
                    cmd.Parameters.Add(new SqlParameter("@EmployerEsicRate", objWorkOrderService.EmployerEsicRate));
                    cmd.Parameters.Add(new SqlParameter("@EmployerEsicHeadId", objWorkOrderService.EmployerEsicHeadId));
                    cmd.Parameters.Add(new SqlParameter("@Uniform", objWorkOrderService.Uniform));
                    cmd.Parameters.Add(new SqlParameter("@LeavePayType", objWorkOrderService.LeavePayType));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrderService.UserId));
                    // Same conversion as in the insert: every parameter still null after the Add
                    // calls is set to DBNull so it reaches the procedure as SQL NULL instead of
                    // being treated as missing.
                    foreach (SqlParameter p in cmd.Parameters) { if (p.Value == null) p.Value = DBNull.Value; }
                    // The connection is opened only after the null conversion, so the command is
                    // complete before any database work starts.
                    await sql.OpenAsync();
                    // The row count is ignored here too; success means only that the procedure ran
                    // without raising an error.
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes one service row by its id. The only parameter is an int, which cannot be null,
        /// so no DBNull conversion is needed.
        /// </summary>
        public async Task DeleteWorkOrderService(int serviceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderServiceDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure alone decides what the id matches; nothing here checks first
                    // whether the row exists.
                    cmd.Parameters.Add(new SqlParameter("@ServiceId", serviceId));

                    await sql.OpenAsync();
                    // Since the affected-row count is ignored, deleting an id that matches no row
                    // completes quietly unless the procedure raises an error.
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }



    }

}
