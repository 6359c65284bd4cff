// Stand-in for the shop's backend REST API (under /api) and the wallet payment gateway
// (/v2/gateway/api/create). It keeps everything in memory and serves only the routes that the BLL
// services call. Sign-in is not rebuilt: any non-empty bearer token or X-Access-Token cookie is
// accepted. The gateway checks the signature and never marks a payment as paid.
using System.Text.Json.Nodes;
using BLL.Common;
using BLL.Requests;
using BLL.Responses;

namespace BackendApi
{
    public static class BackendApiStub
    {
        private const string DefaultCityId = "1";

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = builder.Build();

            // One request at a time, so the in-memory tables need no locks.
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(context); } finally { gate.Release(); }
            });

            var stores = new Table<StoreResponse>("Store");
            var branchStores = new Table<BranchStoreResponse>("Branch store");
            var categories = new Table<CategoryProductResponse>("Category product");
            var products = new Table<ProductRepsonse>("Product");
            var collections = new Table<CollectionResponse>("Collection");
            var categoriesConsumpType = new Table<CategoryConsumpTypeResponse>("Category consumption type");
            var consumpTypes = new Table<ConsumpTypeResponse>("Consumption type");
            var carts = new Table<CartResponse>("Cart");
            var cities = new Table<CityResponse>("City",
                new CityResponse { Id = DefaultCityId, Name = "Ha Noi" },
                new CityResponse { Id = "2", Name = "Ho Chi Minh" });
            var districts = new Table<DistrictResponse>("District",
                new DistrictResponse { Id = "1", CityId = "1", Name = "Ba Dinh" },
                new DistrictResponse { Id = "2", CityId = "1", Name = "Hoan Kiem" },
                new DistrictResponse { Id = "3", CityId = "2", Name = "Quan 1" });
            var wards = new Table<WardResponse>("Ward",
                new WardResponse { Id = "1", DistrictId = "1", Name = "Phuc Xa" },
                new WardResponse { Id = "2", DistrictId = "1", Name = "Truc Bach" },
                new WardResponse { Id = "3", DistrictId = "3", Name = "Ben Nghe" });

            var open = app.MapGroup("/api");
            var secured = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
                HasToken(context.HttpContext.Request) ? await next(context) : Results.StatusCode(StatusCodes.Status403Forbidden));

            open.MapPost("/store/search", (SearchStoreRequest request) =>
                Ok(new SearchStoreResponse { Stores = stores.Where(x => x.IsActive && Contains(x.Name, request.Name)) }));
            open.MapPost("/store/search-admin", (SearchStoreRequest request) =>
                Ok(new SearchStoreResponse { Stores = stores.Where(x => Contains(x.Name, request.Name)) }));
            open.MapGet("/store/{id}", (string id) => stores.Get(id));
            open.MapGet("/store/city/{idCity}", (string idCity) => Ok(stores.Where(x => x.IsActive && x.CityId == idCity)));
            secured.MapPost("/store", (CreateStoreRequest request) => stores.Create(request, x => x.IsActive = true));
            secured.MapPut("/store", (UpdateStoreRequest request) => stores.Update(request.Id, request));
            secured.MapDelete("/store/{id}", (string id) => stores.Change(id, x => x.IsActive = false));
            secured.MapGet("/store/active/{id}", (string id) => stores.Change(id, x => x.IsActive = true));
            open.MapGet("/store/{idStore}/categories", (string idStore) => Ok(categories.Where(x => x.StoreId == idStore)));
            open.MapGet("/store/categories/{idCategory}/products", (string idCategory) =>
                Ok(products.Where(x => x.CategoryProductId == idCategory)));
            open.MapGet("/store/products/{id}", (string id) => products.Get(id));

            open.MapGet("/branch-stores/{id}", (string id) => branchStores.Get(id));
            secured.MapGet("/branch-stores", () => Ok(branchStores.Where(x => true)));
            secured.MapPost("/branch-stores", (CreateBranchStoreRequest request) => branchStores.Create(request, x => x.IsActive = true));
            secured.MapPut("/branch-stores", (UpdateBranchStoreRequest request) => branchStores.Update(request.Id, request));
            secured.MapDelete("/branch-stores/{id}", (string id) => branchStores.Change(id, x => x.IsActive = false));
            secured.MapGet("/branch-stores/active/{id}", (string id) => branchStores.Change(id, x => x.IsActive = true));

            secured.MapGet("/products", () => Ok(products.Where(x => true)));
            secured.MapPost("/products", (CreateProductRequest request) => products.Create(request));
            secured.MapPut("/products", (UpdateProductRequest request) => products.Update(request.Id, request));
            secured.MapDelete("/products/{id}", (string id) => products.Remove(id));

            secured.MapGet("/category-products", () => Ok(categories.Where(x => true)));
            secured.MapPost("/category-products", (CreateCategoryProductRequest request) => categories.Create(request));
            secured.MapPut("/category-products", (UpdateCategoryProductRequest request) => categories.Update(request.Id, request));
            secured.MapGet("/category-products/{id}", (string id) => categories.Get(id));
            secured.MapDelete("/category-products/{id}", (string id) => categories.Remove(id));

            open.MapPost("/collections/search", (SearchCollectionRequest request) => Ok(new SearchCollectionResponse
            {
                Collections = collections.Where(x => Contains(x.Name, request.Name) && (request.Status == null || x.Status == request.Status))
            }));
            open.MapGet("/collections/{id}", (string id) => collections.Get(id));
            secured.MapPost("/collections", (CreateCollectionRequest request) => collections.Create(request));
            secured.MapPut("/collections", (UpdateCollectionRequest request) => collections.Update(request.Id, request));
            secured.MapDelete("/collections/{id}", (string id) => collections.Remove(id));

            open.MapGet("/categories-consumptype/{idCity}", (string idCity) => Ok(categoriesConsumpType.Where(x => x.CityId == idCity)));
            open.MapGet("/categories-consumptype/{id}/consumptypes", (string id) =>
                Ok(consumpTypes.Where(x => x.CategoryConsumpTypeId == id)));
            secured.MapPost("/categories-consumptype", (CreateCategoryConsumpTypeRequest request) => categoriesConsumpType.Create(request));
            secured.MapPut("/categories-consumptype", (UpdateCategoryConsumpTypeRequest request) =>
                categoriesConsumpType.Update(request.Id, request));
            secured.MapDelete("/categories-consumptype/{id}", (string id) => categoriesConsumpType.Remove(id));
            secured.MapPost("/categories-consumptype/consumptypes", (CreateConsumpTypeRequest request) => consumpTypes.Create(request));
            secured.MapPut("/categories-consumptype/consumptypes", (UpdateConsumpTypeRequest request) => consumpTypes.Update(request.Id, request));
            secured.MapDelete("/categories-consumptype/consumptypes/{id}", (string id) => consumpTypes.Remove(id));

            open.MapGet("/province/cities", () => Ok(cities.Where(x => true)));
            open.MapGet("/province/cities/default", () => cities.Get(DefaultCityId));
            open.MapGet("/province/cities/{id}/districts", (string id) => Ok(districts.Where(x => x.CityId == id)));
            open.MapGet("/province/districts/{id}/wards", (string id) => Ok(wards.Where(x => x.DistrictId == id)));
            open.MapGet("/province/city/{id}", (string id) => cities.Get(id));
            open.MapGet("/province/district/{id}", (string id) => districts.Get(id));
            open.MapGet("/province/ward/{id}", (string id) => wards.Get(id));

            // A plain stand-in for the learned model: the store's products, most ordered first.
            open.MapGet("/machine-learning/{idStore}", (string idStore) =>
            {
                var categoryIds = categories.Where(x => x.StoreId == idStore).Select(x => x.Id).ToHashSet();
                return Ok(products.Where(x => categoryIds.Contains(x.CategoryProductId))
                    .OrderByDescending(product => carts.Where(x => x.ProductId == product.Id).Sum(x => x.Quantity))
                    .ToList());
            });

            secured.MapPost("/cart/orders/create", (OrderRequest request) =>
                products.Find(request.ProductId) is { } product
                    ? carts.Create(request, x => x.Total = product.Price * request.Quantity)
                    : Missing("Product"));
            secured.MapGet("/cart/orders/details/{id}", (string id) => carts.Get(id));
            secured.MapGet("/cart/orders/user/{userId}", (string userId) => Ok(carts.Where(x => x.UserId == userId)));

            var accessKey = app.Configuration["Gateway:AccessKey"] ?? "YOUR_MOMO_ACCESS_KEY";
            var secretKey = app.Configuration["Gateway:SecretKey"] ?? "YOUR_MOMO_SECRET_KEY";
            string[] signed = { "accessKey", "amount", "extraData", "ipnUrl", "orderId", "orderInfo", "partnerCode", "redirectUrl", "requestId", "requestType" };
            // Unlike the wallet's real create endpoint, this one checks nothing but the signature,
            // and its payUrl points back at this host under /pay/{orderId} instead of at the
            // wallet's payment page.
            app.MapPost("/v2/gateway/api/create", (JsonObject message, HttpRequest http) =>
            {
                string Field(string name) => name == "accessKey" ? accessKey : (string?)message[name] ?? "";
                var rawSignature = string.Join("&", signed.Select(name => name + "=" + Field(name)));
                var valid = new MoMoSecurity().signSHA256(rawSignature, secretKey) == Field("signature");
                return Results.Json(new
                {
                    partnerCode = Field("partnerCode"),
                    orderId = Field("orderId"),
                    requestId = Field("requestId"),
                    amount = Field("amount"),
                    resultCode = valid ? 0 : 1,
                    message = valid ? "Successful." : "Wrong signature.",
                    payUrl = $"{http.Scheme}://{http.Host}/pay/{Field("orderId")}"
                });
            });

            return app;
        }

        public static IResult Ok(object? data) =>
            Results.Ok(new ApiResponse<object?> { IsSuccess = true, Message = "Ok", Data = data });

        public static IResult Missing(string name) =>
            Results.NotFound(new { isSuccess = false, message = $"{name} not found" });

        private static bool HasToken(HttpRequest request)
        {
            var authorization = request.Headers.Authorization.ToString();
            return (authorization.StartsWith("Bearer ") && authorization.Substring(7).Trim() != "")
                || !string.IsNullOrEmpty(request.Cookies["X-Access-Token"]);
        }

        private static bool Contains(string? name, string? text) =>
            string.IsNullOrEmpty(text) || (name ?? "").Contains(text, StringComparison.OrdinalIgnoreCase);
    }
}
