/*
 * Fetches recommended products for one store from the remote service's MachineLearning route and
 * passes the ApiResponse back unchanged, logging failures and rethrowing exceptions.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using BLL.Services.Constracts;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Implementations
{
    public class RecommendationSystemService : IRecommendationSystemService
    {
        private readonly IHttpContextAccessor _context;
        private readonly ILogger<RecommendationSystemService> _logger;
        private readonly IClientHttp _client;

        public RecommendationSystemService(IHttpContextAccessor context, ILogger<RecommendationSystemService> logger, IClientHttp client) 
        { 
            _context = context;
            _logger = logger;
            _client = client;
        }
        /// <summary>
        /// The store id fills the GET_PRODUCTS_RECOMMEND template before BuildUrl joins it to the
        /// IP and route; the GET carries no token, and the order of the list is whatever the remote
        /// service returns.
        /// </summary>
        public async Task<ApiResponse<List<ProductRepsonse>>>GetProductsRecommend(string idStore)
        {
            try
            {
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.MachineLearning.Enpoints.GET_PRODUCTS_RECOMMEND, idStore);
                var url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.MachineLearning.ROUTE, endpoint);
                var products = await _client.GetAsync<List<ProductRepsonse>>(url);
                // A failed response is only logged; the caller still receives it and must check
                // IsSuccess.
                if (!products.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {products.Message}");
                    return products;
                }
                return products;
            }
            catch (Exception ex)
            {
                // Logs just the message and rethrows, so the caller sees the original exception
                // type.
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }
    }
}
