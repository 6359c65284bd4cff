/*
 * Declares generic async HTTP calls that send a TRequest body where one is taken and return
 * ApiResponse<TResponse>. POST and GET come in versions with and without an access code, while PUT
 * and DELETE always take one.
 */
using BLL.Common;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface IClientHttp
    {
        Task<ApiResponse<TResponse>> PostAsync<TRequest, TResponse>(TRequest request, string accessCode, string path);
        Task<ApiResponse<TResponse>> PostAsync<TRequest, TResponse>(TRequest request, string path);

        Task<ApiResponse<TResponse>> GetAsync<TResponse>(string path);
        Task<ApiResponse<TResponse>> GetAsync<TResponse>(string accessCode, string path);
        Task<ApiResponse<TResponse>> PutAsync<TRequest, TResponse>(TRequest request, string accessCode, string path);
        Task<ApiResponse<TResponse>> DeleteAsync<TResponse>(string accessCode, string path);
    }
}
