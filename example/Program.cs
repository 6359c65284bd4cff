// Joins the BLL services as a web app does, signs a user in, creates a store and finds it again.
// Arguments: --Api=<backend base address, ending in /api> [--Payment=<gateway create address>]
using System.Security.Claims;
using BLL.Common;
using BLL.Requests;
using BLL.Services.Constracts;
using BLL.Services.Implementations;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("System.Net.Http", LogLevel.Warning);
ConstantUrlApi.VelneVanService.IP = builder.Configuration["Api"] ?? ConstantUrlApi.VelneVanService.IP;
PaymentService.Endpoint = builder.Configuration["Payment"] ?? PaymentService.Endpoint;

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
var app = builder.Build();

// Uploaded images go to the folder "D:\imgs\"; on Linux that is a folder of that name here.
Directory.CreateDirectory(@"D:\imgs\");

// The signed-in user of the current request, whose "AccessToken" claim the services send.
app.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
{
    User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("AccessToken", "example-token") }, "example"))
};

using var scope = app.Services.CreateScope();
var stores = scope.ServiceProvider.GetRequiredService<IStoreService>();

var created = await stores.CreateStore(new CreateStoreRequest { Name = "Corner Bakery", Address = "12 Hang Bac", CityId = "1" });
Console.WriteLine($"Create store: {created.Message}, id {created.Data}");

var found = await stores.SearchStores(new SearchStoreRequest { Name = "bakery" });
Console.WriteLine($"Search stores for \"bakery\": {found.Message}");
foreach (var store in found.Data?.Stores ?? new())
{
    Console.WriteLine($"  {store.Id}: {store.Name}, {store.Address}, city {store.CityId}, active {store.IsActive}");
}
