/*
 * A singleton entry point holding six configuration strings copied from a Builder, plus one fixed
 * instance each of the login, recharge, shop and request-server helpers. Init copies the values
 * and calls Init on the login, recharge and shop helpers. Destroy runs Init with a new Builder,
 * which sets all six strings back to null. Builder setters chain and return the same builder.
 */
using UnityPackages.Business.CmNetwork;

namespace UnityPackages.Business.CmLogic
{
    // 业务SDK入口：保存Builder配置的密钥，提供登录、充值、商店、业务请求的实现
    public class BusinessSDK : SingleTon<BusinessSDK>, IBusinessSDK
    {
        /// <summary>
        /// These values change only through Init.
        /// </summary>
        public string appSalt { get; private set; }
        public string appSecret { get; private set; }
        public string walletSecret { get; private set; }
        public string businessSecret { get; private set; }
        public string clientId { get; private set; }
        public string clientSecret { get; private set; }

        /// <summary>
        /// Created with the singleton; the same instances are returned on every call and are kept
        /// across Destroy.
        /// </summary>
        private readonly IBusinessLogin mLogin = new BusinessLoginImp();
        private readonly IBusinessRecharge mRecharge = new BusinessRechargeImp();
        private readonly IBusinessShop mShop = new BusinessShopImp();
        private readonly IRequestServer mRequestServer = new RequestServerImp();

        public void Init(Builder builder)
        {
            appSalt = builder.appSalt;
            appSecret = builder.appSecret;
            walletSecret = builder.walletSecret;
            businessSecret = builder.businessSecret;
            clientId = builder.clientId;
            clientSecret = builder.clientSecret;
            // The request-server helper has no Init call here.
            mLogin.Init();
            mRecharge.Init();
            mShop.Init();
        }

        public void Destroy()
        {
            // A new Builder's fields are all null, so this clears every stored value.
            Init(new Builder());
        }

        public IBusinessLogin LoginHelper()
        {
            return mLogin;
        }

        public IBusinessRecharge RechargeHelper()
        {
            return mRecharge;
        }

        public IBusinessShop ShopHelper()
        {
            return mShop;
        }

        public IRequestServer RequestServerHelper()
        {
            return mRequestServer;
        }

        /// <summary>
        /// Fields are internal so Init can read them directly.
        /// </summary>
        public class Builder
        {
            internal string appSalt;
            internal string appSecret;
            internal string walletSecret;
            internal string businessSecret;
            internal string clientId;
            internal string clientSecret;

            public Builder setAppSalt(string salt)
            {
                appSalt = salt;
                return this;
            }

            public Builder setAppSecret(string secret)
            {
                appSecret = secret;
                return this;
            }

            public Builder setWalletSecret(string secret)
            {
                walletSecret = secret;
                return this;
            }

            public Builder setBusinessSecret(string secret)
            {
                businessSecret = secret;
                return this;
            }

            public Builder setClientId(string id)
            {
                clientId = id;
                return this;
            }

            public Builder setClientSecret(string secret)
            {
                clientSecret = secret;
                return this;
            }

            /// <summary>
            /// Returns the same object. Init copies the values, so changing the builder after Init
            /// does not affect the SDK.
            /// </summary>
            public Builder Build()
            {
                return this;
            }
        }
    }
}
