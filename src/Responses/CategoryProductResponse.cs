/*
 * A product category as read back, with the store it belongs to.
 */
namespace BLL.Responses
{
    public class CategoryProductResponse
    {
        public string? Id { get; set; }
        public string? StoreId { get; set; }
        public string? Name { get; set; }
    }
}
