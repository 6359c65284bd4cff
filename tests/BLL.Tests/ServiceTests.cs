/*
 * Exercises the collection, consumption-type, province, recommendation, cart and payment services
 * end to end against the shared backend, reading each change back through the same services. The
 * constructor signs in with the default token because the signed-in user lives on the shared
 * fixture and another class may have cleared it. Each test uses its own names, city ids or user
 * ids, and its expected lists hold only what that test created.
 */
using BLL.Requests;
using BLL.Services.Constracts;

namespace BLL.Tests
{
    [Collection(nameof(Shop))]
    public class ServiceTests
    {
        private readonly Shop _shop;

        public ServiceTests(Shop shop)
        {
            _shop = shop;
            _shop.SignIn();
        }

        [Fact]
        public async Task CollectionsAreSearchedByNameAndStatusCreatedWithAnImageUpdatedAndDeleted()
        {
            var collections = _shop.Get<ICollectionService>();
            var summer = (await collections.CreateCollection(new CreateCollectionRequest
            {
                Name = "Summer menu", Status = true, File = Shop.Image("summer.png", "sun")
            })).Data!;
            var winter = (await collections.CreateCollection(new CreateCollectionRequest { Name = "Winter menu", Status = false })).Data!;

            // Searching "MENU" matches both names, so the name filter is expected to ignore case;
            // results come back in creation order.
            Assert.Equal(new[] { summer, winter }, (await collections.SearchCollection(new SearchCollectionRequest { Name = "MENU" })).Data!.Collections.Select(x => x.Id));
            // Adding Status = false narrows the same search to the inactive winter collection.
            Assert.Equal(new[] { winter }, (await collections.SearchCollection(new SearchCollectionRequest { Name = "menu", Status = false })).Data!.Collections.Select(x => x.Id));
            // Uploaded reads the stored file back from the upload folder, so "sun" shows the image
            // bytes were saved under the returned name.
            Assert.Equal("sun", Shop.Uploaded((await collections.GetDetailsCollection(summer)).Data!.Image));

            // The update resends Name and sets a new File and Status true; the asserts below check
            // that both took effect.
            await collections.UpdateCollection(new UpdateCollectionRequest { Id = winter, Name = "Winter menu", Status = true, File = Shop.Image("snow.png", "snow") });
            var updated = (await collections.GetDetailsCollection(winter)).Data!;
            Assert.True(updated.Status);
            Assert.Equal("snow", Shop.Uploaded(updated.Image));

            Assert.True((await collections.DeleteCollection(summer)).IsSuccess);
            // After the delete, only winter remains in a search that earlier returned both.
            Assert.Equal(new[] { winter }, (await collections.SearchCollection(new SearchCollectionRequest { Name = "menu" })).Data!.Collections.Select(x => x.Id));
        }

        [Fact]
        public async Task ConsumptionCategoriesOfACityAndTheirTypesAreCreatedReadUpdatedAndDeleted()
        {
            var service = _shop.Get<IConsumpTypeService>();
            var food = (await service.CreateCategoryConsumpType(new CreateCategoryConsumpTypeRequest { CityId = "consump-city", Name = "Food" })).Data!;
            var drink = (await service.CreateCategoryConsumpType(new CreateCategoryConsumpTypeRequest { CityId = "consump-city", Name = "Drink" })).Data!;
            // The rename keeps its position: the list afterwards is Food then Drinks, in creation
            // order.
            await service.UpdateCategoryConsumpType(new UpdateCategoryConsumpTypeRequest { Id = drink, CityId = "consump-city", Name = "Drinks" });
            Assert.Equal(new[] { "Food", "Drinks" }, (await service.GetCategoriesConsumpTypeByCity("consump-city")).Data!.Select(x => x.Name));

            var street = (await service.CreateConsumpType(new CreateConsumpTypeRequest { CategoryConsumpTypeId = food, Name = "Street" })).Data!;
            var fine = (await service.CreateConsumpType(new CreateConsumpTypeRequest { CategoryConsumpTypeId = food, Name = "Fine" })).Data!;
            await service.UpdateConsumpType(new UpdateConsumpTypeRequest { Id = fine, CategoryConsumpTypeId = food, Name = "Fine dining" });
            Assert.Equal(new[] { "Street", "Fine dining" }, (await service.GetConsumpTypesByCategory(food)).Data!.Select(x => x.Name));

            Assert.True((await service.DeleteConsumpType(street)).IsSuccess);
            Assert.True((await service.DeleteCategoryConsumpType(drink)).IsSuccess);
            // Deleting one type and one category leaves only fine under food and only food in the
            // city.
            Assert.Equal(new[] { fine }, (await service.GetConsumpTypesByCategory(food)).Data!.Select(x => x.Id));
            Assert.Equal(new[] { food }, (await service.GetCategoriesConsumpTypeByCity("consump-city")).Data!.Select(x => x.Id));
        }

        [Fact]
        public async Task ProvinceLookupsFollowCitiesDistrictsAndWards()
        {
            var province = _shop.Get<IProvinceService>();

            var cities = (await province.GetCities()).Data!;
            var city = (await province.GetCityDefault()).Data!;
            // Relies on the backend's seeded province data: more than one city, with the default
            // city among them.
            Assert.True(cities.Count > 1);
            Assert.Contains(cities, x => x.Id == city.Id);
            Assert.Equal(city.Name, (await province.GetCity(city.Id!)).Data!.Name);

            var districts = (await province.GetDistrictsByCity(city.Id!)).Data!;
            // More than one district is required, and districts[0] is read just below.
            Assert.True(districts.Count > 1);
            Assert.All(districts, x => Assert.Equal(city.Id, x.CityId));
            var district = (await province.GetDistrictById(districts[0].Id!)).Data!;
            Assert.Equal(districts[0].Name, district.Name);

            var wards = (await province.GetWardsByDistrict(district.Id!)).Data!;
            // wards[1] below needs at least two wards, which this assert guarantees.
            Assert.True(wards.Count > 1);
            Assert.All(wards, x => Assert.Equal(district.Id, x.DistrictId));
            Assert.Equal(wards[1].Name, (await province.GetWardById(wards[1].Id!)).Data!.Name);
        }

        [Fact]
        public async Task RecommendationsOfAStoreListItsProductsMostOrderedFirst()
        {
            var stores = _shop.Get<IStoreService>();
            var cart = _shop.Get<ICartService>();
            var category = (await stores.CreateCategoryProduct(new CreateCategoryProductRequest { StoreId = "recommend-store", Name = "Tea" })).Data!;
            var green = (await stores.CreateProduct(new CreateProductRequest { CategoryProductId = category, Name = "Green tea" })).Data!;
            var black = (await stores.CreateProduct(new CreateProductRequest { CategoryProductId = category, Name = "Black tea" })).Data!;
            // Each product is ordered once by the same user, black with quantity 3 and green with
            // 1, so the expected black-then-green order ranks products by quantity ordered.
            await cart.OrderNow(new OrderRequest { UserId = "recommend-user", ProductId = green, Quantity = 1 });
            await cart.OrderNow(new OrderRequest { UserId = "recommend-user", ProductId = black, Quantity = 3 });

            var recommended = await _shop.Get<IRecommendationSystemService>().GetProductsRecommend("recommend-store");

            Assert.True(recommended.IsSuccess);
            Assert.Equal(new[] { black, green }, recommended.Data!.Select(x => x.Id));
        }

        [Fact]
        public async Task OrdersMakeCartsReadBackPerUserAndById()
        {
            var cart = _shop.Get<ICartService>();
            var category = (await _shop.Get<IStoreService>().CreateCategoryProduct(new CreateCategoryProductRequest { StoreId = "cart-store", Name = "Fruit" })).Data!;
            var mango = (await _shop.Get<IStoreService>().CreateProduct(new CreateProductRequest { CategoryProductId = category, Name = "Mango", Price = 12500m })).Data!;

            var first = await cart.OrderNow(new OrderRequest { UserId = "cart-user", ProductId = mango, Quantity = 2 });
            // A second order for the same product by the same user makes a second cart rather than
            // adding to the first, as the two totals below show.
            await cart.OrderNow(new OrderRequest { UserId = "cart-user", ProductId = mango, Quantity = 4 });

            Assert.True(first.IsSuccess);
            // Totals are price times quantity: 12500 times 2 gives 25000 and 12500 times 4 gives
            // 50000, listed in the order placed.
            Assert.Equal(new[] { 25000m, 50000m }, (await cart.GetCartsByUser("cart-user")).Data!.Select(x => x.Total));
            // OrderNow's Data is the new cart id, which GetCart resolves back to the first order.
            var read = (await cart.GetCart(first.Data!)).Data!;
            Assert.Equal(("cart-user", mango, 2), (read.UserId, read.ProductId, read.Quantity));
        }

        [Fact]
        public async Task QuickPaySignsTheOrderAndReturnsTheGatewayReply()
        {
            // The amount is passed as a string and the gateway echoes it back in the same form.
            var paid = await _shop.Get<IPaymentService>().QuickPayMomo("Order 12", "http://127.0.0.1/return", "150000");

            Assert.True(paid.IsSuccess);
            // A resultCode of 0 marks the signature as accepted, unlike the non-zero code the
            // error test gets from a gateway with another secret key.
            Assert.Equal(0, (int)paid.Data!["resultCode"]!);
            Assert.Equal("150000", (string?)paid.Data["amount"]);
            Assert.False(string.IsNullOrEmpty((string?)paid.Data["payUrl"]));
        }
    }
}
