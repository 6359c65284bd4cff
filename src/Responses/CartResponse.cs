/*
 * A cart line as read back: user, product, quantity and a decimal Total.
 */
namespace BLL.Responses
{
    public class CartResponse
    {
        public string? Id { get; set; }
        public string? UserId { get; set; }
        public string? ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal Total { get; set; }
    }
}
