/*
 * Recharge error codes: 5000x for order and verification failures, 60001 when verification is
 * needed, and 70001 for cancellation.
 */
namespace UnityPackages.Business.CmModel
{
    public enum RECHARGE_ERROR_CODE
    {
        ORDER_FAIL = 50000,
        VERIFY_ORDER_FAIL = 50001,
        NEED_VERIFY_ORDER = 60001,
        CANCEL_RECHARGE = 70001,
    }
}
