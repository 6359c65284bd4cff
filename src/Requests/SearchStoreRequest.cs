/*
 * Store search filter: an optional name, and nothing else.
 */
namespace BLL.Requests
{
    public class SearchStoreRequest
    {
        public string? Name { get; set; }
    }
}
