/*
 * Backend endpoint URLs, each built at compile time by appending a path to one of three host
 * constants. Device login, registration and logout go to the account host. Product listing and
 * purchase go to the shop host. Payment listing, ordering and order verification go to the wallet
 * host.
 */
namespace UnityPackages.Business.CmNetwork
{
    public class HttpConst
    {
        public const string ACCOUNT_HOST = @"https://account-gateway.example";
        public const string WALLET_HOST = @"https://wallet-service.example";
        public const string SHOP_HOST = @"https://mall-service.example";

        public const string DEVICE_LOGIN_URL = ACCOUNT_HOST + @"/6/cgi/device_login";
        public const string DEVICE_REGIST_URL = ACCOUNT_HOST + @"/6/cgi/device_register";
        public const string DEVICE_LOGOUT_URL = ACCOUNT_HOST + @"/6/cgi/logout";

        public const string GET_SHOP_PROPS_LIST_URL = SHOP_HOST + @"/1/product/list";
        public const string PAY_SHOP_PROPS_URL = SHOP_HOST + @"/1/product/pay";

        public const string GET_PAY_LIST_URL = WALLET_HOST + @"/1/pay/list";
        public const string GET_PAY_ORDER_URL = WALLET_HOST + @"/1/pay/order";
        public const string GET_VERIFY_ORDER_URL = WALLET_HOST + @"/1/pay/order/verify";
        
    }
}
