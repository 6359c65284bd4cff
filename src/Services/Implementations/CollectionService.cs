/*
 * Handles create, read, update, delete and search for collections by forwarding each request to a
 * remote API through IClientHttp. It builds each URL from the ConstantUrlApi route pieces and
 * passes it to the client. Create and update first save an uploaded file to disk and then store
 * only the generated file name on the request. The write calls take the bearer token from the
 * current user's "AccessToken" claim. Every method logs a failed ApiResponse and returns it
 * unchanged, and it logs and rethrows any exception.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using BLL.Services.Constracts;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Security.Claims;
using Microsoft.AspNetCore.Hosting;

namespace BLL.Services.Implementations
{
    /// <summary>
    /// Search and get-details call the API without a token; create, update and delete send the
    /// token from the signed-in user's claims.
    /// </summary>
    public class CollectionService : ICollectionService
    {
        private readonly ILogger<CollectionService> _logger;
        private readonly IClientHttp _client;
        /// <summary>
        /// Gives access to the current request's user, whose claims hold the API access token.
        /// </summary>
        private readonly IHttpContextAccessor _context;
        private readonly IWebHostEnvironment _webHostEnvironment;

        public CollectionService(ILogger<CollectionService> logger, IClientHttp clientHttp, IHttpContextAccessor context, IWebHostEnvironment webHostEnvironment)
        {
            _logger = logger;
            _client = clientHttp;
            _context = context;
            _webHostEnvironment = webHostEnvironment;
        }


        /// <summary>
        /// Posts the search criteria without authentication and returns the API's paged or filtered
        /// result as given.
        /// </summary>
        public async Task<ApiResponse<SearchCollectionResponse>> SearchCollection(SearchCollectionRequest searchCollectionRequest)
        {
            try
            {
                var path = ConstantUrlApi
                    .BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Collection.ROUTE, ConstantUrlApi.VelneVanService.Collection.Enpoints.SEARCH_COLLECTION);

                var response = await _client.PostAsync<SearchCollectionRequest, SearchCollectionResponse>(searchCollectionRequest, path);

                // Both branches return the same object; the check only decides whether the API's
                // failure message is logged.
                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the exception is then passed on to the
                // caller.
                _logger.LogError($"|{DateTime.Now}| Error exception: {e.Message}");
                throw e;
            }
        }

        /// <summary>
        /// Fetches one collection by id with an unauthenticated GET.
        /// </summary>
        public async Task<ApiResponse<CollectionResponse>> GetDetailsCollection(string idCollection)
        {
            try
            {
                // string.Format puts the id into the GET_BY_ID endpoint template before that
                // template is joined to the host and route.
                var temUrl = string.Format(ConstantUrlApi.VelneVanService.Collection.Enpoints.GET_BY_ID, idCollection);
                var path = ConstantUrlApi
                    .BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Collection.ROUTE, temUrl);

                var response = await _client.GetAsync<CollectionResponse>(path);

                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception e)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {e.Message}");
                throw e;
            }
        }

        /// <summary>
        /// Saves the uploaded image, if any, then posts the create request with the caller's token;
        /// the API's reply data is a string.
        /// </summary>
        public async Task<ApiResponse<string>> CreateCollection(CreateCollectionRequest createCollectionRequest)
        {
            try
            {
                if (createCollectionRequest.File != null)
                {
                    // Path.GetExtension keeps the leading dot, or gives an empty string when the
                    // upload name has no extension.
                    var ext = Path.GetExtension(createCollectionRequest.File.FileName);
                    // The "N" format gives 32 hex digits with no hyphens, so an upload named
                    // "photo.png" is stored as those 32 digits followed by ".png".
                    var fileName = Guid.NewGuid().ToString("N") + ext;


                    // Files are written to a fixed absolute folder, not to the web root. The folder
                    // must already exist.
                    string path = Path.Combine(@"D:\imgs\", fileName);

                    // CreateNew throws if a file with that name already exists, so an existing
                    // file is never overwritten.
                    using (var fileStream = new FileStream(path, FileMode.CreateNew))
                    {
                        await createCollectionRequest.File.CopyToAsync(fileStream);
                    }

                    // Only the generated name, not the full disk path, is sent to the API as the
                    // image reference.
                    createCollectionRequest.Image = fileName;
                }

                var urlCreateCollections = ConstantUrlApi
                    .BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Collection.ROUTE, ConstantUrlApi.VelneVanService.Collection.Enpoints.CREATE);
                // The value is null when the user has no "AccessToken" claim, and that null is
                // passed on to the client as is.
                var claimAccessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                var response = await _client.PostAsync<CreateCollectionRequest, string>(createCollectionRequest, claimAccessToken, urlCreateCollections);

                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Works like CreateCollection but sends a PUT; when a new file is uploaded, the stored
        /// image name is replaced with the newly generated one.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateCollection(UpdateCollectionRequest updateCollectionRequest)
        {
            try
            {
                if (updateCollectionRequest.File != null) //upload file
                {
                    var ext = Path.GetExtension(updateCollectionRequest.File.FileName);
                    var fileName = Guid.NewGuid().ToString("N") + ext;


                    string path = Path.Combine(@"D:\imgs\", fileName);

                    using (var fileStream = new FileStream(path, FileMode.CreateNew))
                    {
                        await updateCollectionRequest.File.CopyToAsync(fileStream);
                    }

                    updateCollectionRequest.Image = fileName;
                }

                var urlUpdateCollection= ConstantUrlApi
                    .BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Collection.ROUTE, ConstantUrlApi.VelneVanService.Collection.Enpoints.UPDATE);
                var claimAccessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                // PutAsync sets no Accept header, and on a 404 with an empty body it returns a
                // response without a message.
                var response = await _client.PutAsync<UpdateCollectionRequest, string>(updateCollectionRequest, claimAccessToken, urlUpdateCollection);

                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Puts the id into the DELETE endpoint template and sends an authenticated DELETE; no file
        /// on disk is removed here.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteCollection(string idCollection)
        {
            try
            {
                var temUrl = string.Format(ConstantUrlApi.VelneVanService.Collection.Enpoints.DELETE, idCollection);
                var urlDeleteCollection = ConstantUrlApi
                    .BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Collection.ROUTE, temUrl);
                var claimAccessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                var response = await _client.DeleteAsync<string>(claimAccessToken, urlDeleteCollection);

                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception e)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {e.Message}");
                throw e;
            }
        }

    }
}
