/*
 * Stores found by a search; the list starts empty rather than null.
 */
namespace BLL.Responses
{
    public class SearchStoreResponse
    {
        public List<StoreResponse> Stores { get; set; } = new List<StoreResponse>();
    }
}
