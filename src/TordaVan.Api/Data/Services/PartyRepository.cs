/*
 * Wraps SQL Server stored procedures for reading, inserting, updating and deleting party records,
 * and maps result rows to DTOs and view models. Each public method opens its own SqlConnection
 * from the configured connection string, builds a stored-procedure command with named parameters,
 * runs it, and disposes connection, command and reader before returning. Readers are drained into
 * objects inside the using blocks, so callers never hold an open connection. The only shared state
 * is the read-only connection string. The private map helpers index columns by name, so each
 * stored procedure must return every column its helper reads.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Each call is self-contained and keeps no per-request state, so one instance can serve
    /// concurrent calls; pooling of the underlying connections is left to SqlClient.
    /// </summary>
    public class PartyRepository : IPartyRepository
    {
        /// <summary>
        /// Set once in the constructor and reused by every method to create a fresh connection per
        /// call.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Reads the "DefaultConnection" entry from configuration; no check is made here, so a
        /// missing entry only surfaces when a method first tries to open a connection.
        /// </summary>
        public PartyRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<List<PartyDto>> GetAll()
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartySelect", sql))
            {
                // Without StoredProcedure the text would be sent as a plain batch, and the named
                // parameters on the other methods would not bind as procedure arguments.
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                var response = new List<PartyDto>();
                // The connection is opened only after the command is fully built. If opening or
                // executing throws, the exception propagates and the using blocks still dispose
                // the connection.
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    // Every row is mapped while the reader is open. The list is complete before
                    // the reader and connection close, so the returned data is not tied to the
                    // connection.
                    while (await reader.ReadAsync())
                    {
                        response.Add(MapToValue(reader));
                    }
                }
                return response;
            }
        }
        /// <summary>
        /// Maps the list-view shape of a row, including display names such as SectorName, ZoneName,
        /// CompanyName and SubZoneName, and BankCount. Nullable integer columns are tested against
        /// DBNull before casting. Non-nullable ones use a direct cast that throws
        /// InvalidCastException if the column is NULL or is not an int. String columns use
        /// ToString, so a NULL value becomes an empty string rather than null.
        /// </summary>
        private PartyDto MapToValue(SqlDataReader reader)
        {
            // A column name absent from the result set makes the reader indexer throw, so renaming
            // a column in udspPartySelect means changing it here too.
            var party = new PartyDto()
            {
                PartyId = (int)reader["PartyId"],
                PartyCode = reader["PartyCode"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                PartyType = reader["PartyType"].ToString(),
                CompanyId = reader["CompanyId"] == DBNull.Value ? null : (int?)reader["CompanyId"],
                SectorId = reader["SectorId"] == DBNull.Value ? null : (int?)reader["SectorId"],
                SectorName = reader["SectorName"].ToString(),
                ZoneId = reader["ZoneId"] == DBNull.Value ? null : (int?)reader["ZoneId"],
                SubZoneId = reader["SubZoneId"] == DBNull.Value ? null : (int?)reader["SubZoneId"],
                ZoneName = reader["ZoneName"].ToString(),
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                DistrictId = (int)reader["DistrictId"],
                CityId = (int)reader["CityId"],
                AreaId = (int)reader["AreaId"],
                Pincode = (int)reader["Pincode"],
                GstiNumber = reader["GstiNumber"].ToString(),
                PanNumber = reader["PanNumber"].ToString(),
                UdyogAadhaarNo = reader["UdyogAadhaarNo"].ToString(),
                CinNumber = reader["CinNumber"].ToString(),
                EmailId1 = reader["EmailId1"].ToString(),
                EmailId2 = reader["EmailId2"].ToString(),
                ContactNo1 = reader["ContactNo1"].ToString(),
                ContactNo2 = reader["ContactNo2"].ToString(),
                ContactPerson1 = reader["ContactPerson1"].ToString(),
                ContactPerson2 = reader["ContactPerson2"].ToString(),
                Designation1 = reader["Designation1"].ToString(),
                Designation2 = reader["Designation2"].ToString(),
                CreditLimit = reader["CreditLimit"] == DBNull.Value ? null : (int?)reader["CreditLimit"],
                CreditDays = reader["CreditDays"] == DBNull.Value ? null : (int?)reader["CreditDays"],
                DistrictName = reader["DistrictName"].ToString(),
                Operational = (bool)reader["Operational"],
                BankCount = (int)reader["BankCount"],
                AreaName = reader["AreaName"].ToString(),
                CityName = reader["CityName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                SubZoneName = reader["SubZoneName"].ToString()
            };
            return party;
        }
        public async Task<PartyDto> GetPartyDetails(int partyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartySelect", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // This parameter is the only difference from the GetAll call.
                cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                // Starts as an empty DTO, so an unknown id yields a PartyDto with default values
                // instead of null. Callers cannot tell a missing party from a real one by a null
                // check.
                var response = new PartyDto();
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    // Each row overwrites response, so if the procedure returns several rows, the
                    // last one wins. For example, three rows with PartyIds 7, 8 and 9 would return
                    // the DTO for 9.
                    while (await reader.ReadAsync())
                    {
                        response = MapToDetail(reader);
                    }
                }
                return response;
            }
        }
        /// <summary>
        /// Maps the detail shape of a row. Compared with MapToValue, it leaves out SectorName,
        /// ZoneName, SubZoneName, CompanyName and BankCount, and adds CountryId and StateId, which
        /// are cast directly to int and so must be non-NULL.
        /// </summary>
        private PartyDto MapToDetail(SqlDataReader reader)
        {
            // The NULL handling matches MapToValue: DBNull checks for nullable ints, direct casts
            // for required ints and bools, and ToString for text.
            var party = new PartyDto()
            {
                PartyId = (int)reader["PartyId"],
                PartyCode = reader["PartyCode"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                PartyType = reader["PartyType"].ToString(),
                CompanyId = reader["CompanyId"] == DBNull.Value ? null : (int?)reader["CompanyId"],
                SectorId = reader["SectorId"] == DBNull.Value ? null : (int?)reader["SectorId"],
                ZoneId = reader["ZoneId"] == DBNull.Value ? null : (int?)reader["ZoneId"],
                SubZoneId = reader["SubZoneId"] == DBNull.Value ? null : (int?)reader["SubZoneId"],
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                DistrictId = (int)reader["DistrictId"],
                CityId = (int)reader["CityId"],
                AreaId = (int)reader["AreaId"],
                Pincode = (int)reader["Pincode"],
                GstiNumber = reader["GstiNumber"].ToString(),
                PanNumber = reader["PanNumber"].ToString(),
                UdyogAadhaarNo = reader["UdyogAadhaarNo"].ToString(),
                CinNumber = reader["CinNumber"].ToString(),
                EmailId1 = reader["EmailId1"].ToString(),
                EmailId2 = reader["EmailId2"].ToString(),
                ContactNo1 = reader["ContactNo1"].ToString(),
                ContactNo2 = reader["ContactNo2"].ToString(),
                ContactPerson1 = reader["ContactPerson1"].ToString(),
                ContactPerson2 = reader["ContactPerson2"].ToString(),
                Designation1 = reader["Designation1"].ToString(),
                Designation2 = reader["Designation2"].ToString(),
                CreditLimit = reader["CreditLimit"] == DBNull.Value ? null : (int?)reader["CreditLimit"],
                CreditDays = reader["CreditDays"] == DBNull.Value ? null : (int?)reader["CreditDays"],
                DistrictName = reader["DistrictName"].ToString(),
                Operational = (bool)reader["Operational"],
                AreaName = reader["AreaName"].ToString(),
                CityName = reader["CityName"].ToString(),
                CountryId = (int)reader["CountryId"],
                StateId = (int)reader["StateId"]
            };
            return party;
        }
        /// <summary>
        /// Sends the new party's fields to udspPartyInsert and returns nothing. No new id or row
        /// count is read back, so callers must query again to see the stored record.
        /// </summary>
        public async Task InsertParty(PartyModel objParty)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartyInsert", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Parameters are added by name, so their order here does not need to match the
                // procedure's declared order, but each name must match a procedure parameter.
                cmd.Parameters.Add(new SqlParameter("@PartyCode", objParty.PartyCode));
                cmd.Parameters.Add(new SqlParameter("@PartyName", objParty.PartyName));
                cmd.Parameters.Add(new SqlParameter("@PartyType", objParty.PartyType));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objParty.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@SectorId", objParty.SectorId));
                cmd.Parameters.Add(new SqlParameter("@ZoneId", objParty.ZoneId));
                cmd.Parameters.Add(new SqlParameter("@SubZoneId", objParty.SubZoneId));
                cmd.Parameters.Add(new SqlParameter("@Address1", objParty.Address1));
                cmd.Parameters.Add(new SqlParameter("@Address2", objParty.Address2));
                cmd.Parameters.Add(new SqlParameter("@PostOffice", objParty.PostOffice));
                cmd.Parameters.Add(new SqlParameter("@PoliceStation", objParty.PoliceStation));
                cmd.Parameters.Add(new SqlParameter("@DistrictId", objParty.DistrictId));
                cmd.Parameters.Add(new SqlParameter("@CityId", objParty.CityId));
                cmd.Parameters.Add(new SqlParameter("@AreaId", objParty.AreaId));
                cmd.Parameters.Add(new SqlParameter("@Pincode", objParty.Pincode));
                cmd.Parameters.Add(new SqlParameter("@GstiNumber", objParty.GstiNumber));
                cmd.Parameters.Add(new SqlParameter("@PanNumber", objParty.PanNumber));
                cmd.Parameters.Add(new SqlParameter("@UdyogAadhaarNo", objParty.UdyogAadhaarNo));
                cmd.Parameters.Add(new SqlParameter("@CinNumber", objParty.CinNumber));
                cmd.Parameters.Add(new SqlParameter("@EmailId1", objParty.EmailId1));
                cmd.Parameters.Add(new SqlParameter("@EmailId2", objParty.EmailId2));
                cmd.Parameters.Add(new SqlParameter("@ContactNo1", objParty.ContactNo1));
                cmd.Parameters.Add(new SqlParameter("@ContactNo2", objParty.ContactNo2));
                cmd.Parameters.Add(new SqlParameter("@ContactPerson1", objParty.ContactPerson1));
                cmd.Parameters.Add(new SqlParameter("@ContactPerson2", objParty.ContactPerson2));
                cmd.Parameters.Add(new SqlParameter("@Designation1", objParty.Designation1));
                cmd.Parameters.Add(new SqlParameter("@Designation2", objParty.Designation2));
                cmd.Parameters.Add(new SqlParameter("@CreditLimit", objParty.CreditLimit));
                cmd.Parameters.Add(new SqlParameter("@CreditDays", objParty.CreditDays));
                // UserId comes from the model. It is passed alongside the party fields. Unlike
                // UpdateParty, no @Operational or @PartyId is sent.
                cmd.Parameters.Add(new SqlParameter("@UserId", objParty.UserId));

                // ExecuteNonQueryAsync ignores any result set. A failure inside the procedure that
                // raises an error surfaces here as a SqlException.
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        /// <summary>
        /// Sends the full editable field set to udspPartyUpdate, keyed by objParty.PartyId. The
        /// affected-row count from ExecuteNonQueryAsync is discarded, so updating an id that does
        /// not exist raises nothing here.
        /// </summary>
        public async Task UpdateParty(PartyModel objParty)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartyUpdate", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The key that selects the row. It heads the list, but binding is by name.
                cmd.Parameters.Add(new SqlParameter("@PartyId", objParty.PartyId));
                cmd.Parameters.Add(new SqlParameter("@PartyCode", objParty.PartyCode));
                cmd.Parameters.Add(new SqlParameter("@PartyName", objParty.PartyName));
                cmd.Parameters.Add(new SqlParameter("@PartyType", objParty.PartyType));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objParty.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@SectorId", objParty.SectorId));
                cmd.Parameters.Add(new SqlParameter("@ZoneId", objParty.ZoneId));
                cmd.Parameters.Add(new SqlParameter("@SubZoneId", objParty.SubZoneId));
                cmd.Parameters.Add(new SqlParameter("@Address1", objParty.Address1));
                cmd.Parameters.Add(new SqlParameter("@Address2", objParty.Address2));
                cmd.Parameters.Add(new SqlParameter("@PostOffice", objParty.PostOffice));
                cmd.Parameters.Add(new SqlParameter("@PoliceStation", objParty.PoliceStation));
                cmd.Parameters.Add(new SqlParameter("@DistrictId", objParty.DistrictId));
                cmd.Parameters.Add(new SqlParameter("@CityId", objParty.CityId));
                cmd.Parameters.Add(new SqlParameter("@AreaId", objParty.AreaId));
                cmd.Parameters.Add(new SqlParameter("@Pincode", objParty.Pincode));
                cmd.Parameters.Add(new SqlParameter("@GstiNumber", objParty.GstiNumber));
                cmd.Parameters.Add(new SqlParameter("@PanNumber", objParty.PanNumber));
                cmd.Parameters.Add(new SqlParameter("@UdyogAadhaarNo", objParty.UdyogAadhaarNo));
                cmd.Parameters.Add(new SqlParameter("@CinNumber", objParty.CinNumber));
                cmd.Parameters.Add(new SqlParameter("@EmailId1", objParty.EmailId1));
                cmd.Parameters.Add(new SqlParameter("@EmailId2", objParty.EmailId2));
                cmd.Parameters.Add(new SqlParameter("@ContactNo1", objParty.ContactNo1));
                cmd.Parameters.Add(new SqlParameter("@ContactNo2", objParty.ContactNo2));
                cmd.Parameters.Add(new SqlParameter("@ContactPerson1", objParty.ContactPerson1));
                cmd.Parameters.Add(new SqlParameter("@ContactPerson2", objParty.ContactPerson2));
                cmd.Parameters.Add(new SqlParameter("@Designation1", objParty.Designation1));
                cmd.Parameters.Add(new SqlParameter("@Designation2", objParty.Designation2));
                cmd.Parameters.Add(new SqlParameter("@CreditLimit", objParty.CreditLimit));
                cmd.Parameters.Add(new SqlParameter("@CreditDays", objParty.CreditDays));
                // Operational is passed only on update, so this is the only method in the class
                // that sends it to the database.
                cmd.Parameters.Add(new SqlParameter("@Operational", objParty.Operational));
                cmd.Parameters.Add(new SqlParameter("@UserId", objParty.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        /// <summary>
        /// Calls udspPartyDelete with the given id. Like the other writes, it returns no indication
        /// of whether a row was removed.
        /// </summary>
        public async Task DeleteParty(int id)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartyDelete", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PartyId", id));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        /// <summary>
        /// Returns the lightweight PartyDropdownModel list from udspPartyDdlSelect, filtered by the
        /// party type and company passed in. Any filtering or sorting happens inside the procedure.
        /// An empty result gives an empty list.
        /// </summary>
        public async Task<List<PartyDropdownModel>> GetPartyForDdl(string partyType, int companyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartyDdlSelect", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PartyType", partyType));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                // The list is built inside the using scope and returned only after the reader has
                // been fully read.
                var response = new List<PartyDropdownModel>();
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        response.Add(MapValueForDdl(reader));
                    }
                }
                return response;
            }
        }
        /// <summary>
        /// Reads only PartyId, PartyName and PartyType. It is shared by both dropdown methods, so
        /// both procedures must return these three columns with the same names, and PartyId must be
        /// a non-NULL int.
        /// </summary>
        private PartyDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            var party = new PartyDropdownModel()
            {
                PartyId = (int)reader["PartyId"],
                PartyName = reader["PartyName"].ToString(),
                PartyType = reader["PartyType"].ToString()
            };
            return party;
        }
        public async Task<RegisteredAddressModel> GetRegisteredAddress(int partyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspRegisteredAddressSelect", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                // A new, empty RegisteredAddressModel rather than null, so callers receive an
                // object even for an unknown party.
                var response = new RegisteredAddressModel();
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    // Assignment replaces the object on each row instead of merging fields, so
                    // only one row's values are ever returned.
                    while (await reader.ReadAsync())
                    {
                        response = MapAddress(reader);
                    }
                }
                return response;
            }
        }
        /// <summary>
        /// Maps address columns only. SectorId, ZoneId and SubZoneId may be NULL. DistrictId,
        /// Pincode, CountryId, StateId, AreaId and CityId are cast directly and must be present and
        /// non-NULL, or the cast throws.
        /// </summary>
        private RegisteredAddressModel MapAddress(SqlDataReader reader)
        {
            var address = new RegisteredAddressModel()
            {
                SectorId = reader["SectorId"] == DBNull.Value ? null : (int?)reader["SectorId"],
                ZoneId = reader["ZoneId"] == DBNull.Value ? null : (int?)reader["ZoneId"],
                SubZoneId = reader["SubZoneId"] == DBNull.Value ? null : (int?)reader["SubZoneId"],
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                DistrictId = (int)reader["DistrictId"],
                Pincode = (int)reader["Pincode"],
                CountryId = (int)reader["CountryId"],
                StateId = (int)reader["StateId"],
                AreaId = (int)reader["AreaId"],
                CityId = (int)reader["CityId"],
                CityName = reader["CityName"].ToString(),
                AreaName = reader["AreaName"].ToString()
            };
            return address;
        }


        public async Task<List<PartyDropdownModel>> GetPartyForDdlCompanyWise(int companyId, int stateId)
        {
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPartyDdlSelectCountryWise", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                cmd.Parameters.Add(new SqlParameter("@StateId", stateId));

                var response = new List<PartyDropdownModel>();
                await sql.OpenAsync();

                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Reusing MapValueForDdl means any column change in this procedure's
                        // output must stay compatible with GetPartyForDdl's procedure too.
                        response.Add(MapValueForDdl(reader));
                    }
                }
                return response;
            }
        }
    }
}
