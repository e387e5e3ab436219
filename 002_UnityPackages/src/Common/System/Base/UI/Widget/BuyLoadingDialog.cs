/*
 * A BaseUi subclass whose OnInitUi is empty, so initialisation does nothing.
 */
using Common.System.Base.UI.Core;

namespace Common.System.Base.UI.Widget
{
    public class BuyLoadingDialog : BaseUi
    {
        public override void OnInitUi()
        {
        }
    }
}
