/*
 * Declares async lookups that each return their data inside an ApiResponse envelope, either one
 * item by its id or a list by its parent's id.
 */
using BLL.Common;
using BLL.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    /// <summary>
    /// Read-only lookups of cities, districts and wards.
    /// </summary>
    public interface IProvinceService
    {
        Task<ApiResponse<List<CityResponse>>> GetCities();
        /// <summary>
        /// Takes no id, so which city counts as the default is left to the implementation.
        /// </summary>
        Task<ApiResponse<CityResponse>> GetCityDefault();
        Task<ApiResponse<CityResponse>> GetCity(string id);
        Task<ApiResponse<List<DistrictResponse>>> GetDistrictsByCity(string idCity);
        Task<ApiResponse<DistrictResponse>> GetDistrictById(string id);
        Task<ApiResponse<List<WardResponse>>> GetWardsByDistrict(string idDistrict);
        Task<ApiResponse<WardResponse>> GetWardById(string id);
    }
}
