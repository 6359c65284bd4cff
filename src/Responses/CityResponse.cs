/*
 * A city as read back: its id and name.
 */
namespace BLL.Responses
{
    public class CityResponse
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
    }
}
