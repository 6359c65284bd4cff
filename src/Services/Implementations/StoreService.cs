/*
 * Forwards store, branch store, product category and product operations to a remote HTTP service
 * and hands its answers back. Each method builds a URL with ConstantUrlApi.BuildUrl from the
 * service address, a route and an endpoint template filled with an id, then calls the injected
 * client with GET, POST, PUT or DELETE. Most calls pass an access token taken from the current
 * user's "AccessToken" claim. Single-item reads, store searches, a store's categories, a
 * category's products and stores by city go without one. Create and update methods that accept an
 * upload first save it to disk under a GUID name and write that name into the request's Image
 * field. The service's ApiResponse is returned unchanged; failures are logged at information
 * level, and exceptions are logged and rethrown.
 */
using BLL.Common;
using BLL.Responses;
using BLL.Services.Constracts;
using BLL.Requests;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;

namespace BLL.Services.Implementations
{
    /// <summary>
    /// Holds only its injected dependencies in readonly fields and keeps no state between calls, so
    /// the methods do not depend on each other and can be called in any order.
    /// </summary>
    public class StoreService : IStoreService
    {
        /// <summary>
        /// Performs the HTTP calls and wraps each outcome in an ApiResponse. Both its overloads are
        /// used here: one that takes an access token and one that sends only the URL and body.
        /// </summary>
        private readonly IClientHttp _client;
        private readonly ILogger<StoreService> _logger;
        /// <summary>
        /// Gives access to the current request's HttpContext, whose user claims supply the access
        /// token. With no active request, HttpContext is null and the claim lookup throws a
        /// NullReferenceException, which the catch blocks log and rethrow.
        /// </summary>
        private readonly IHttpContextAccessor _context;
        private readonly IWebHostEnvironment _webHostEnvironment;

        public StoreService(IClientHttp client, ILogger<StoreService> logger, IHttpContextAccessor context, IWebHostEnvironment webHostEnvironment)
        {
            _client = client;
            _logger = logger;
            _context = context;
            _webHostEnvironment = webHostEnvironment;
        }

        /// <summary>
        /// Sends a GET, with the caller's token, to the store ACTIVE endpoint for the given store
        /// id and returns the service's string result.
        /// </summary>
        public async Task<ApiResponse<string>> ActiveStore(string idStore)
        {
            try
            {
                // string.Format puts idStore into the {0} placeholder of the ACTIVE template. The
                // filled endpoint is then passed to BuildUrl together with the service address and
                // the store route.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.ACTIVE, idStore);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                // Matches the claim type with ordinal, case-sensitive string equality and takes
                // the first match. If the user has no such claim, FirstOrDefault yields null,
                // ?.Value keeps accessToken null, and that null is passed to the client as it is.
                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the GetAsync overload that takes the token first and the URL second. The
                // ApiResponse<string> it produces is exactly what this method returns.
                var response = await _client.GetAsync<string>(accessToken, url);
                // A failed response is only logged, with the local time and the service's message,
                // and is returned unchanged. Both branches return the same object, so callers must
                // check IsSuccess themselves.
                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                // An exception from URL building, the claim lookup or the HTTP call is logged at
                // error level with its message and thrown again. This method therefore never turns
                // an exception into a failed ApiResponse.
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same steps as ActiveStore but against the branch-store route and template.
        /// It has no try/catch, so exceptions reach the caller without being logged here.
        /// </summary>
        public async Task<ApiResponse<string>> ActiveBranchStore(string idBranchStore)
        {
            // idBranchStore fills the placeholder of the BranchStore ACTIVE template, which is
            // separate from the Store one used by ActiveStore.
            var endpoint = string.Format(ConstantUrlApi.VelneVanService.BranchStore.Enpoints.ACTIVE, idBranchStore);
            string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, endpoint);

            // Same claim lookup as the other token calls: a user with no "AccessToken" claim
            // yields a null token.
            string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

            // A GET with the token. Success and failure both return this response object; a
            // failure is logged first.
            var response = await _client.GetAsync<string>(accessToken, url);
            if (!response.IsSuccess)
            {
                _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                return response;
            }
            return response;
        }

        /// <summary>
        /// Posts search criteria to the store route's SEARCH_ADMIN endpoint and returns the
        /// service's SearchStoreResponse.
        /// </summary>
        public async Task<ApiResponse<SearchStoreResponse>> SearchStoresByAdmin(SearchStoreRequest searchStoreRequest)
        {
            try
            {
                // The endpoint comes straight from the constant with no id to format, since the
                // criteria travel in the request body.
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, ConstantUrlApi.VelneVanService.Store.Enpoints.SEARCH_ADMIN);
                // This PostAsync overload takes only the body and the URL, so no access token is
                // attached, unlike the create and update calls.
                var response = await _client.PostAsync<SearchStoreRequest, SearchStoreResponse>(searchStoreRequest, url);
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
        /// If an image is uploaded, saves it on local disk first, then POSTs the branch-store data
        /// with the caller's token to the branch-store CREATE endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> CreateBranchStore(CreateBranchStoreRequest createBranchStoreRequest)
        {
            try
            {
                // Lưu trữ hình ảnh vào một đường dẫn và lưu đường dẫn vào cơ sở dữ liệu hoặc trong đối tượng storeCreate
                if (createBranchStoreRequest.File != null)
                {
                    // Path.GetExtension keeps the leading dot, so an upload named "front.jpg"
                    // gives ".jpg". A file name without an extension produces a saved file with no
                    // suffix.
                    var extens = Path.GetExtension(createBranchStoreRequest.File.FileName);
                    // The "N" GUID format is 32 hexadecimal digits with no hyphens, so "front.jpg"
                    // becomes 32 hex characters followed by ".jpg". The random GUID keeps two
                    // uploads with the same original name from sharing a file.
                    var uniqueFileName = Guid.NewGuid().ToString("N") + extens;
                    // Only the extension of the client-supplied name is kept; the rest of the path
                    // is the fixed image folder plus the generated name.
                    var filePath = Path.Combine("D:\\imgs\\", uniqueFileName);

                    // FileMode.Create creates the file, or truncates one that already exists. The
                    // using block disposes the stream, so the file is written and closed before
                    // the request is sent.
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        await createBranchStoreRequest.File.CopyToAsync(fileStream);
                    }

                    // Only the generated file name, not the folder, goes into Image. When no file
                    // is uploaded this line is skipped and Image keeps whatever value the request
                    // already carried.
                    createBranchStoreRequest.Image = uniqueFileName;
                }

                // The image is saved before this call, so if the service rejects the request or
                // the call throws, the saved file remains on disk.
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, ConstantUrlApi.VelneVanService.BranchStore.Enpoints.CREATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the PostAsync overload that takes the body, the token and the URL. The body
                // sent is the request object with its Image name already set above.
                var response = await _client.PostAsync<CreateBranchStoreRequest, string>(createBranchStoreRequest, accessToken, url);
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
        /// POSTs a new product category with the caller's token. This method does no file handling,
        /// unlike the branch-store and product create methods.
        /// </summary>
        public async Task<ApiResponse<string>> CreateCategoryProduct(CreateCategoryProductRequest createCategoryProductRequest)
        {
            try
            {
                // Uses the CategoryProduct route and its CREATE endpoint; no id is formatted in,
                // because the category data travels in the body.
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.CategoryProduct.ROUTE, ConstantUrlApi.VelneVanService.CategoryProduct.Enpoints.CREATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The service's string result is returned unchanged, whether the call succeeded or
                // failed.
                var response = await _client.PostAsync<CreateCategoryProductRequest, string>(createCategoryProductRequest, accessToken, url);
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
        /// Saves an uploaded product image the same way CreateBranchStore does, then POSTs the
        /// product with the caller's token to the product CREATE endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> CreateProduct(CreateProductRequest createProductRequest)
        {
            try
            {
                // Lưu trữ hình ảnh vào một đường dẫn và lưu đường dẫn vào cơ sở dữ liệu hoặc trong đối tượng storeCreate
                if (createProductRequest.File != null)
                {
                    // As in the other upload methods, only the extension is taken from the
                    // client's file name, so "shoe.png" contributes ".png".
                    var extens = Path.GetExtension(createProductRequest.File.FileName);
                    var uniqueFileName = Guid.NewGuid().ToString("N") + extens;
                    var filePath = Path.Combine("D:\\imgs\\", uniqueFileName);

                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        await createProductRequest.File.CopyToAsync(fileStream);
                    }

                    // The product request carries only the generated name. The folder is fixed in
                    // this class, so code that later serves the image has to use the same folder.
                    createProductRequest.Image = uniqueFileName;
                }

                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Product.ROUTE, ConstantUrlApi.VelneVanService.Product.Enpoints.CREATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Sent only after the file is closed, so the saved image is complete before the
                // service learns its name.
                var response = await _client.PostAsync<CreateProductRequest, string>(createProductRequest, accessToken, url);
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
        /// POSTs a new store with the caller's token. Unlike UpdateStore, this method saves no
        /// upload, so only the fields already in createStoreRequest are sent.
        /// </summary>
        public async Task<ApiResponse<string>> CreateStore(CreateStoreRequest createStoreRequest)
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, ConstantUrlApi.VelneVanService.Store.Enpoints.CREATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the token overload of PostAsync; the service's string result is returned
                // unchanged.
                var response = await _client.PostAsync<CreateStoreRequest, string>(createStoreRequest, accessToken, url);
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
        /// Sends a DELETE with the caller's token, placing idBranchStore in the branch-store DELETE
        /// template.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteBranchStore(string idBranchStore)
        {
            try
            {
                // The id goes into the path rather than a body, so it has to fit wherever the
                // template places it.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.BranchStore.Enpoints.DELETE, idBranchStore);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, endpoint);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the DeleteAsync overload with token and URL; the service's string answer is
                // passed back whether the delete succeeded or not.
                var response = await _client.DeleteAsync<string>(accessToken, url);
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
        /// Deletes a product category with the caller's token, using the CategoryProduct DELETE
        /// template.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteCategoryProduct(string idCategoryProduct)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.CategoryProduct.Enpoints.DELETE, idCategoryProduct);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.CategoryProduct.ROUTE, endpoint);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Like the other deletes, a failure is logged and returned; only an exception
                // leaves this method by throwing.
                var response = await _client.DeleteAsync<string>(accessToken, url);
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
        /// Deletes a product with the caller's token, using the Product route and its DELETE
        /// template.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteProduct(string idProduct)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Product.Enpoints.DELETE, idProduct);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Product.ROUTE, endpoint);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Returns the service's response as is, so callers see its message on failure.
                var response = await _client.DeleteAsync<string>(accessToken, url);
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
        /// Deletes a store with the caller's token, using the Store route and its DELETE template.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteStore(string idStore)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.DELETE, idStore);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Same DELETE flow as the branch, category and product deletes, differing only in
                // route and template.
                var response = await _client.DeleteAsync<string>(accessToken, url);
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
        /// Reads one branch store by id with no token, using the URL-only GetAsync overload, while
        /// GetBranchStores sends a token.
        /// </summary>
        public async Task<ApiResponse<BranchStoreResponse>> GetBranchStore(string idBranchStore)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.BranchStore.Enpoints.GET_BY_ID, idBranchStore);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, endpoint);

                // The URL-only overload; nothing from the current user is read in this method, so
                // it does not touch HttpContext.
                var response = await _client.GetAsync<BranchStoreResponse>(url);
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
        /// Reads every branch store from the branch-store GET_ALL endpoint with the caller's token.
        /// </summary>
        public async Task<ApiResponse<List<BranchStoreResponse>>> GetBranchStores()
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, ConstantUrlApi.VelneVanService.BranchStore.Enpoints.GET_ALL);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The response carries a List<BranchStoreResponse> and is returned unchanged,
                // including on failure.
                var response = await _client.GetAsync<List<BranchStoreResponse>>(accessToken, url);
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
        /// Reads every product category with the caller's token; GetCategoriesProductByStore reads
        /// one store's categories without a token.
        /// </summary>
        public async Task<ApiResponse<List<CategoryProductResponse>>> GetCategoriesProduct()
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.CategoryProduct.ROUTE, ConstantUrlApi.VelneVanService.CategoryProduct.Enpoints.GET_ALL);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Returns the category list response unchanged; a failure is logged first.
                var response = await _client.GetAsync<List<CategoryProductResponse>>(accessToken, url);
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
        /// This is sent without a token. The path is "/store" + "/{idStore}/categories".
        /// For store 7, that is "/7/categories".
        /// </summary>
        public async Task<ApiResponse<List<CategoryProductResponse>>> GetCategoriesProductByStore(string idStore)
        {
            try
            {
                // The CATEGORIES_PRODUCT template belongs to the Store endpoints, so this URL is
                // built under the store route rather than the CategoryProduct route.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.CATEGORIES_PRODUCT, idStore);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);


                // The URL-only overload, so this read works even when the user has no
                // "AccessToken" claim.
                var response = await _client.GetAsync<List<CategoryProductResponse>>(url);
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
        /// Reads one product category by id, and unlike GetProduct it sends the caller's token.
        /// </summary>
        public async Task<ApiResponse<CategoryProductResponse>> GetCategoryProduct(string id)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.CategoryProduct.Enpoints.GET_BY_ID, id);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.CategoryProduct.ROUTE, endpoint);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the token overload; the single CategoryProduct result is returned
                // unchanged.
                var response = await _client.GetAsync<CategoryProductResponse>(accessToken, url);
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
        /// Reads one product through the Store route and its GET_PRODUCT template, not the Product
        /// route used by GetProducts, CreateProduct and the other product methods. No token is
        /// sent.
        /// </summary>
        public async Task<ApiResponse<ProductRepsonse>> GetProduct(string idProduct)
        {
            try
            {
                // idProduct fills the placeholder of the Store GET_PRODUCT template.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.GET_PRODUCT, idProduct);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                // URL-only GetAsync, so no claim lookup happens here.
                var response = await _client.GetAsync<ProductRepsonse>(url);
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
        /// Reads all products from the Product route's GET_ALL endpoint with the caller's token.
        /// </summary>
        public async Task<ApiResponse<List<ProductRepsonse>>> GetProducts()
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Product.ROUTE, ConstantUrlApi.VelneVanService.Product.Enpoints.GET_ALL);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The list response is returned unchanged; a failure is logged at information
                // level before it is returned.
                var response = await _client.GetAsync<List<ProductRepsonse>>(accessToken, url);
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
        /// This reads a category's products from "/store/categories/{id}/products", where the id is
        /// a category id. No token is sent.
        /// </summary>
        public async Task<ApiResponse<List<ProductRepsonse>>> GetProductsByCategoryProduct(string idCategoryProduct)
        {
            try
            {
                // The PRODUCTS template is one of the Store endpoints, but the value placed in it
                // is a category id, not a store id.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.PRODUCTS, idCategoryProduct);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                // The URL-only overload; the product list for the category is returned unchanged.
                var response = await _client.GetAsync<List<ProductRepsonse>>(url);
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
        /// Reads one store by id with no token, using the Store route's GET_STORE template.
        /// </summary>
        public async Task<ApiResponse<StoreResponse>> GetStoreById(string id)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Store.Enpoints.GET_STORE, id);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                // The URL-only overload; a failed lookup is logged and returned, not thrown.
                var response = await _client.GetAsync<StoreResponse>(url);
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
        /// This sends a GET to "/store/city/{idCity}" with no token.
        /// </summary>
        public async Task<ApiResponse<List<StoreResponse>>> GetStoreByCity(string idCity)
        {
            try
            {
                // The endpoint is written inline instead of coming from ConstantUrlApi, so idCity
                // "12" gives "/city/12". The value is inserted unescaped, so it must already be
                // safe to place in a URL path.
                var endpoint = $"/city/{idCity}";
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, endpoint);

                // Returns the list of stores for the city as given by the service, with no
                // filtering here.
                var response = await _client.GetAsync<List<StoreResponse>>(url);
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
        /// Posts search criteria to the store route's SEARCH endpoint without a token. It uses the
        /// same request and response types as SearchStoresByAdmin, but a different endpoint.
        /// </summary>
        public async Task<ApiResponse<SearchStoreResponse>> SearchStores(SearchStoreRequest searchStoreRequest)
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, ConstantUrlApi.VelneVanService.Store.Enpoints.SEARCH);
                // Body-and-URL PostAsync overload; the SearchStoreResponse is returned unchanged.
                var response = await _client.PostAsync<SearchStoreRequest, SearchStoreResponse>(searchStoreRequest, url);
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
        /// Saves an uploaded image if there is one, then PUTs the branch-store changes with the
        /// caller's token to the branch-store UPDATE endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateBranchStore(UpdateBranchStoreRequest updateBranchStoreRequest)
        {
            try
            {
                // Lưu trữ hình ảnh vào một đường dẫn và lưu đường dẫn vào cơ sở dữ liệu hoặc trong đối tượng storeCreate
                if (updateBranchStoreRequest.File != null)
                {
                    // The same GUID-plus-extension naming as the create methods, so an update
                    // never overwrites the file saved by an earlier upload.
                    var extens = Path.GetExtension(updateBranchStoreRequest.File.FileName);
                    var uniqueFileName = Guid.NewGuid().ToString("N") + extens;
                    var filePath = Path.Combine("D:\\imgs\\", uniqueFileName);

                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        await updateBranchStoreRequest.File.CopyToAsync(fileStream);
                    }

                    // Image is replaced only when a new file arrives; otherwise the value already
                    // in the request is sent as it is.
                    updateBranchStoreRequest.Image = uniqueFileName;
                }

                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.BranchStore.ROUTE, ConstantUrlApi.VelneVanService.BranchStore.Enpoints.UPDATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // Uses the PutAsync overload that takes the body, the token and the URL; the
                // service's string result is returned unchanged.
                var response = await _client.PutAsync<UpdateBranchStoreRequest, string>(updateBranchStoreRequest, accessToken, url);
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
        /// PUTs category changes with the caller's token; no file handling is involved.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateCategoryProduct(UpdateCategoryProductRequest updateCategoryProductRequest)
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.CategoryProduct.ROUTE, ConstantUrlApi.VelneVanService.CategoryProduct.Enpoints.UPDATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The token overload of PutAsync; a failure is logged and returned.
                var response = await _client.PutAsync<UpdateCategoryProductRequest, string>(updateCategoryProductRequest, accessToken, url);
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
        /// Saves an uploaded product image if one is given, then PUTs the product changes with the
        /// caller's token to the product UPDATE endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateProduct(UpdateProductRequest updateProductRequest)
        {
            try
            {
                // Lưu trữ hình ảnh vào một đường dẫn và lưu đường dẫn vào cơ sở dữ liệu hoặc trong đối tượng storeCreate
                if (updateProductRequest.File != null)
                {
                    // Takes the extension from the client's file name; a name like "item.jpeg"
                    // keeps ".jpeg".
                    var extens = Path.GetExtension(updateProductRequest.File.FileName);
                    var uniqueFileName = Guid.NewGuid().ToString("N") + extens;
                    var filePath = Path.Combine("D:\\imgs\\", uniqueFileName);

                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        await updateProductRequest.File.CopyToAsync(fileStream);
                    }

                    // The new name overwrites Image only when a file came with the request.
                    updateProductRequest.Image = uniqueFileName;
                }

                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Product.ROUTE, ConstantUrlApi.VelneVanService.Product.Enpoints.UPDATE);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The request is sent with the Image name already updated, after the file stream
                // has been closed.
                var response = await _client.PutAsync<UpdateProductRequest, string>(updateProductRequest, accessToken, url);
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
        /// Saves an uploaded store image if one is given, then PUTs the store changes with the
        /// caller's token to the store UPDATE endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateStore(UpdateStoreRequest updateStoreRequest)
        {
            try
            {
                // Lưu trữ hình ảnh vào một đường dẫn và lưu đường dẫn vào cơ sở dữ liệu hoặc trong đối tượng storeCreate
                if (updateStoreRequest.File != null)
                {
                    // The same naming rule as the other uploads: a random 32-digit GUID plus the
                    // original extension.
                    var extens = Path.GetExtension(updateStoreRequest.File.FileName);
                    var uniqueFileName = Guid.NewGuid().ToString("N") + extens;
                    var filePath = Path.Combine("D:\\imgs\\", uniqueFileName);

                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        await updateStoreRequest.File.CopyToAsync(fileStream);
                    }

                    // Only set when a file was uploaded; otherwise Image keeps the value the
                    // caller put in the request.
                    updateStoreRequest.Image = uniqueFileName;
                }

                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Store.ROUTE, ConstantUrlApi.VelneVanService.Store.Enpoints.UPDATE);

                string? accessToken = _context
                .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                // The token overload of PutAsync; the service's string result is returned whether
                // the update succeeded or failed.
                var response = await _client.PutAsync<UpdateStoreRequest, string>(updateStoreRequest, accessToken, url);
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
                // As in every other method with a catch block, the exception is rethrown after
                // logging, so callers still see it.
                throw ex;
            }
        }
    }
}
