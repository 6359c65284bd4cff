/*
 * Fields for creating a store; unlike UpdateStoreRequest it has no uploaded File.
 */
namespace BLL.Requests
{
    public class CreateStoreRequest
    {
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? CityId { get; set; }
        public string? Image { get; set; }
    }
}
