/*
 * Response envelopes from the backend: ret is the result code (1 means success in HttpCode), msg
 * is the message, and data is the payload, either typed through T or kept as a raw string.
 */
namespace UnityPackages.Business.CmNetwork
{
    public class HttpResult<T>
    {
        public HttpResult()
        {
        }

        public HttpResult(int _ret, string _msg)
        {
            this.ret = _ret;
            this.msg = _msg;
        }

        public int ret { get; set; }
        public string msg { get; set; }
        public T data { get; set; }
    }

    public class HttpStringResult
    {
        public HttpStringResult(int _ret, string _msg)
        {
            this.ret = _ret;
            this.msg = _msg;
        }

        public int ret { get; set; }
        public string msg { get; set; }
        public string data { get; set; }
    }
}
