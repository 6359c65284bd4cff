/*
 * A ward as read back, with the district it belongs to.
 */
namespace BLL.Responses
{
    public class WardResponse
    {
        public string? Id { get; set; }
        public string? DistrictId { get; set; }
        public string? Name { get; set; }
    }
}
