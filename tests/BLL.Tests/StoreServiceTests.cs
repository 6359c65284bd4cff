/*
 * Checks the store, branch, category and product operations of IStoreService against the shared
 * backend, each test creating its own records and reading them back through the same service. The
 * constructor signs in with the default token before resolving the service, since another class
 * may have cleared the shared fixture's user. Stores and branches are soft-deleted: deleted
 * records drop out of public lists but still appear in admin search or branch listings and can be
 * reactivated.
 */
using BLL.Requests;
using BLL.Services.Constracts;

namespace BLL.Tests
{
    [Collection(nameof(Shop))]
    public class StoreServiceTests
    {
        private readonly Shop _shop;
        private readonly IStoreService _stores;

        public StoreServiceTests(Shop shop)
        {
            _shop = shop;
            _shop.SignIn();
            _stores = shop.Get<IStoreService>();
        }

        [Fact]
        public async Task PublicSearchListsActiveStoresAndAdminSearchListsAll()
        {
            var tea = (await _stores.CreateStore(new CreateStoreRequest { Name = "Searchable Tea", CityId = "1" })).Data!;
            var coffee = (await _stores.CreateStore(new CreateStoreRequest { Name = "Searchable Coffee", CityId = "1" })).Data!;
            // The bakery does not match "searchable" and stays out of both results.
            await _stores.CreateStore(new CreateStoreRequest { Name = "Other Bakery", CityId = "1" });
            await _stores.DeleteStore(coffee);

            // Lowercase "searchable" still finds the "Searchable" names, so the search ignores
            // case.
            var found = await _stores.SearchStores(new SearchStoreRequest { Name = "searchable" });
            var foundByAdmin = await _stores.SearchStoresByAdmin(new SearchStoreRequest { Name = "searchable" });

            Assert.True(found.IsSuccess);
            // Public search hides the deleted coffee store; admin search still lists it after tea.
            Assert.Equal(new[] { tea }, found.Data!.Stores.Select(x => x.Id));
            Assert.Equal(new[] { tea, coffee }, foundByAdmin.Data!.Stores.Select(x => x.Id));
        }

        [Fact]
        public async Task StoresAreCreatedUpdatedWithAnImageDeletedAndReactivated()
        {
            // A separate city id means GetStoreByCity returns only these two stores.
            var first = (await _stores.CreateStore(new CreateStoreRequest { Name = "Noodles", Address = "1 Pho Hue", CityId = "stores-city" })).Data!;
            var second = (await _stores.CreateStore(new CreateStoreRequest { Name = "Rice", Address = "2 Pho Hue", CityId = "stores-city" })).Data!;

            var updated = await _stores.UpdateStore(new UpdateStoreRequest
            {
                Id = first, Name = "Noodle House", Address = "1 Pho Hue", CityId = "stores-city", File = Shop.Image("front.png", "front")
            });
            var read = (await _stores.GetStoreById(first)).Data!;
            Assert.True(updated.IsSuccess);
            Assert.Equal("Noodle House", read.Name);
            // The stored image name keeps the uploaded file's extension, and Uploaded confirms its
            // bytes.
            Assert.EndsWith(".png", read.Image);
            Assert.Equal("front", Shop.Uploaded(read.Image));

            await _stores.DeleteStore(second);
            Assert.Equal(new[] { first }, (await _stores.GetStoreByCity("stores-city")).Data!.Select(x => x.Id));

            var activated = await _stores.ActiveStore(second);
            Assert.True(activated.IsSuccess);
            // Reactivation puts second back in the city list, after first, in creation order.
            Assert.Equal(new[] { first, second }, (await _stores.GetStoreByCity("stores-city")).Data!.Select(x => x.Id));
        }

        [Fact]
        public async Task BranchStoresAreCreatedWithAnImageUpdatedDeletedAndReactivated()
        {
            var first = (await _stores.CreateBranchStore(new CreateBranchStoreRequest
            {
                StoreId = "1", Name = "Branch North", File = Shop.Image("north.jpg", "north")
            })).Data!;
            // The second branch has no image at creation; it gets its first image through the
            // update below.
            var second = (await _stores.CreateBranchStore(new CreateBranchStoreRequest { StoreId = "1", Name = "Branch South" })).Data!;
            Assert.Equal("north", Shop.Uploaded((await _stores.GetBranchStore(first)).Data!.Image));

            await _stores.UpdateBranchStore(new UpdateBranchStoreRequest { Id = second, StoreId = "1", Name = "Branch East", File = Shop.Image("east.jpg", "east") });
            var updated = (await _stores.GetBranchStore(second)).Data!;
            Assert.Equal("Branch East", updated.Name);
            Assert.Equal("east", Shop.Uploaded(updated.Image));

            await _stores.DeleteBranchStore(first);
            var all = (await _stores.GetBranchStores()).Data!;
            // A deleted branch stays in GetBranchStores with IsActive false rather than
            // disappearing.
            Assert.False(all.Single(x => x.Id == first).IsActive);
            Assert.True(all.Single(x => x.Id == second).IsActive);

            Assert.True((await _stores.ActiveBranchStore(first)).IsSuccess);
            Assert.True((await _stores.GetBranchStore(first)).Data!.IsActive);
        }

        [Fact]
        public async Task CategoriesOfAStoreAreCreatedReadUpdatedAndDeleted()
        {
            var store = (await _stores.CreateStore(new CreateStoreRequest { Name = "Category Store" })).Data!;
            var drinks = (await _stores.CreateCategoryProduct(new CreateCategoryProductRequest { StoreId = store, Name = "Drinks" })).Data!;
            var cakes = (await _stores.CreateCategoryProduct(new CreateCategoryProductRequest { StoreId = store, Name = "Cakes" })).Data!;
            // A product whose CategoryProductId is the store id; the next assert shows it is not
            // listed as a category of that store.
            await _stores.CreateProduct(new CreateProductRequest { CategoryProductId = store, Name = "Not a category" });

            Assert.Equal(new[] { "Drinks", "Cakes" }, (await _stores.GetCategoriesProductByStore(store)).Data!.Select(x => x.Name));
            // GetCategoriesProduct takes no store id, so the test checks only that cakes is among
            // its results.
            Assert.Contains((await _stores.GetCategoriesProduct()).Data!, x => x.Id == cakes);

            await _stores.UpdateCategoryProduct(new UpdateCategoryProductRequest { Id = drinks, StoreId = store, Name = "Cold drinks" });
            Assert.Equal("Cold drinks", (await _stores.GetCategoryProduct(drinks)).Data!.Name);

            Assert.True((await _stores.DeleteCategoryProduct(cakes)).IsSuccess);
            Assert.Equal(new[] { drinks }, (await _stores.GetCategoriesProductByStore(store)).Data!.Select(x => x.Id));
        }

        [Fact]
        public async Task ProductsOfACategoryAreCreatedWithAnImageReadUpdatedAndDeleted()
        {
            // The store id is not one created in this test; the category is created against it
            // directly.
            var category = (await _stores.CreateCategoryProduct(new CreateCategoryProductRequest { StoreId = "product-store", Name = "Bread" })).Data!;
            var baguette = (await _stores.CreateProduct(new CreateProductRequest
            {
                CategoryProductId = category, Name = "Baguette", Price = 15000m, File = Shop.Image("baguette.webp", "crust")
            })).Data!;
            var bun = (await _stores.CreateProduct(new CreateProductRequest { CategoryProductId = category, Name = "Bun", Price = 8000m })).Data!;

            Assert.Equal(new[] { "Baguette", "Bun" }, (await _stores.GetProductsByCategoryProduct(category)).Data!.Select(x => x.Name));
            Assert.Equal("crust", Shop.Uploaded((await _stores.GetProduct(baguette)).Data!.Image));
            // GetProducts needs the AccessToken claim, since the error tests get Forbidden without
            // it, and its list is not limited to this category, so bun is found by id and price.
            Assert.Contains((await _stores.GetProducts()).Data!, x => x.Id == bun && x.Price == 8000m);

            // The update resends category and name along with the new price; reading back checks
            // name and price together as one tuple.
            await _stores.UpdateProduct(new UpdateProductRequest { Id = bun, CategoryProductId = category, Name = "Sweet bun", Price = 9000m });
            var updated = (await _stores.GetProduct(bun)).Data!;
            Assert.Equal(("Sweet bun", 9000m), (updated.Name, updated.Price));

            Assert.True((await _stores.DeleteProduct(baguette)).IsSuccess);
            // Deleting the baguette leaves only bun in its category.
            Assert.Equal(new[] { bun }, (await _stores.GetProductsByCategoryProduct(category)).Data!.Select(x => x.Id));
        }
    }
}
