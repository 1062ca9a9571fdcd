/*
 * Outcome code plus an untyped body that callers cast to the type they expect.
 */
namespace TordaVan.Api.Data.Helpers
{
    public class ResultMessage
    {
        public MessageStatus StatusCode { get; set; }
        public object MessageBody { get; set; }
    }
}
