/*
 * Declares one async call that returns recommended products for a store id, wrapped in
 * ApiResponse.
 */
using BLL.Common;
using BLL.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface IRecommendationSystemService
    {
        Task<ApiResponse<List<ProductRepsonse>>> GetProductsRecommend(string idStore);

    }

    
}
