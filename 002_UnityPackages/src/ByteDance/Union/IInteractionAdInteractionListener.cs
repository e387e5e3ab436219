/*
 * Receives the click, show and dismiss events of an interaction ad.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();

        void OnAdShow();

        void OnAdDismiss();
    }
}
