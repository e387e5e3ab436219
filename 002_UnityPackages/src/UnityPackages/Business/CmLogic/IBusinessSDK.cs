/*
 * Root service, initialised from a BusinessSDK.Builder, that hands out the login, recharge, shop
 * and server-request helpers.
 */
namespace UnityPackages.Business.CmLogic
{
    public interface IBusinessSDK
    {
        void Init(BusinessSDK.Builder builder);

        void Destroy();

        IBusinessLogin LoginHelper();
        
        IBusinessRecharge RechargeHelper();

        IBusinessShop ShopHelper();

        IRequestServer RequestServerHelper();
    }
}
