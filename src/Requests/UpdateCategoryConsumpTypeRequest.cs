/*
 * Fields for changing a ConsumpType category, chosen by Id.
 */
namespace BLL.Requests
{
    public class UpdateCategoryConsumpTypeRequest
    {
        public string? Id { get; set; }
        public string? CityId { get; set; }
        public string? Name { get; set; }
    }
}
