/*
 * Every method builds its URL from ConstantUrlApi's backend address, the cart route and an
 * endpoint, takes the "AccessToken" claim of the current HTTP request's user, and hands both to
 * IClientHttp. The backend address is read on each call, so a value assigned at startup, as
 * Program does from configuration, is the one used.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using BLL.Services.Constracts;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Services.Implementations
{
    /// <summary>
    /// Places orders and reads carts under "/cart/orders", always with the signed-in user's
    /// access token. A failed reply is logged and returned; an exception is logged and rethrown.
    /// </summary>
    public class CartService : ICartService
    {
        private readonly IClientHttp _client;
        private readonly ILogger<CartService> _logger;
        private readonly IHttpContextAccessor _context;

        public CartService(IClientHttp client, ILogger<CartService> logger, IHttpContextAccessor context)
        {
            _client = client;
            _logger = logger;
            _context = context;
        }

        /// <summary>
        /// Sends the OrderRequest through PostAsync with the token and returns the client's
        /// envelope, whose Data is typed as a string.
        /// </summary>
        public async Task<ApiResponse<string>> OrderNow(OrderRequest orderRequest)
        {
            try
            {
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Cart.ROUTE, ConstantUrlApi.VelneVanService.Cart.Enpoints.ORDER);

                // Null when the user has no such claim, and the client is then given a null token;
                // with no current HttpContext this line throws NullReferenceException, which the
                // catch below logs and rethrows.
                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                var response = await _client.PostAsync<OrderRequest, string>(orderRequest, accessToken, url);
                if (!response.IsSuccess)
                {
                    _logger.LogInformation($"|{DateTime.Now}| fail api: {response.Message}");
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace; the caller still receives the
                // exception.
                _logger.LogError($"|{DateTime.Now}| Error exception: {ex.Message}");
                throw ex;
            }
        }

        public async Task<ApiResponse<List<CartResponse>>> GetCartsByUser(string userId)
        {
            try
            {
                // string.Format puts userId into the endpoint pattern; a null userId becomes an
                // empty string there, and a pattern needing more arguments throws FormatException,
                // which is logged and rethrown below.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Cart.Enpoints.GET_CARTS_BY_USER, userId);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Cart.ROUTE, endpoint);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                var response = await _client.GetAsync<List<CartResponse>>(accessToken, url);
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

        public async Task<ApiResponse<CartResponse>> GetCart(string idCart)
        {
            try
            {
                // Same formatting as in GetCartsByUser, with idCart as the argument.
                var endpoint = string.Format(ConstantUrlApi.VelneVanService.Cart.Enpoints.GET_CART, idCart);
                string url = ConstantUrlApi.BuildUrl(ConstantUrlApi.VelneVanService.IP, ConstantUrlApi.VelneVanService.Cart.ROUTE, endpoint);

                string? accessToken = _context
                    .HttpContext.User.Claims.Where(x => x.Type == "AccessToken").FirstOrDefault()?.Value;

                var response = await _client.GetAsync<CartResponse>(accessToken, url);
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
