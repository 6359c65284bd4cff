/*
 * Holds the base address of a remote HTTP API, a route prefix per resource and the endpoint
 * suffixes for each, grouped as nested static classes. A full address is the base, a route and an
 * endpoint joined end to end by BuildUrl. Endpoints that contain {0} are composite format
 * templates, and an argument such as an id still has to be filled in with string.Format. Nothing
 * here performs a request.
 */
namespace BLL.Common
{
    public static class ConstantUrlApi
    {
        /// <summary>
        /// Joins the three parts by plain concatenation, with no separator, trimming or encoding
        /// added, which is why every route and endpoint here starts with "/" or is empty. For
        /// example, BuildUrl(IP, Product.ROUTE, Product.Enpoints.GET_BY_ID) gives the base plus
        /// "/products/{0}" and leaves the {0} placeholder unformatted. A null part is concatenated
        /// as an empty string.
        /// </summary>
        public static string BuildUrl(string path, string route, string endpoint)
        {
            return path + route + endpoint;
        }

        public static class VelneVanService
        {
            /// <summary>
            /// Base address passed as BuildUrl's path argument. It is a static field rather than a
            /// const, so it can be reassigned at run time. It has no trailing slash because every
            /// route begins with one.
            /// </summary>
            public static string IP = "https://api-host.example/api";

            public static class Account
            {
                public const string ROUTE = "/account";

                /// <summary>
                /// Each Enpoints class holds suffixes appended after its ROUTE. Several names share
                /// one suffix, such as GET_PROFILE and DELETE, so only the HTTP method chosen by
                /// the caller can tell those operations apart.
                /// </summary>
                public static class Enpoints
                {
                    public const string GET_ALL_PROFILES = "/profile";
                    public const string GET_PROFILE = "/profile/{0}";
                    public const string DELETE = "/profile/{0}";
                    public const string ACTIVE = "/profile/active/{0}";
                    public const string UPDATE_INFORMATION = "/profile";
                    public const string CHANGE_PASSWORD = "/profile/update-password";
                }
            }

            public static class Auth
            {
                public const string ROUTE = "/auth";

                public static class Enpoints
                {
                    //POST
                    public const string LOGIN = "/login";
                    public const string LOGIN_GOOGLE = "/login/google";
                    public const string LOGIN_FACEBOOK = "/login/facebook";
                    public const string REGISTER = "/register";

                    //PUT
                    public const string REFESH_TOKEN = "/refesh-token?refeshToken={0}";

                    //PATCH
                    public const string FORGET_PASSWORD = "/forget-password";
                    public const string CONFIRM_PINCODE = "/forget-password/confirm";
                    public const string CONFIRM_REGISTER = "/register/confirm";
                }
            }

            public static class BranchStore
            {
                public const string ROUTE = "/branch-stores";

                public static class Enpoints
                {
                    /// <summary>
                    /// An empty endpoint addresses the route itself, so GET_ALL, CREATE and UPDATE
                    /// all resolve to "/branch-stores" after the base. GET_BY_ID and DELETE
                    /// likewise share "/{0}".
                    /// </summary>
                    public const string GET_ALL = "";
                    public const string GET_BY_ID = "/{0}";
                    public const string CREATE = "";
                    public const string UPDATE = "";
                    public const string DELETE = "/{0}";
                    public const string ACTIVE = "/active/{0}";
                }
            }

            public static class Cart
            {
                public const string ROUTE = "/cart";

                public static class Enpoints
                {
                    /// <summary>
                    /// Cart endpoints nest under "/orders" below the "/cart" route.
                    /// GET_CARTS_BY_USER formatted with a user id becomes "/cart/orders/user/"
                    /// followed by that id.
                    /// </summary>
                    public const string ORDER = "/orders/create";
                    public const string GET_CART = "/orders/details/{0}";
                    public const string GET_CARTS_BY_USER = "/orders/user/{0}";

                }
            }

            public static class CategoryProduct
            {
                public const string ROUTE = "/category-products";

                public static class Enpoints
                {
                    public const string GET_ALL = "";
                    public const string GET_BY_ID = "/{0}";
                    public const string CREATE = "";
                    public const string UPDATE = "";
                    public const string DELETE = "/{0}";
                }
            }

            public static class Collection
            {
                public const string ROUTE = "/collections";

                public static class Enpoints
                {
                    public const string CREATE = "";
                    public const string UPDATE = "";
                    public const string DELETE = "/{0}";
                    public const string SEARCH_COLLECTION = "/search";
                    public const string GET_BY_ID = "/{0}";
                }
            }

            public static class ConsumpType
            {
                public const string ROUTE = "/categories-consumptype";

                public static class Enpoints
                {
                    //CATEGORY CONSUMP type
                    public const string CATEGORIES = "/{0}";
                    public const string CREATE_CATEGORY_CONSUMPTYPE = "";
                    public const string UPDATE_CATEGORY_CONSUMPTYPE = "";
                    public const string DELETE_CATEGORY_CONSUMPTYPE = "/{0}";

                    //CONSUMP TYPES
                    public const string CONSUMP_TYPES = "/{0}/consumptypes";
                    /// <summary>
                    /// Unlike CONSUMP_TYPES, which puts a category id before the "/consumptypes"
                    /// segment, these address consumption types directly under the route, with an
                    /// id after the segment where one is needed.
                    /// </summary>
                    public const string CREATE_CONSUMPTYPE = "/consumptypes";
                    public const string UPDATE_CONSUMPTYPE = "/consumptypes";
                    public const string DELETE_CONSUMPTYPE = "/consumptypes/{0}";
                }
            }

            public static class MachineLearning
            {
                public const string ROUTE = "/machine-learning";

                public static class Enpoints
                {
                    /// <summary>
                    /// The single {0} follows the route directly, giving "/machine-learning/" plus
                    /// the formatted value.
                    /// </summary>
                    public const string GET_PRODUCTS_RECOMMEND = "/{0}";
                }
            }

            public static class Product
            {
                public const string ROUTE = "/products";

                public static class Enpoints
                {
                    public const string GET_ALL = "";
                    public const string GET_BY_ID = "/{0}";
                    public const string CREATE = "";
                    public const string UPDATE = "";
                    public const string DELETE = "/{0}";
                }
            }

            public static class Province
            {
                public const string ROUTE = "/province";

                public static class Enpoints
                {
                    public const string CITIES = "/cities";
                    public const string GET_CITY_DEFAULT = "/cities/default";
                    /// <summary>
                    /// DISTRICTS and WARDS place {0} inside a parent segment (cities or districts),
                    /// while GET_CITY, GET_DISTRICT and GET_WARD below use singular segment names
                    /// followed by {0}.
                    /// </summary>
                    public const string DISTRICTS = "/cities/{0}/districts";
                    //GET
                    public const string WARDS = "/districts/{0}/wards";

                    public const string GET_CITY = "/city/{0}";
                    public const string GET_DISTRICT = "/district/{0}";
                    public const string GET_WARD = "/ward/{0}";

                    public const string FULL_ADDRESS = "/full-address/{0}";
                }
            }

            public static class Store
            {
                public const string ROUTE = "/store";

                public static class Enpoints
                {
                    public const string SEARCH = "/search";
                    public const string SEARCH_ADMIN = "/search-admin";
                    /// <summary>
                    /// GET_STORE and DELETE share "/{0}". CATEGORIES_PRODUCT puts its value before
                    /// "/categories", and PRODUCTS and GET_PRODUCT nest product addresses under
                    /// "/store".
                    /// </summary>
                    public const string GET_STORE = "/{0}";
                    public const string CATEGORIES_PRODUCT = "/{0}/categories";
                    public const string PRODUCTS = "/categories/{0}/products";
                    public const string GET_PRODUCT = "/products/{0}";
                    public const string CREATE = "";
                    public const string UPDATE = "";
                    public const string DELETE = "/{0}";
                    public const string ACTIVE = "/active/{0}";
                }
            }

        }
    }
}
