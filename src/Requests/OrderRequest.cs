/*
 * One order line: which user orders which product, and how many.
 */
namespace BLL.Requests
{
    public class OrderRequest
    {
        public string? UserId { get; set; }
        public string? ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
