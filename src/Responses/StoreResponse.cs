/*
 * A store as read back: name, address, city, image and whether it is active.
 */
namespace BLL.Responses
{
    public class StoreResponse
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? CityId { get; set; }
        public string? Image { get; set; }
        public bool IsActive { get; set; }
    }
}
