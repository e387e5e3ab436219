/*
 * Story scene for main sections, using the base StoryScene behaviour unchanged.
 */
using UnityEngine;
using Scenes.Base;
using Story.Scenes.Base;
using Main;
using Models.Utils;

namespace Story.Scenes
{
    public class MainStoryScene : StoryScene
    {
        public MainStoryScene(GameObject gameObject) : base(gameObject)
        {
        }
    }
}
