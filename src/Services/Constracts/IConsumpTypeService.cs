/*
 * Declares async create, read, update and delete operations on two levels: consumption-type
 * categories, listed per city, and consumption types, listed per category. Reads return lists, and
 * writes return ApiResponse<string>.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface IConsumpTypeService
    {
        Task<ApiResponse<List<CategoryConsumpTypeResponse>>> GetCategoriesConsumpTypeByCity(string idCity);
        Task<ApiResponse<string>> CreateCategoryConsumpType(CreateCategoryConsumpTypeRequest createCategoryConsumpTypeRequest);
        Task<ApiResponse<string>> UpdateCategoryConsumpType(UpdateCategoryConsumpTypeRequest updateCategoryConsumpTypeRequest);
        Task<ApiResponse<string>> DeleteCategoryConsumpType(string idCategoryConsumpType);

        /// <summary>
        /// Types are listed by a category id, whereas the categories above are listed by a city id.
        /// </summary>
        Task<ApiResponse<List<ConsumpTypeResponse>>> GetConsumpTypesByCategory(string idCategoryConsumpType);
        Task<ApiResponse<string>> CreateConsumpType(CreateConsumpTypeRequest createConsumpTypeRequest);
        Task<ApiResponse<string>> UpdateConsumpType(UpdateConsumpTypeRequest updateConsumpTypeRequest);
        Task<ApiResponse<string>> DeleteConsumpType(string idConsumpType);
    }
}
