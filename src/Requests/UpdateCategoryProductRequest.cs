/*
 * Fields for changing a product category, chosen by Id.
 */
namespace BLL.Requests
{
    public class UpdateCategoryProductRequest
    {
        public string? Id { get; set; }
        public string? StoreId { get; set; }
        public string? Name { get; set; }
    }
}
