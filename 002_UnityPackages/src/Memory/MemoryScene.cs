using Common.System.Base.UI.Core;
using Main;

namespace Memory
{
    /// <summary>
    /// Starts the memory scene by playing the second-page background music and opening the
    /// "MemoryList" panel, and stops the music when the scene object is destroyed.
    /// </summary>
    public class MemoryScene : BaseScene
    {
        private void Start()
        {
            GlobalAudioController.GetInstance().PlaSecondPageBgm();
            UiManager.Instance.OpenUi("MemoryList", null, UiManager.Instance.transform);
        }
        
        private void OnDestroy()
        {
            GlobalAudioController.GetInstance().StopBgm();
        }
    }
}
