/*
 * Stores and reads a party's bank account records through SQL Server stored procedures, opening a
 * fresh connection in each call. Lookups by party or by bank id go through one select procedure.
 * Their rows are mapped into PartyBankDto or PartyBankModel from the same fourteen columns. A
 * separate drop-down procedure fills only the id and account name. Insert, update and delete bind
 * model fields to parameters and run a non-query that returns nothing to the caller.
 */
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services;

public class PartyBankRepository : IPartyBankRepository
{
    private readonly string _connectionString;

    public PartyBankRepository(IConfiguration configuration)
    {
        _connectionString = configuration.GetConnectionString("DefaultConnection")!;
    }

    public async Task<List<PartyBankDto>> GetPartyBanks(int partyId)
    {
        using var sql = new SqlConnection(_connectionString);
        using var cmd = new SqlCommand("udspPartyBankSelect", sql) { CommandType = CommandType.StoredProcedure };
        cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
        var response = new List<PartyBankDto>();

        await sql.OpenAsync();
        using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            response.Add(MapToValue(reader));
        }

        return response;
    }

    /// <summary>
    /// All fourteen columns must be present in the result, or the indexer throws. BankId, PartyId
    /// and Operational are hard casts and need non-null int and bit values. RoutingNumber is the
    /// only nullable number and maps DBNull to null. Text columns use ToString, which turns DBNull
    /// into an empty string.
    /// </summary>
    private PartyBankDto MapToValue(SqlDataReader reader)
    {
        return new PartyBankDto
        {
            BankId = (int)reader["BankId"],
            AccountName = reader["AccountName"].ToString(),
            PartyId = (int)reader["PartyId"],
            BankName = reader["BankName"].ToString(),
            AccountNo = reader["AccountNo"].ToString(),
            BankIfsc = reader["BankIfsc"].ToString(),
            BankBranchName = reader["BankBranchName"].ToString(),
            BankAddress = reader["BankAddress"].ToString(),
            Swiftcode = reader["Swiftcode"].ToString(),
            RoutingNumber = (reader["RoutingNumber"] is DBNull ? null : (int?)reader["RoutingNumber"]),
            MicrCode = reader["MicrCode"].ToString(),
            Operational = (bool)reader["Operational"],
            PartyName = reader["PartyName"].ToString(),
            EmailId = reader["EmailId"].ToString(),
        };
    }

    public async Task<PartyBankModel> GetPartyBankDetails(int bankId)
    {
        using var sql = new SqlConnection(_connectionString);
        using var cmd = new SqlCommand("udspPartyBankSelect", sql) { CommandType = CommandType.StoredProcedure };
        var response = new PartyBankModel();
        cmd.Parameters.Add(new SqlParameter("@PartyBankId", bankId));

        await sql.OpenAsync();
        using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            response = MapToDetails(reader);
        }

        return response;
    }

    /// <summary>
    /// Fills PartyBankModel from the same columns and with the same casts that MapToValue uses for
    /// PartyBankDto. A column change in the procedure therefore has to be made in both mappers.
    /// </summary>
    private PartyBankModel MapToDetails(SqlDataReader reader)
    {
        return new PartyBankModel
        {
            BankId = (int)reader["BankId"],
            AccountName = reader["AccountName"].ToString(),
            PartyId = (int)reader["PartyId"],
            BankName = reader["BankName"].ToString(),
            AccountNo = reader["AccountNo"].ToString(),
            BankIfsc = reader["BankIfsc"].ToString(),
            BankBranchName = reader["BankBranchName"].ToString(),
            BankAddress = reader["BankAddress"].ToString(),
            Swiftcode = reader["Swiftcode"].ToString(),
            RoutingNumber = (reader["RoutingNumber"] is DBNull ? null : (int?)reader["RoutingNumber"]),
            MicrCode = reader["MicrCode"].ToString(),
            Operational = (bool)reader["Operational"],
            PartyName = reader["PartyName"].ToString(),
            EmailId = reader["EmailId"].ToString(),
        };
    }

    /// <summary>
    /// Binds twelve parameters from the model. Unlike UpdatePartyBank, it sends neither BankId nor
    /// Operational, so the caller cannot set either on insert.
    /// </summary>
    public async Task InsertPartyBank(PartyBankModel objPartyBank)
    {
        using SqlConnection sql = new SqlConnection(_connectionString);
        using SqlCommand cmd = new SqlCommand("udspPartyBankInsert", sql);
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.Parameters.Add(new SqlParameter("@AccountName", objPartyBank.AccountName));
        cmd.Parameters.Add(new SqlParameter("@PartyId", objPartyBank.PartyId));
        cmd.Parameters.Add(new SqlParameter("@BankName", objPartyBank.BankName));
        cmd.Parameters.Add(new SqlParameter("@AccountNo", objPartyBank.AccountNo));
        cmd.Parameters.Add(new SqlParameter("@BankIfsc", objPartyBank.BankIfsc));
        cmd.Parameters.Add(new SqlParameter("@BankBranchName", objPartyBank.BankBranchName));
        cmd.Parameters.Add(new SqlParameter("@BankAddress", objPartyBank.BankAddress));
        cmd.Parameters.Add(new SqlParameter("@Swiftcode", objPartyBank.Swiftcode));
        cmd.Parameters.Add(new SqlParameter("@RoutingNumber", objPartyBank.RoutingNumber));
        cmd.Parameters.Add(new SqlParameter("@MicrCode", objPartyBank.MicrCode));
        cmd.Parameters.Add(new SqlParameter("@EmailId", objPartyBank.EmailId));
        cmd.Parameters.Add(new SqlParameter("@UserId", objPartyBank.UserId));
        await sql.OpenAsync();
        await cmd.ExecuteNonQueryAsync();
    }

    public async Task UpdatePartyBank(PartyBankModel objPartyBank)
    {
        using SqlConnection sql = new SqlConnection(_connectionString);
        using SqlCommand cmd = new SqlCommand("udspPartyBankUpdate", sql);
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.Parameters.Add(new SqlParameter("@BankId", objPartyBank.BankId));
        cmd.Parameters.Add(new SqlParameter("@AccountName", objPartyBank.AccountName));
        cmd.Parameters.Add(new SqlParameter("@PartyId", objPartyBank.PartyId));
        cmd.Parameters.Add(new SqlParameter("@BankName", objPartyBank.BankName));
        cmd.Parameters.Add(new SqlParameter("@AccountNo", objPartyBank.AccountNo));
        cmd.Parameters.Add(new SqlParameter("@BankIfsc", objPartyBank.BankIfsc));
        cmd.Parameters.Add(new SqlParameter("@BankBranchName", objPartyBank.BankBranchName));
        cmd.Parameters.Add(new SqlParameter("@BankAddress", objPartyBank.BankAddress));
        cmd.Parameters.Add(new SqlParameter("@Swiftcode", objPartyBank.Swiftcode));
        cmd.Parameters.Add(new SqlParameter("@RoutingNumber", objPartyBank.RoutingNumber));
        cmd.Parameters.Add(new SqlParameter("@MicrCode", objPartyBank.MicrCode));
        cmd.Parameters.Add(new SqlParameter("@Operational", objPartyBank.Operational));
        cmd.Parameters.Add(new SqlParameter("@EmailId", objPartyBank.EmailId));
        cmd.Parameters.Add(new SqlParameter("@UserId", objPartyBank.UserId));
        await sql.OpenAsync();
        await cmd.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Deletes by BankId. The affected-row count is dropped, so the caller cannot tell whether a
    /// row existed.
    /// </summary>
    public async Task DeletePartyBank(int id)
    {
        using SqlConnection sql = new SqlConnection(_connectionString);
        using SqlCommand cmd = new SqlCommand("udspPartyBankDelete", sql);
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.Parameters.Add(new SqlParameter("@BankId", id));
        await sql.OpenAsync();
        await cmd.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Calls the drop-down procedure for one party and maps each row with MapValueForDdl. An empty
    /// result gives an empty list.
    /// </summary>
    public async Task<List<PartyBankModel>> GetPartyBankForDdl(int partyId)
    {
        using var sql = new SqlConnection(_connectionString);
        using var cmd = new SqlCommand("udspPartyBankDdlSelect", sql)
        {
            CommandType = CommandType.StoredProcedure
        };
        cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));

        var response = new List<PartyBankModel>();

        await sql.OpenAsync();
        using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            response.Add(MapValueForDdl(reader));
        }

        return response;
    }

    /// <summary>
    /// Only BankId and AccountName are set. Every other property keeps whatever value a new
    /// PartyBankModel starts with.
    /// </summary>
    private PartyBankModel MapValueForDdl(SqlDataReader reader)
    {
        return new PartyBankModel
        {
            BankId = (int)reader["BankId"],
            AccountName = reader["AccountName"].ToString()
        };
    }
}
