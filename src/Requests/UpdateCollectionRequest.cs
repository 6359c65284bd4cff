/*
 * Fields for changing a collection chosen by Id; File is left out of System.Text.Json output.
 */
using Microsoft.AspNetCore.Http;
using System.Text.Json.Serialization;

namespace BLL.Requests
{
    public class UpdateCollectionRequest
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Image { get; set; }
        [JsonIgnore]
        public IFormFile? File { get; set; }
    }
}
