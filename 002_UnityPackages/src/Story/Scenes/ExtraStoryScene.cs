/*
 * A story scene subtype with no behaviour of its own; its constructor only passes the GameObject
 * on to the StoryScene base.
 */
using UnityEngine;
using Common.Application;
using DG.Tweening;
using Scenes.Base;
using Story.Helper;
using Story.Nodes;
using Common.System.Base;
using Story.Scenes.Base;

namespace Story.Scenes
{
    public class ExtraStoryScene : StoryScene
    {
        public ExtraStoryScene(GameObject gameObject) : base(gameObject)
        {
        }
    }
}
