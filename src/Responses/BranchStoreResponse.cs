/*
 * A branch store as read back: its store, name, address, image and whether it is active.
 */
namespace BLL.Responses
{
    public class BranchStoreResponse
    {
        public string? Id { get; set; }
        public string? StoreId { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Image { get; set; }
        public bool IsActive { get; set; }
    }
}
