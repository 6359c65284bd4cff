/*
 * A product as read back: its category, name, decimal price and image.
 */
namespace BLL.Responses
{
    public class ProductRepsonse
    {
        public string? Id { get; set; }
        public string? CategoryProductId { get; set; }
        public string? Name { get; set; }
        public decimal Price { get; set; }
        public string? Image { get; set; }
    }
}
