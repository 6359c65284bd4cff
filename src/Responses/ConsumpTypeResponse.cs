/*
 * A ConsumpType as read back, with the category it belongs to.
 */
namespace BLL.Responses
{
    public class ConsumpTypeResponse
    {
        public string? Id { get; set; }
        public string? CategoryConsumpTypeId { get; set; }
        public string? Name { get; set; }
    }
}
