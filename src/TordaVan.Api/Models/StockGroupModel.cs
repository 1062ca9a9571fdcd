/*
 * One stock group's id and name, with a UserId.
 */
namespace TordaVan.Api.Models
{
    public class StockGroupModel
    {
        public int StockGroupId { get; set; }
        public string StockGroupName { get; set; }
        public int UserId { get; set; }
    }
}
