/*
 * Builds the fixture shared by every test class in the Shop collection: it starts a backend host
 * on a free loopback port, points the library's endpoint settings at it, and registers the
 * library's services in a container that tests resolve from through one long-lived scope. SignIn
 * replaces the ambient HttpContext user so services see or miss the AccessToken claim, and Image
 * and Uploaded build upload inputs and read back stored files. InitializeAsync must run before Get
 * or SignIn, since both use the scope it creates.
 */
using System.Security.Claims;
using System.Text;
using BackendApi;
using BLL.Common;
using BLL.Services.Constracts;
using BLL.Services.Implementations;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace BLL.Tests
{
    /// <summary>
    /// The stand-in backend on a free loopback port, and the library joined to it as a web app
    /// joins it: one host with its configuration, DI and IWebHostEnvironment.
    /// </summary>
    public sealed class Shop : IAsyncLifetime
    {
        /// <summary>
        /// Uploaded reads stored images from this folder; InitializeAsync creates it if it is
        /// missing.
        /// </summary>
        public const string UploadFolder = @"D:\imgs\";
        private WebApplication _backend = null!;
        private IServiceScope _scope = null!;

        public static async Task<WebApplication> StartBackend(params string[] args)
        {
            // Port 0 makes the OS choose a free port; after StartAsync, Urls holds the address
            // actually bound, which callers read with Urls.Single(). Extra arguments such as a
            // gateway secret key come first.
            var backend = BackendApiStub.Build(args.Concat(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" }).ToArray());
            await backend.StartAsync();
            return backend;
        }

        public async Task InitializeAsync()
        {
            _backend = await StartBackend();
            ConstantUrlApi.VelneVanService.IP = _backend.Urls.Single() + "/api";
            PaymentService.Endpoint = _backend.Urls.Single() + "/v2/gateway/api/create";
            Directory.CreateDirectory(UploadFolder);

            var builder = WebApplication.CreateBuilder();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddHttpClient<IClientHttp, ClientHttp>();
            builder.Services.AddMemoryCache();
            builder.Services.AddSingleton<ICacheCustom, CacheCustom>();
            builder.Services.AddScoped<IStoreService, StoreService>();
            builder.Services.AddScoped<ICollectionService, CollectionService>();
            builder.Services.AddScoped<IConsumpTypeService, ConsumpTypeService>();
            builder.Services.AddScoped<IProvinceService, ProvinceService>();
            builder.Services.AddScoped<IRecommendationSystemService, RecommendationSystemService>();
            builder.Services.AddScoped<ICartService, CartService>();
            builder.Services.AddScoped<IPaymentService, PaymentService>();
            // The host is built only for its service provider and never started; one scope serves
            // every Get, so each scoped service is resolved once and shared by all tests in the
            // collection.
            _scope = builder.Build().Services.CreateScope();
        }

        public Task DisposeAsync() => _backend.StopAsync();

        public T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// Makes the current request's user one with the given "AccessToken" claim, or none.
        /// </summary>
        public void SignIn(string? accessToken = "test-token")
        {
            var claims = accessToken == null ? new Claim[0] : new[] { new Claim("AccessToken", accessToken) };
            Get<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
            {
                User = new ClaimsPrincipal(new ClaimsIdentity(claims, "test"))
            };
        }

        /// <summary>
        /// The field name "File" and a length equal to the UTF-8 byte count give a form file whose
        /// body is exactly the content string.
        /// </summary>
        public static IFormFile Image(string fileName, string content) =>
            new FormFile(new MemoryStream(Encoding.UTF8.GetBytes(content)), 0, Encoding.UTF8.GetByteCount(content), "File", fileName);

        public static string Uploaded(string? storedName) => File.ReadAllText(Path.Combine(UploadFolder, storedName!));
    }

    /// <summary>
    /// Ties the collection name to the fixture, so xUnit creates one Shop for every class marked
    /// with this collection and does not run their tests in parallel.
    /// </summary>
    [CollectionDefinition(nameof(Shop))]
    public class ShopCollection : ICollectionFixture<Shop> { }
}
