/*
 * Fields for changing a product chosen by Id, with a decimal Price; File is left out of
 * System.Text.Json output.
 */
using Microsoft.AspNetCore.Http;
using System.Text.Json.Serialization;

namespace BLL.Requests
{
    public class UpdateProductRequest
    {
        public string? Id { get; set; }
        public string? CategoryProductId { get; set; }
        public string? Name { get; set; }
        public decimal Price { get; set; }
        public string? Image { get; set; }
        [JsonIgnore]
        public IFormFile? File { get; set; }
    }
}
