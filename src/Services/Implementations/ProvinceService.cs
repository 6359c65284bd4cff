/*
 * Reads location data (cities, districts and wards) from the remote service's Province route
 * through IClientHttp. Each method builds a URL with ConstantUrlApi.BuildUrl from the service IP,
 * the Province route and an endpoint, filling an id into the endpoint template where one is given,
 * then performs a GET that carries no token. A failed ApiResponse is logged and returned to the
 * caller as is, and an exception is logged with its message and rethrown. The class holds no state
 * beyond its injected client and logger.
 */
using BLL.Common;
using BLL.Responses;
using BLL.Services.Constracts;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Implementations
{
    public class ProvinceService : IProvinceService
    {
        /// <summary>
        /// Client for every GET here; no access token is passed, as GetAsync receives only the URL.
        /// </summary>
        private readonly IClientHttp _client;
        private readonly ILogger<ProvinceService> _logger;
        public ProvinceService(IClientHttp clientHttp, ILogger<ProvinceService> logger)
        { 
            _client = clientHttp;
            _logger= logger;
        }
        /// <summary>
        /// Lists all cities from a fixed endpoint with no parameters; the list in Data is whatever
        /// the remote service returns.
        /// </summary>
        public async Task<ApiResponse<List<CityResponse>>> GetCities()
        {
            try
            {
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, ConstantUrlApi.VelneVanService.Province.Enpoints.CITIES);
                ApiResponse<List<CityResponse>> response = await _client.GetAsync<List<CityResponse>>(endpointUrl);
                
                // Only the failure branch logs; both paths return the identical response object.
                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                // Logs the message only, then lets the exception reach the caller.
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }
        /// <summary>
        /// Fetches one city: the id is formatted into the GET_CITY template, then joined to the IP
        /// and route.
        /// </summary>
        public async Task<ApiResponse<CityResponse>> GetCity(string id)
        {
            try
            {
                // string.Format puts the id in as is, with no encoding applied here; a null id
                // becomes an empty segment in the path.
                string prefix = string.Format(ConstantUrlApi.VelneVanService.Province.Enpoints.GET_CITY, id);
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, prefix);
                ApiResponse<CityResponse> response = await _client.GetAsync<CityResponse>(endpointUrl);
                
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
        /// Returns the city the remote service treats as the default; the choice is made remotely,
        /// as this call sends no parameters.
        /// </summary>
        public async Task<ApiResponse<CityResponse>> GetCityDefault()
        {
            try
            {
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, ConstantUrlApi.VelneVanService.Province.Enpoints.GET_CITY_DEFAULT);
                ApiResponse<CityResponse> response = await _client.GetAsync<CityResponse>(endpointUrl);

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
        /// Fetches one district by id through the GET_DISTRICT template.
        /// </summary>
        public async Task<ApiResponse<DistrictResponse>> GetDistrictById(string id)
        {
            try
            {
                string prefix = string.Format(ConstantUrlApi.VelneVanService.Province.Enpoints.GET_DISTRICT, id);
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, prefix);
                ApiResponse<DistrictResponse> response = await _client.GetAsync<DistrictResponse>(endpointUrl);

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
        /// Lists the districts of one city; the city id fills the DISTRICTS template.
        /// </summary>
        public async Task<ApiResponse<List<DistrictResponse>>> GetDistrictsByCity(string idCity)
        {
            try
            {
                string prefix = string.Format(ConstantUrlApi.VelneVanService.Province.Enpoints.DISTRICTS, idCity);
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, prefix);
                ApiResponse<List<DistrictResponse>> response = await _client.GetAsync<List<DistrictResponse>>(endpointUrl);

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
        /// Fetches one ward by id through the GET_WARD template.
        /// </summary>
        public async Task<ApiResponse<WardResponse>> GetWardById(string id)
        {
            try
            {
                string prefix = string.Format(ConstantUrlApi.VelneVanService.Province.Enpoints.GET_WARD, id);
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, prefix);
                ApiResponse<WardResponse> response = await _client.GetAsync<WardResponse>(endpointUrl);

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
        /// Lists the wards of one district, the last step of the city, district and ward lookups;
        /// the district id fills the WARDS template.
        /// </summary>
        public async Task<ApiResponse<List<WardResponse>>> GetWardsByDistrict(string idDistrict)
        {
            try
            {
                string prefix = string.Format(ConstantUrlApi.VelneVanService.Province.Enpoints.WARDS, idDistrict);
                string endpointUrl = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Province.ROUTE, prefix);
                ApiResponse<List<WardResponse>> response = await _client.GetAsync<List<WardResponse>>(endpointUrl);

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
    }
}
