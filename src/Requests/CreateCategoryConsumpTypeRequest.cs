/*
 * Fields for creating a category of ConsumpType, tied to a city by CityId.
 */
namespace BLL.Requests
{
    public class CreateCategoryConsumpTypeRequest
    {
        public string? CityId { get; set; }
        public string? Name { get; set; }
    }
}
