/*
 * Story scene for trigger sections, using the base StoryScene behaviour unchanged.
 */
using UnityEngine;
using Story.Scenes.Base;

namespace Story.Scenes
{
    public class TriggerStoryScene : StoryScene
    {
        public TriggerStoryScene(GameObject gameObject) : base(gameObject)
        {
        }
    }
}
