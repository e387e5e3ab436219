/*
 * Plays the second-page music and opens the wardrobe UI, passing the scene's guide parameter as
 * need_show_guide; the music stops when the scene is destroyed.
 */
using Common.System.Base.UI.Core;
using Main;

namespace Wardrobe
{
public class WardrobeScene : BaseScene
{
    void Start()
    {
        GlobalAudioController.GetInstance().PlaSecondPageBgm();

        var parameters = new System.Collections.Generic.Dictionary<string, object>();
        parameters.Add("need_show_guide", Scenes.Base.MSceneManager.GetParam<int>("guide"));

        UiManager.Instance.OpenUi("UiWardrobe", parameters, UiManager.Instance.transform);
    }

    void OnDestroy()
    {
        GlobalAudioController.GetInstance().StopBgm();
    }
}
}
