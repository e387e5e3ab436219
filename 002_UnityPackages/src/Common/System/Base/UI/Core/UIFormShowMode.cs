/*
 * Chooses whether showing a form leaves other forms visible (Normal) or hides them (HideOther).
 */
namespace Common.System.Base.UI.Core
{
    public enum UIFormShowMode//界面显示的模式
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        Normal,
        /// <summary>
        /// 隐藏其他界面	
        /// </summary>
        HideOther,
    }
}
