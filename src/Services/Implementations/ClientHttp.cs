/*
 * Wraps an HttpClient to call a JSON API and turn every answer into an ApiResponse<T>. Each method
 * first sets headers on the client's DefaultRequestHeaders, then sends the request and reads the
 * whole body as a string. Only then does it pick a branch by status code. A success status
 * deserializes the body; 404, and 403 in the token-taking methods, deserialize a non-empty body or
 * else set a fixed Message; any other status returns a freshly constructed ApiResponse. Methods
 * that take an access code send it twice: as a Bearer Authorization header and as an
 * X-Access-Token cookie.
 */
using System.Text;
using System.Text.Json;
using BLL.Common;
using BLL.Services.Constracts;
using Microsoft.Extensions.Configuration;

namespace BLL.Services.Implementations
{
    /// <summary>
    /// Because headers are set on DefaultRequestHeaders and not on each request message, every
    /// value written by one call stays on this HttpClient for the next call made through it.
    /// </summary>
    public class ClientHttp : IClientHttp
    {
        /// <summary>
        /// Holds the header state that all methods read and overwrite; there is no per-request
        /// header set.
        /// </summary>
        private HttpClient _httpClient;
        private readonly IConfiguration _configuration;

        public ClientHttp(HttpClient httpClient, IConfiguration configuration)
        {
            _httpClient = httpClient;
            _configuration = configuration;
        }

        /// <summary>
        /// Sends an authenticated DELETE and maps the reply; 404 and 403 are the only failure
        /// statuses given special handling.
        /// </summary>
        public async Task<ApiResponse<TResponse>> DeleteAsync<TResponse>(string accessCode, string path)
        {
            var respone = new ApiResponse<TResponse>();
            // Assigning Authorization replaces any bearer value left by an earlier call, so no
            // Remove is needed for it.
            _httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessCode); //Set AccessToken
            // Add appends rather than replaces, so each header is removed first; without this,
            // repeated calls would pile up duplicate Accept and Cookie values.
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Remove("Cookie");
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            // The same token also goes out as a cookie, for endpoints that read it from there
            // instead of from the Authorization header.
            _httpClient.DefaultRequestHeaders.Add("Cookie", $"X-Access-Token={accessCode}");  //Set Cookie
            var responseMess = await _httpClient.DeleteAsync(path); //Delete
            // The body is read before branching so every status branch can work from the same
            // string.
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            if (responseMess.IsSuccessStatusCode)
            {
                // Case-insensitive matching lets camelCase JSON from the API bind to the
                // PascalCase properties of ApiResponse.
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound) //Code = 404
            {
                // System.Text.Json throws on an empty string, so a bare 404 without a body takes
                // the else branch and gets a fixed message instead.
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Not found";
                }
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Forbidden";
                }
            }
            // For statuses other than success, 404 and 403 (for example 500 or 401), this is the
            // object created at the top with only its default values.
            return respone;
        }

        /// <summary>
        /// Unauthenticated GET: it sets only Accept and does not touch Authorization or Cookie.
        /// </summary>
        public async Task<ApiResponse<TResponse>> GetAsync<TResponse>(string path)
        {
            var respone = new ApiResponse<TResponse>();
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            // Authorization and Cookie values set by an earlier authenticated call on this client
            // are still present and are sent with this request.
            var responseMess = await _httpClient.GetAsync(path);//Get
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            if (responseMess.IsSuccessStatusCode)
            {
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound)//Code = 404
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Not found";
                }
            }
            // There is no 403 branch here, so a 403 reply returns the default ApiResponse with no
            // message.
            return respone;
        }

        /// <summary>
        /// Authenticated GET; the header setup and the 404/403 handling match DeleteAsync.
        /// </summary>
        public async Task<ApiResponse<TResponse>> GetAsync<TResponse>(string accessCode, string path)
        {
            var respone = new ApiResponse<TResponse>();
            // The same accessCode is used for both the bearer header and the cookie below.
            _httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessCode); //Set AccessToken
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Remove("Cookie");
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            _httpClient.DefaultRequestHeaders.Add("Cookie", $"X-Access-Token={accessCode}");  //Set Cookie
            var responseMess = await _httpClient.GetAsync(path); //Get
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            if (responseMess.IsSuccessStatusCode)
            {
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound) //Code = 404
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Not found";
                }
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Forbidden";
                }
            }
            return respone;
        }

        /// <summary>
        /// Authenticated POST: the request object is serialized as the JSON body, and the reply is
        /// mapped the same way as in DeleteAsync.
        /// </summary>
        public async Task<ApiResponse<TResponse>> PostAsync<TRequest, TResponse>(TRequest request, string accessCode, string path)
        {
            var respone = new ApiResponse<TResponse>();
            // The body is serialized with default serializer options, so property names keep their
            // C# casing, unlike the case-insensitive read used for replies.
            var content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json"); //Request
            _httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessCode); //Set AccessToken
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Remove("Cookie");
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            _httpClient.DefaultRequestHeaders.Add("Cookie", $"X-Access-Token={accessCode}");  //Set Cookie
            // The StringContent already carries its own application/json Content-Type, so no
            // content header is added to the client.
            var responseMess = await _httpClient.PostAsync(path, content);//Post
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            if (responseMess.IsSuccessStatusCode)
            {
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound)//Code = 404
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Not found";
                }
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.Forbidden) 
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Forbidden";
                }
            }
            return respone;
        }

        /// <summary>
        /// Unauthenticated POST: it sends only Accept plus whatever Authorization and Cookie values
        /// an earlier call left on the client.
        /// </summary>
        public async Task<ApiResponse<TResponse>> PostAsync<TRequest, TResponse>(TRequest request, string path)
        {
            var respone = new ApiResponse<TResponse>();
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            // Here the content is built after the headers are set; the order does not matter,
            // because the content does not depend on them.
            var content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json"); //Request
            var responseMess = await _httpClient.PostAsync(path, content);//Post
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            // Only success and 404 are handled; a 403 or any other status returns the default
            // ApiResponse.
            if (responseMess.IsSuccessStatusCode)
            {
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound)//Code = 404
            {
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Not found";
                }
            }
            return respone;
        }


        /// <summary>
        /// Authenticated PUT with a JSON body; it sets the bearer header and the cookie, and
        /// removes Accept without adding it again.
        /// </summary>
        public async Task<ApiResponse<TResponse>> PutAsync<TRequest, TResponse>(TRequest request, string accessCode, string path)
        {
            var respone = new ApiResponse<TResponse>();
            var content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json"); //Request
            _httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessCode); //Set AccessToken
            _httpClient.DefaultRequestHeaders.Remove("Accept");
            _httpClient.DefaultRequestHeaders.Remove("Cookie");
            _httpClient.DefaultRequestHeaders.Add("Cookie", $"X-Access-Token={accessCode}");  //Set Cookie
            var responseMess = await _httpClient.PutAsync(path, content);//Put
            var responseContent = await responseMess.Content.ReadAsStringAsync();
            if (responseMess.IsSuccessStatusCode)
            {
                var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
                respone = result;
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.NotFound) //Code = 404
            {
                // Unlike the other methods, a 404 with an empty body sets no Message here; the
                // default ApiResponse is returned as is.
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
            }
            else if (responseMess.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                // A 403 with a body is deserialized; one without a body gets the fixed "Forbidden"
                // message.
                if (!string.IsNullOrEmpty(responseContent))
                {
                    var result = JsonSerializer.Deserialize<ApiResponse<TResponse>>(responseContent, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                    respone = result;
                }
                else
                {
                    respone.Message = "Forbidden";
                }
            }
            return respone;
        }
    }
}
