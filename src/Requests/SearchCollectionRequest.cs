/*
 * Collection search filters; Status is nullable, so it can be left unset.
 */
namespace BLL.Requests
{
    public class SearchCollectionRequest
    {
        public string? Name { get; set; }
        public bool? Status { get; set; }
    }
}
