/*
 * Declares async operations in four groups: stores, branch stores, products and product
 * categories. Reads return a response type, or a list of them, inside ApiResponse. Creates,
 * updates, deletes and activations return ApiResponse<string>.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Services.Constracts
{
    public interface IStoreService
    {
        /// <summary>
        /// SearchStores and SearchStoresByAdmin take the same request type and return the same
        /// response type, so callers can switch between them without converting data.
        /// </summary>
        Task<ApiResponse<SearchStoreResponse>> SearchStores(SearchStoreRequest searchStoreRequest);

        Task<ApiResponse<SearchStoreResponse>> SearchStoresByAdmin(SearchStoreRequest searchStoreRequest);

        Task<ApiResponse<StoreResponse>> GetStoreById(string id);

        /// <summary>
        /// Lists stores by a city id, unlike the searches above, which take a request object.
        /// </summary>
        Task<ApiResponse<List<StoreResponse>>> GetStoreByCity(string idCity);

        Task<ApiResponse<string>> CreateStore(CreateStoreRequest createStoreRequest);
        Task<ApiResponse<string>> UpdateStore(UpdateStoreRequest updateStoreRequest);
        Task<ApiResponse<string>> DeleteStore(string idStore);
        Task<ApiResponse<string>> ActiveStore(string idStore);

        //BranchStore
        Task<ApiResponse<BranchStoreResponse>> GetBranchStore(string idBranchStore);
        /// <summary>
        /// Branch stores are listed all at once with no filter parameter, while a single one is
        /// read by id.
        /// </summary>
        Task<ApiResponse<List<BranchStoreResponse>>> GetBranchStores();
        Task<ApiResponse<string>> CreateBranchStore(CreateBranchStoreRequest createBranchStoreRequest);
        Task<ApiResponse<string>> UpdateBranchStore(UpdateBranchStoreRequest updateBranchStoreRequest);
        Task<ApiResponse<string>> DeleteBranchStore(string idBranchStore);
        Task<ApiResponse<string>> ActiveBranchStore(string idBranchStore);

        //Product
        Task<ApiResponse<List<ProductRepsonse>>> GetProductsByCategoryProduct(string idCategoryProduct);
        /// <summary>
        /// Products can be listed per category product id or all at once, and GetProduct reads one
        /// by id.
        /// </summary>
        Task<ApiResponse<ProductRepsonse>> GetProduct(string idProduct);
        Task<ApiResponse<List<ProductRepsonse>>> GetProducts();
        Task<ApiResponse<string>> CreateProduct(CreateProductRequest createProductRequest);
        Task<ApiResponse<string>> UpdateProduct(UpdateProductRequest updateProductRequest);
        Task<ApiResponse<string>> DeleteProduct(string idProduct);


        //Category Product
        Task<ApiResponse<List<CategoryProductResponse>>> GetCategoriesProductByStore(string idStore);
        /// <summary>
        /// Categories can be listed per store or all at once, and GetCategoryProduct reads one by
        /// id.
        /// </summary>
        Task<ApiResponse<List<CategoryProductResponse>>> GetCategoriesProduct();
        Task<ApiResponse<CategoryProductResponse>> GetCategoryProduct(string id);
        Task<ApiResponse<string>> CreateCategoryProduct(CreateCategoryProductRequest createCategoryProductRequest);
        Task<ApiResponse<string>> UpdateCategoryProduct(UpdateCategoryProductRequest updateCategoryProductRequest);
        Task<ApiResponse<string>> DeleteCategoryProduct(string idCategoryProduct);
    }
}
