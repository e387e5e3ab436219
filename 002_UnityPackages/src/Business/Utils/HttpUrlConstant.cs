/*
 * Server endpoints for the business requests. Each is a compile-time constant built by joining the
 * host, the version segment "1" and an API path, so changing Version moves every endpoint at once.
 */
namespace Business.Utils
{
    public class HttpUrlConstant
    {
        private const string MeetHost = "https://api-server.example/";
        private const string Version = "1";
        public const string UserInfo = MeetHost + Version + "/api/me";
        public const string CoolingTimeAdStart = MeetHost + Version + "/api/ad/cool/start";
        public const string CoolingTimeAdEnd = MeetHost + Version + "/api/ad/cool/finish";
        public const string UpGradeAdStart = MeetHost + Version + "/api/ad/double/start";
        public const string UpGradeAdEnd = MeetHost + Version + "/api/ad/double/finish";
        public const string UpGradeCoins = MeetHost + Version + "/api/upgrade";
    }
}
