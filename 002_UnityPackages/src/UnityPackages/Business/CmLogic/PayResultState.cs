/*
 * Payment outcome codes: zero means success, and each negative value is a distinct failure.
 */
namespace UnityPackages.Business.CmLogic
{
    internal enum PayResultState
    {
        ERR_OK = 0,
        ERR_COMM = -1,
        ERR_USER_CANCEL = -2,
        ERR_SENT_FAILED = -3,
        ERR_AUTH_DENIED = -4,
        ERR_UNSUPPORT = -5,
    }
}
