/*
 * Fields for creating a ConsumpType inside the category given by CategoryConsumpTypeId.
 */
namespace BLL.Requests
{
    public class CreateConsumpTypeRequest
    {
        public string? CategoryConsumpTypeId { get; set; }
        public string? Name { get; set; }
    }
}
