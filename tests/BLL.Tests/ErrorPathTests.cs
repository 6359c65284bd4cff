/*
 * Drives the services through failure paths against the shared backend: unknown ids, a user with
 * no AccessToken claim, and a payment gateway that either rejects the signature or cannot be
 * reached. Reply folds each ApiResponse into an (IsSuccess, Message) pair so a single Assert.Equal
 * checks both. The payment test changes the static PaymentService.Endpoint and restores it in a
 * finally block, because the fixture and that endpoint are shared with the other classes in the
 * collection.
 */
using System.Net;
using System.Net.Sockets;
using BLL.Common;
using BLL.Requests;
using BLL.Services.Constracts;
using BLL.Services.Implementations;

namespace BLL.Tests
{
    [Collection(nameof(Shop))]
    public class ErrorPathTests
    {
        private readonly Shop _shop;

        public ErrorPathTests(Shop shop)
        {
            _shop = shop;
        }

        private static (bool, string?) Reply<T>(ApiResponse<T> response) => (response.IsSuccess, response.Message);

        [Fact]
        public async Task UnknownIdsGiveTheBackendsNotFoundMessage()
        {
            // Signs in with the default token so these failures come from the ids, not from
            // authorization.
            _shop.SignIn();
            var stores = _shop.Get<IStoreService>();
            var cart = _shop.Get<ICartService>();

            Assert.Equal((false, "Store not found"), Reply(await stores.GetStoreById("unknown")));
            Assert.Equal((false, "Store not found"), Reply(await stores.UpdateStore(new UpdateStoreRequest { Id = "unknown" })));
            Assert.Equal((false, "Product not found"), Reply(await stores.DeleteProduct("unknown")));
            Assert.Equal((false, "Cart not found"), Reply(await cart.GetCart("unknown")));
            Assert.Equal((false, "Product not found"), Reply(await cart.OrderNow(new OrderRequest { ProductId = "unknown", Quantity = 1 })));
        }

        [Fact]
        public async Task CallsWithoutTheAccessTokenClaimAreForbidden()
        {
            // A null token gives an identity with no claims at all.
            _shop.SignIn(null);
            var stores = _shop.Get<IStoreService>();

            Assert.Equal((false, "Forbidden"), Reply(await stores.CreateStore(new CreateStoreRequest { Name = "Forbidden store" })));
            Assert.Equal((false, "Forbidden"), Reply(await stores.UpdateStore(new UpdateStoreRequest { Id = "1", Name = "Forbidden store" })));
            Assert.Equal((false, "Forbidden"), Reply(await stores.DeleteStore("1")));
            Assert.Equal((false, "Forbidden"), Reply(await stores.GetProducts()));
            // Admin search does not report Forbidden here; it succeeds with an empty store list.
            Assert.Empty((await stores.SearchStoresByAdmin(new SearchStoreRequest { Name = "Forbidden store" })).Data!.Stores);
        }

        [Fact]
        public async Task QuickPayGetsANonZeroResultOnABadSignatureAndThrowsWithoutAGateway()
        {
            var payment = _shop.Get<IPaymentService>();
            var endpoint = PaymentService.Endpoint;
            // A second backend with a different gateway secret key, so signatures made by
            // PaymentService do not match it.
            var otherGateway = await Shop.StartBackend("--Gateway:SecretKey=another-secret");
            // Binding port 0 lets the OS pick a free port; stopping the listener leaves that port
            // closed, so the later call to it is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                PaymentService.Endpoint = otherGateway.Urls.Single() + "/v2/gateway/api/create";
                var rejected = await payment.QuickPayMomo("Order 13", "http://127.0.0.1/return", "1000");
                Assert.NotEqual(0, (int)rejected.Data!["resultCode"]!);

                PaymentService.Endpoint = $"http://127.0.0.1:{closedPort}/v2/gateway/api/create";
                // An unreachable gateway surfaces as a thrown WebException rather than as a failed
                // ApiResponse.
                await Assert.ThrowsAsync<WebException>(() => payment.QuickPayMomo("Order 14", "http://127.0.0.1/return", "1000"));
            }
            finally
            {
                PaymentService.Endpoint = endpoint;
                await otherGateway.StopAsync();
            }
        }
    }
}
