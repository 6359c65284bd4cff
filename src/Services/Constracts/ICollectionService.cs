using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    /// <summary>
    /// Search returns one wrapper response rather than a bare list. Create, update and delete
    /// return only a string payload.
    /// </summary>
    public interface ICollectionService
    {
        /// <summary>
        /// Tìm kiếm các collection theo: tên và trạng thái, nếu searchCollectionRequest không chứa name và status thì tìm tất cả
        /// </summary>
        Task<ApiResponse<SearchCollectionResponse>> SearchCollection(SearchCollectionRequest searchCollectionRequest);

        /// <summary>
        /// Lấy chi tiết 1 collection theo id
        /// </summary>
        Task<ApiResponse<CollectionResponse>> GetDetailsCollection(string idCollection);

        /// <summary>
        /// Tạo mới 1 collection
        /// </summary>
        Task<ApiResponse<string>> CreateCollection(CreateCollectionRequest createCollectionRequest);

        /// <summary>
        /// Cập nhật 1 collection
        /// </summary>
        Task<ApiResponse<string>> UpdateCollection(UpdateCollectionRequest updateCollectionRequest);

        /// <summary>
        /// Xoá 1 collection
        /// </summary>
        Task<ApiResponse<string>> DeleteCollection(string idCollection);

    }
}
