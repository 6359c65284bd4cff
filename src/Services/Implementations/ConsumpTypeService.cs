/*
 * Forwards consumption-type and category operations to a remote HTTP service through IClientHttp
 * and hands the remote ApiResponse back unchanged. Each method builds its address the same way: an
 * endpoint from ConstantUrlApi, filled with an id where one is passed, is joined to the service IP
 * and the ConsumpType route by BuildUrl. Create, update and delete calls first read the caller's
 * access token from the current request's claims and pass it to the client, while the two list
 * queries send none. Failed responses are logged at information level and still returned, and
 * exceptions are logged and rethrown, so callers must handle both.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using BLL.Services.Constracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Intrinsics.Arm;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BLL.Services.Implementations
{
    public class ConsumpTypeService : IConsumpTypeService
    {
        /// <summary>
        /// Logger shared by all methods: a failed response is written at information level and a
        /// thrown exception at error level, each prefixed with the local time.
        /// </summary>
        private readonly ILogger<ConsumpTypeService> _logger;
        /// <summary>
        /// HTTP client wrapper that performs every remote call; it returns an ApiResponse whose
        /// IsSuccess this class checks but never alters.
        /// </summary>
        private readonly IClientHttp _client;
        /// <summary>
        /// Gives access to the current request so the write methods can read the signed-in user's
        /// claims; outside a request HttpContext is null and reading User throws, which the catch
        /// blocks log and rethrow.
        /// </summary>
        private readonly IHttpContextAccessor _context;
        public ConsumpTypeService(ILogger<ConsumpTypeService> logger, IClientHttp client, IHttpContextAccessor context) 
        {
            _logger = logger;
            _client = client;
            _context = context;
        }
        /// <summary>
        /// Posts the request body to the create-category endpoint with the caller's token and
        /// returns the remote response as is; the string payload is whatever the remote service
        /// sends back.
        /// </summary>
        public async Task<ApiResponse<string>> CreateCategoryConsumpType(CreateCategoryConsumpTypeRequest createCategoryConsumpTypeRequest)
        {
            try
            {
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.CREATE_CATEGORY_CONSUMPTYPE);
                // Takes the first claim of type AccessToken; if the user has none, FirstOrDefault
                // yields null and the null-conditional hands a null token to the client instead of
                // throwing here.
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var createReponse = await _client.PostAsync<CreateCategoryConsumpTypeRequest, string>(createCategoryConsumpTypeRequest, accessToken, url);
                // Only logs on failure; both branches return the same object, so the caller sees
                // the remote message and IsSuccess unchanged.
                if (!createReponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {createReponse.Message}");
                    return createReponse;
                }
                return createReponse;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the exception then propagates to the
                // caller.
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Same flow as CreateCategoryConsumpType, but posts a CreateConsumpTypeRequest to the
        /// create-consumption-type endpoint.
        /// </summary>
        public async Task<ApiResponse<string>> CreateConsumpType(CreateConsumpTypeRequest createConsumpTypeRequest)
        {
            try
            {
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.CREATE_CONSUMPTYPE);
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var createReponse = await _client.PostAsync<CreateConsumpTypeRequest, string>(createConsumpTypeRequest, accessToken, url);
                if (!createReponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {createReponse.Message}");
                    return createReponse;
                }
                return createReponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Deletes a category by id: the id is placed into the endpoint template before the URL is
        /// built, and the request carries the caller's token but no body.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteCategoryConsumpType(string idCategoryConsumpType)
        {
            try
            {
                // string.Format inserts the id as given, with no check or encoding here; a null id
                // formats as an empty string, so the request goes out with that slot left blank.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.DELETE_CATEGORY_CONSUMPTYPE, idCategoryConsumpType);
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, endpoint);
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var deleteResponse = await _client.DeleteAsync<string>(accessToken, url);
                if (!deleteResponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {deleteResponse.Message}");
                    return deleteResponse;
                }
                return deleteResponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Same as DeleteCategoryConsumpType, using the consumption-type delete template.
        /// </summary>
        public async Task<ApiResponse<string>> DeleteConsumpType(string idConsumpType)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.DELETE_CONSUMPTYPE, idConsumpType);
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, endpoint);
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var deleteResponse = await _client.DeleteAsync<string>(accessToken, url);
                if (!deleteResponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {deleteResponse.Message}");
                    return deleteResponse;
                }
                return deleteResponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Lists categories for a city; unlike the write methods it reads no token, since GetAsync
        /// takes only the URL.
        /// </summary>
        public async Task<ApiResponse<List<CategoryConsumpTypeResponse>>> GetCategoriesConsumpTypeByCity(string idCity)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.CATEGORIES, idCity);
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, endpoint);
                var categoryConsumpTypes = await _client.GetAsync<List<CategoryConsumpTypeResponse>>(url);
                if (!categoryConsumpTypes.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {categoryConsumpTypes.Message}");
                    return categoryConsumpTypes;
                }
                return categoryConsumpTypes;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Lists consumption types under one category, with the category id filled into the
        /// template; like the other read, it sends no token.
        /// </summary>
        public async Task<ApiResponse<List<ConsumpTypeResponse>>> GetConsumpTypesByCategory(string idCategoryConsumpType)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.CONSUMP_TYPES, idCategoryConsumpType);
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, endpoint);
                var consumpReponse = await _client.GetAsync<List<ConsumpTypeResponse>>(url);
                if (!consumpReponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {consumpReponse.Message}");
                    return consumpReponse;
                }
                return consumpReponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Sends the update body with PUT to a fixed endpoint; the target record is identified only
        /// by what the request object carries, not by the URL.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateCategoryConsumpType(UpdateCategoryConsumpTypeRequest updateCategoryConsumpTypeRequest)
        {
            try
            {
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.UPDATE_CATEGORY_CONSUMPTYPE);
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var updateResponse = await _client.PutAsync<UpdateCategoryConsumpTypeRequest, string>(updateCategoryConsumpTypeRequest, accessToken, url);
                if (!updateResponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {updateResponse.Message}");
                    return updateResponse;
                }
                return updateResponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Same PUT flow as UpdateCategoryConsumpType, for a single consumption type.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateConsumpType(UpdateConsumpTypeRequest updateConsumpTypeRequest)
        {
            try
            {
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.ConsumpType.ROUTE, ConstantUrlApi.VelneVanService.ConsumpType.Enpoints.UPDATE_CONSUMPTYPE);
                var accessToken = _context.HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;
                var updateResponse = await _client.PutAsync<UpdateConsumpTypeRequest, string>(updateConsumpTypeRequest, accessToken, url);
                if (!updateResponse.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {updateResponse.Message}");
                    return updateResponse;
                }
                return updateResponse;
            }
            catch (Exception ex)
            {
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }
    }
}
