/*
 * Fields for changing a ConsumpType, chosen by Id.
 */
namespace BLL.Requests
{
    public class UpdateConsumpTypeRequest
    {
        public string? Id { get; set; }
        public string? CategoryConsumpTypeId { get; set; }
        public string? Name { get; set; }
    }
}
