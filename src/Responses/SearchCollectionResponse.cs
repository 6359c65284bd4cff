/*
 * Collections found by a search; the list starts empty rather than null.
 */
namespace BLL.Responses
{
    public class SearchCollectionResponse
    {
        public List<CollectionResponse> Collections { get; set; } = new List<CollectionResponse>();
    }
}
