using UnityEngine;
using Common.AppUI;
using Common.Application;
using DG.Tweening;
using Scenes.Base;
using Story.Base;
using Story.Helper;
using Story.Nodes;
using Io.RenvaTor.Nl.Assets;
using Common.Download;
using Common.Report;
using Common.System.Base;
using Story.Scenes.Base;
using Story.Base.Expression;

namespace Story.Scenes
{
    public class ExtraStoryScene : StoryScene
    {
        public ExtraStoryScene(GameObject gameObject) : base(gameObject)
        {
        }
    }
}
