/*
 * Checks MoMoSecurity's HMAC signing against a fixed digest, and the cache wrapper's typed reads
 * and three kinds of removal, taking the cache from the Shop fixture.
 */
using BLL.Common;
using BLL.Services.Constracts;

namespace BLL.Tests
{
    [Collection(nameof(Shop))]
    public class CommonTests
    {
        private readonly Shop _shop;

        public CommonTests(Shop shop)
        {
            _shop = shop;
        }

        [Fact]
        public void SignSHA256GivesLowerHexHmacOfTheMessage()
        {
            // The fields come as key=value pairs joined by &, in alphabetical order of key, with
            // extraData left empty.
            var message = "accessKey=YOUR_MOMO_ACCESS_KEY&amount=1000&extraData=&ipnUrl=http://x/r&orderId=1&orderInfo=hi&partnerCode=YOUR_MOMO_PARTNER_CODE&redirectUrl=http://x/r&requestId=2&requestType=captureWallet";

            var signature = new MoMoSecurity().signSHA256(message, "YOUR_MOMO_SECRET_KEY");

            Assert.Equal("91d8d56e4906f241f2aff179de981707a833a588b7351c4d5780a522958874fc", signature);
        }

        [Fact]
        public void CacheReadsBackTypedValuesAndDefaultForAMissingKey()
        {
            var cache = _shop.Get<ICacheCustom>();
            cache.Set("typed-number", 42);
            cache.Set("typed-list", new List<string> { "a", "b" });

            Assert.Equal(42, cache.Get<int>("typed-number"));
            Assert.Equal(new[] { "a", "b" }, cache.Get<List<string>>("typed-list"));
            // A missing key reads as the type's default: 0 for int here, null for string below.
            Assert.Equal(0, cache.Get<int>("typed-missing"));
            Assert.Null(cache.Get<string>("typed-missing"));
        }

        [Fact]
        public void CacheRemovesOneKeyKeysContainingATextAndAll()
        {
            var cache = _shop.Get<ICacheCustom>();
            cache.Set("store:1", "one");
            cache.Set("store:2", "two");
            cache.Set("product:1", "three");
            cache.Set("city", "four");

            cache.Remove("city");
            Assert.Null(cache.Get<string>("city"));

            // Matches by substring, so both store keys go while "product:1" stays.
            cache.ClearContains("store:");
            Assert.Null(cache.Get<string>("store:1"));
            Assert.Null(cache.Get<string>("store:2"));
            Assert.Equal("three", cache.Get<string>("product:1"));

            // ClearAll empties the whole cache, not just the keys this test set.
            cache.ClearAll();
            Assert.Null(cache.Get<string>("product:1"));
        }
    }
}
