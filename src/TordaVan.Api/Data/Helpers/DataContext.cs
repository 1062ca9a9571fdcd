/*
 * EF Core context configured entirely by the DbContextOptions handed to its constructor.
 */
using Microsoft.EntityFrameworkCore;

namespace TordaVan.Api.Data.Helpers
{
    public class DataContext : DbContext
    {
        public DataContext(DbContextOptions<DataContext> options) : base(options)
        {
        }
    }
}
