namespace TordaVan.Api.Data.Helpers
{
    // An error whose message is meant for the caller of the API.
    public class AppException : Exception
    {
        public AppException(string message) : base(message)
        {
        }
    }
}
