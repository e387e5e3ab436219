/*
 * Privilege-time unlock report sent to table mate_unlock_time. It carries an action (dialog shown,
 * ad clicked, unlock done) and a source (time picker or chat).
 */
using Plugins.Platform.Wrapper;


namespace Business.Report
{
    public class mate_unlock_time : Infoc
    {
        public const int ActionShowDialog = 1; //弹特权框
        public const int ActionClickWatchAd = 2; //点击看广告
        public const int ActionUnlockSuccess = 3; //解锁特权时间成功并播完广告

        /// <summary>
        /// Values for setSource; they share numbers with the action codes but go into a separate
        /// field.
        /// </summary>
        public const int SourceFromTime = 1; //来自于时间选择器
        public const int SourceFromChat = 2; //来自于聊天界面 
        

        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_unlock_time";
        }

        public mate_unlock_time setSource(int source)
        {
            set("source", source);
            return this;
        }

        public mate_unlock_time setAction(int action)
        {
            set("action", action);
            return this;
        }
    }
}
