// Stand-in for the payment SDK a recharge hands its order to: no payment app here, so it answers -2 (user cancelled) unless test code sets TestPaid (then 0, paid).
namespace Billing
{
    public static class BillingService
    {
        public static bool TestPaid { get; set; }

        public static int Pay(string orderId)
        {
            return TestPaid ? 0 : -2;
        }
    }
}
