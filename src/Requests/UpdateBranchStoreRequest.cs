/*
 * Fields for changing a branch store: the create fields plus its Id; File is left out of
 * System.Text.Json output.
 */
using Microsoft.AspNetCore.Http;
using System.Text.Json.Serialization;

namespace BLL.Requests
{
    public class UpdateBranchStoreRequest
    {
        public string? Id { get; set; }
        public string? StoreId { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Image { get; set; }
        [JsonIgnore]
        public IFormFile? File { get; set; }
    }
}
