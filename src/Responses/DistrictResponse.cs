/*
 * A district as read back, with the city it belongs to.
 */
namespace BLL.Responses
{
    public class DistrictResponse
    {
        public string? Id { get; set; }
        public string? CityId { get; set; }
        public string? Name { get; set; }
    }
}
