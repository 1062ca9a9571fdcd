/*
 * Outcome codes for ResultMessage; Fail is 0, so an unset status reads as Fail.
 */
namespace TordaVan.Api.Data.Helpers
{
    public enum MessageStatus
    {
        Fail = 0,
        Success = 1,
        NoRecordFound = 2,
        DuplicateRecord = 3
    }
}
