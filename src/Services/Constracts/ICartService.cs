/*
 * Declares async operations to place an order and to read carts by user id or by cart id, each
 * result wrapped in ApiResponse.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface ICartService
    {
        Task<ApiResponse<string>> OrderNow(OrderRequest orderRequest);

        Task<ApiResponse<List<CartResponse>>> GetCartsByUser(string userId);

        Task<ApiResponse<CartResponse>> GetCart(string idCart);
    }
}
