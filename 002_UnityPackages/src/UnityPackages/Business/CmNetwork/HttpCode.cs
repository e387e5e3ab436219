/*
 * Integer result codes for backend calls, where 1 is the success value.
 */
namespace UnityPackages.Business.CmNetwork
{
    public class HttpCode
    {
        /// <summary>
        /// 返回码成功
        /// </summary>
        public const int CODE_REQUEST_SUCCESS = 1;
        public const int CODE_USUER_IS_EXIST = 12005;
        public const int CODE_API_IS_ERROR = 65532;
        public const int CODE_SERVICE_IS_ERROR = 65535;
    }
}
