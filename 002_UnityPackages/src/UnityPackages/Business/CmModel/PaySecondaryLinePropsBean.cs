/*
 * Carries a single count value read from a server reply.
 */
using Newtonsoft.Json;

namespace UnityPackages.Business.CmModel
{
   public class PaySecondaryLinePropsBean
    {
        public int count { get; set; }

    }
}
