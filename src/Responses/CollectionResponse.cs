/*
 * A collection as read back: id, name, image and a bool Status.
 */
namespace BLL.Responses
{
    public class CollectionResponse
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Image { get; set; }
    }
}
