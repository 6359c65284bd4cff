using BLL.Services.Constracts;
using BLL.Services.Implementations;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace BLL.Tests
{
    /// <summary>
    /// The library joined as a web app joins it: one host with its configuration, DI and
    /// IWebHostEnvironment.
    /// </summary>
    public sealed class Shop
    {
        public IServiceProvider Services { get; }

        public Shop()
        {
            var builder = WebApplication.CreateBuilder();
            builder.Services.AddMemoryCache();
            builder.Services.AddSingleton<ICacheCustom, CacheCustom>();
            Services = builder.Build().Services;
        }

        public T Get<T>() where T : notnull => Services.GetRequiredService<T>();
    }

    [CollectionDefinition(nameof(Shop))]
    public class ShopCollection : ICollectionFixture<Shop> { }
}
