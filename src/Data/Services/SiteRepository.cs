/*
 * Reads and writes site records in SQL Server purely through stored procedures, with every public
 * method opening its own connection, running one procedure and disposing the command and
 * connection through nested using blocks. Read methods stream rows from a SqlDataReader and hand
 * each row to a private mapper that builds a SiteDto or SiteModel. Write methods copy model
 * properties into named parameters and run ExecuteNonQueryAsync. The only state shared between
 * calls is the connection string captured in the constructor, so the methods can be called in any
 * order and concurrently.
 */
using System.Data.SqlClient;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Implements ISiteRepository; each method is self-contained and keeps no connection,
    /// transaction or cached data between calls.
    /// </summary>
    public class SiteRepository : ISiteRepository
    {
        /// <summary>
        /// Read from configuration once and reused by every method to build a fresh SqlConnection
        /// per call.
        /// </summary>
        private readonly string _connectionString;
        public SiteRepository(IConfiguration configuration)
        {
            // If the "DefaultConnection" entry is absent this stores null without error, and the
            // failure only appears later when a method tries to open its connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<SiteDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteSelect", sql))
                {
                    // With StoredProcedure as the command type the command text is taken as the
                    // procedure name, and parameters are matched by name rather than by position.
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    List<SiteDto> response = new List<SiteDto>();
                    // The connection is opened only after the command is built; the using blocks
                    // then dispose reader, command and connection in reverse order even if reading
                    // throws.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // ReadAsync returns false once the rows are exhausted, so the loop runs
                        // exactly once per row.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    // The list is fully built before the reader is disposed, so the caller gets
                    // materialized objects that do not depend on the closed connection.
                    return response;
                }
            }
        }
        /// <summary>
        /// Converts the reader's current row into a SiteDto for the list view. Integer and boolean
        /// columns are unboxed directly, so a NULL or a column of another SQL type (a bigint, say)
        /// throws InvalidCastException; only SectorId, ZoneId, SubZoneId and CompanyId are checked
        /// with Convert.IsDBNull and become null. String columns go through ToString, which turns a
        /// database NULL into an empty string. A column name missing from the result set throws
        /// IndexOutOfRangeException.
        /// </summary>
        private SiteDto MapToValue(SqlDataReader reader)
        {
            // Example: a row with SectorId NULL and SectorName NULL yields SectorId null and
            // SectorName "". Unlike MapToDetail this reads SubZoneName, QrCodeUrl and CompanyName
            // but not RegisteredAddress.
            return new SiteDto()
            {
                SiteId = (int)reader["SiteId"],
                SiteCode = reader["SiteCode"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PartyId = (int)reader["PartyId"],
                SectorId = !Convert.IsDBNull(reader["SectorId"]) ? (int?)reader["SectorId"] : null,
                SectorName = reader["SectorName"].ToString(),
                ZoneId = !Convert.IsDBNull(reader["ZoneId"]) ? (int?)reader["ZoneId"] : null,
                SubZoneId = !Convert.IsDBNull(reader["SubZoneId"]) ? (int?)reader["SubZoneId"] : null,
                ZoneName = reader["ZoneName"].ToString(),
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                DistrictId = (int)reader["DistrictId"],
                CityId = (int)reader["CityId"],
                AreaId = (int)reader["AreaId"],
                Pincode = (int)reader["Pincode"],
                ContactPerson1 = reader["ContactPerson1"].ToString(),
                ContactNo1 = reader["ContactNo1"].ToString(),
                EmailId1 = reader["EmailId1"].ToString(),
                Designation1 = reader["Designation1"].ToString(),
                ContactPerson2 = reader["ContactPerson2"].ToString(),
                ContactNo2 = reader["ContactNo2"].ToString(),
                EmailId2 = reader["EmailId2"].ToString(),
                Designation2 = reader["Designation2"].ToString(),
                ContactPerson3 = reader["ContactPerson3"].ToString(),
                ContactNo3 = reader["ContactNo3"].ToString(),
                EmailId3 = reader["EmailId3"].ToString(),
                Designation3 = reader["Designation3"].ToString(),
                ContactPerson4 = reader["ContactPerson4"].ToString(),
                ContactNo4 = reader["ContactNo4"].ToString(),
                EmailId4 = reader["EmailId4"].ToString(),
                Designation4 = reader["Designation4"].ToString(),
                GstiNumber = reader["GstiNumber"].ToString(),
                DistrictName = reader["DistrictName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                Operational = (bool)reader["Operational"],
                PartyType = reader["PartyType"].ToString(),
                CinNumber = reader["CinNumber"].ToString(),
                UdyogAadhaarNo = reader["UdyogAadhaarNo"].ToString(),
                PanNumber = reader["PanNumber"].ToString(),
                StateId = (int)reader["StateId"],
                CountryId = (int)reader["CountryId"],
                AreaName = reader["AreaName"].ToString(),
                CityName = reader["CityName"].ToString(),
                SubZoneName = reader["SubZoneName"].ToString(),
                QrCodeUrl = reader["QrCodeUrl"].ToString(),
                CompanyId = !Convert.IsDBNull(reader["CompanyId"]) ? (int?)reader["CompanyId"] : null,
                CompanyName = reader["CompanyName"].ToString(),

            };
        }
        public async Task<SiteDto> GetSiteDetails(int siteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // The int is boxed into the (string, object) constructor, so SqlClient infers
                    // the parameter type from the value at run time.
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    // Pre-created so the method returns a non-null object even for an empty
                    // result.
                    SiteDto response = new SiteDto();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row overwrites the previous result, so if the procedure returns
                            // several rows the last one read is what the caller gets.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Builds the detail SiteDto with the same casting and NULL rules as MapToValue. It
        /// additionally reads RegisteredAddress, so the result set for a single site must include
        /// that column, and it skips SubZoneName, QrCodeUrl and CompanyName, which therefore keep
        /// their default values in a detail response.
        /// </summary>
        private SiteDto MapToDetail(SqlDataReader reader)
        {
            return new SiteDto()
            {
                SiteId = (int)reader["SiteId"],
                SiteCode = reader["SiteCode"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PartyId = (int)reader["PartyId"],
                SectorId = !Convert.IsDBNull(reader["SectorId"]) ? (int?)reader["SectorId"] : null,
                SectorName = reader["SectorName"].ToString(),
                ZoneId = !Convert.IsDBNull(reader["ZoneId"]) ? (int?)reader["ZoneId"] : null,
                SubZoneId = !Convert.IsDBNull(reader["SubZoneId"]) ? (int?)reader["SubZoneId"] : null,
                ZoneName = reader["ZoneName"].ToString(),
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                DistrictId = (int)reader["DistrictId"],
                CityId = (int)reader["CityId"],
                AreaId = (int)reader["AreaId"],
                Pincode = (int)reader["Pincode"],
                ContactPerson1 = reader["ContactPerson1"].ToString(),
                ContactNo1 = reader["ContactNo1"].ToString(),
                EmailId1 = reader["EmailId1"].ToString(),
                Designation1 = reader["Designation1"].ToString(),
                ContactPerson2 = reader["ContactPerson2"].ToString(),
                ContactNo2 = reader["ContactNo2"].ToString(),
                EmailId2 = reader["EmailId2"].ToString(),
                Designation2 = reader["Designation2"].ToString(),
                ContactPerson3 = reader["ContactPerson3"].ToString(),
                ContactNo3 = reader["ContactNo3"].ToString(),
                EmailId3 = reader["EmailId3"].ToString(),
                Designation3 = reader["Designation3"].ToString(),
                ContactPerson4 = reader["ContactPerson4"].ToString(),
                ContactNo4 = reader["ContactNo4"].ToString(),
                EmailId4 = reader["EmailId4"].ToString(),
                Designation4 = reader["Designation4"].ToString(),
                GstiNumber = reader["GstiNumber"].ToString(),
                DistrictName = reader["DistrictName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                Operational = (bool)reader["Operational"],
                PartyType = reader["PartyType"].ToString(),
                RegisteredAddress = reader["RegisteredAddress"].ToString(),
                CinNumber = reader["CinNumber"].ToString(),
                UdyogAadhaarNo = reader["UdyogAadhaarNo"].ToString(),
                PanNumber = reader["PanNumber"].ToString(),
                StateId = (int)reader["StateId"],
                CountryId = (int)reader["CountryId"],
                AreaName = reader["AreaName"].ToString(),
                CityName = reader["CityName"].ToString(),
                CompanyId = !Convert.IsDBNull(reader["CompanyId"]) ? (int?)reader["CompanyId"] : null,

            };
        }

        /// <summary>
        /// Creates a site through udspSiteInsert, passing 32 named parameters taken from the model;
        /// SiteId and Operational are not sent, so the procedure alone decides them. A parameter
        /// whose property value is null is not sent by SqlClient at all, so the procedure either
        /// uses that parameter's declared default or fails with a missing-parameter error; a
        /// database NULL would need DBNull.Value.
        /// </summary>
        public async Task InsertSite(SiteModel objSite)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteInsert", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // The order of these Add calls does not matter because a stored-procedure call
                    // binds parameters by name; adding the same name twice or misspelling a name
                    // makes the call fail on the server.
                    cmd.Parameters.Add(new SqlParameter("@SiteCode", objSite.SiteCode));
                    cmd.Parameters.Add(new SqlParameter("@SiteName", objSite.SiteName));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objSite.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SectorId", objSite.SectorId));
                    cmd.Parameters.Add(new SqlParameter("@ZoneId", objSite.ZoneId));
                    cmd.Parameters.Add(new SqlParameter("@SubZoneId", objSite.SubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@Address1", objSite.Address1));
                    cmd.Parameters.Add(new SqlParameter("@Address2", objSite.Address2));
                    cmd.Parameters.Add(new SqlParameter("@PostOffice", objSite.PostOffice));
                    cmd.Parameters.Add(new SqlParameter("@PoliceStation", objSite.PoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", objSite.DistrictId));
                    cmd.Parameters.Add(new SqlParameter("@CityId", objSite.CityId));
                    cmd.Parameters.Add(new SqlParameter("@AreaId", objSite.AreaId));
                    cmd.Parameters.Add(new SqlParameter("@Pincode", objSite.Pincode));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson1", objSite.ContactPerson1));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo1", objSite.ContactNo1));
                    cmd.Parameters.Add(new SqlParameter("@EmailId1", objSite.EmailId1));
                    cmd.Parameters.Add(new SqlParameter("@Designation1", objSite.Designation1));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson2", objSite.ContactPerson2));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo2", objSite.ContactNo2));
                    cmd.Parameters.Add(new SqlParameter("@EmailId2", objSite.EmailId2));
                    cmd.Parameters.Add(new SqlParameter("@Designation2", objSite.Designation2));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson3", objSite.ContactPerson3));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo3", objSite.ContactNo3));
                    cmd.Parameters.Add(new SqlParameter("@EmailId3", objSite.EmailId3));
                    cmd.Parameters.Add(new SqlParameter("@Designation3", objSite.Designation3));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson4", objSite.ContactPerson4));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo4", objSite.ContactNo4));
                    cmd.Parameters.Add(new SqlParameter("@EmailId4", objSite.EmailId4));
                    cmd.Parameters.Add(new SqlParameter("@Designation4", objSite.Designation4));
                    cmd.Parameters.Add(new SqlParameter("@GstiNumber", objSite.GstiNumber));
                    // UserId travels only as an input parameter here and is never read back by any
                    // mapper in this class.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSite.UserId));
                    await sql.OpenAsync();
                    // The affected-row count is discarded, so the caller learns of a failure only
                    // when the procedure raises an error, which surfaces as a SqlException.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task UpdateSite(SiteModel objSite)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteUpdate", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Identifies the row to change; the update itself does not confirm that this
                    // id exists.
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objSite.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@SiteCode", objSite.SiteCode));
                    cmd.Parameters.Add(new SqlParameter("@SiteName", objSite.SiteName));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objSite.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SectorId", objSite.SectorId));
                    cmd.Parameters.Add(new SqlParameter("@ZoneId", objSite.ZoneId));
                    cmd.Parameters.Add(new SqlParameter("@SubZoneId", objSite.SubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@Address1", objSite.Address1));
                    cmd.Parameters.Add(new SqlParameter("@Address2", objSite.Address2));
                    cmd.Parameters.Add(new SqlParameter("@PostOffice", objSite.PostOffice));
                    cmd.Parameters.Add(new SqlParameter("@PoliceStation", objSite.PoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", objSite.DistrictId));
                    cmd.Parameters.Add(new SqlParameter("@CityId", objSite.CityId));
                    cmd.Parameters.Add(new SqlParameter("@AreaId", objSite.AreaId));
                    cmd.Parameters.Add(new SqlParameter("@Pincode", objSite.Pincode));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson1", objSite.ContactPerson1));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo1", objSite.ContactNo1));
                    cmd.Parameters.Add(new SqlParameter("@EmailId1", objSite.EmailId1));
                    cmd.Parameters.Add(new SqlParameter("@Designation1", objSite.Designation1));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson2", objSite.ContactPerson2));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo2", objSite.ContactNo2));
                    cmd.Parameters.Add(new SqlParameter("@EmailId2", objSite.EmailId2));
                    cmd.Parameters.Add(new SqlParameter("@Designation2", objSite.Designation2));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson3", objSite.ContactPerson3));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo3", objSite.ContactNo3));
                    cmd.Parameters.Add(new SqlParameter("@EmailId3", objSite.EmailId3));
                    cmd.Parameters.Add(new SqlParameter("@Designation3", objSite.Designation3));
                    cmd.Parameters.Add(new SqlParameter("@ContactPerson4", objSite.ContactPerson4));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo4", objSite.ContactNo4));
                    cmd.Parameters.Add(new SqlParameter("@EmailId4", objSite.EmailId4));
                    cmd.Parameters.Add(new SqlParameter("@Designation4", objSite.Designation4));
                    cmd.Parameters.Add(new SqlParameter("@GstiNumber", objSite.GstiNumber));
                    // Only the update path can change Operational, which the read mappers return
                    // as a non-nullable bool.
                    cmd.Parameters.Add(new SqlParameter("@Operational", objSite.Operational));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSite.UserId));
                    await sql.OpenAsync();
                    // No row count is checked, so updating an id that matches nothing completes
                    // without an exception unless the procedure raises one.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Removes a site by id through udspSiteDelete. The row count is ignored, so deleting a
        /// missing id also returns normally unless the procedure itself signals an error.
        /// </summary>
        public async Task DeleteSite(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteDelete", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", id));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task<List<SiteModel>> GetSiteForDdl(int partyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteDdlSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // Filtering happens inside the procedure; this method passes the id through
                    // unchanged, including 0 or negative values.
                    cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                    List<SiteModel> response = new List<SiteModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Fills only four SiteModel properties; every other property stays at its default. The
        /// contact name comes from a column called SiteContactPerson1, not the ContactPerson1
        /// column the other mappers read, so the procedure's result set must use that exact alias.
        /// SiteId is unboxed directly and throws if the column is NULL.
        /// </summary>
        private SiteModel MapValueForDdl(SqlDataReader reader)
        {
            return new SiteModel()
            {
                SiteId = (int)reader["SiteId"],
                SiteName = reader["SiteName"].ToString(),                
                EmailId1 = reader["EmailId1"].ToString(),
                SiteContactPerson1 = reader["SiteContactPerson1"].ToString()
            };
        }
        public async Task UpdateQrCodeUrl(SiteQrCode objQrCode)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteQrCodeUrl", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objQrCode.SiteId));
                    // A null Url means the parameter is not sent, following the same SqlClient
                    // rule as the insert and update methods.
                    cmd.Parameters.Add(new SqlParameter("@Url", objQrCode.Url));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
