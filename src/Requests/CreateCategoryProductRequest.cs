/*
 * Fields for creating a product category, tied to a store by StoreId.
 */
namespace BLL.Requests
{
    public class CreateCategoryProductRequest
    {
        public string? StoreId { get; set; }
        public string? Name { get; set; }
    }
}
