/*
 * Declares one async quick-payment call whose result is a raw JObject inside ApiResponse.
 */
using BLL.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface IPaymentService
    {
        Task<ApiResponse<JObject>> QuickPayMomo(string info, string urlRedirect, String _amount);
    }
}
