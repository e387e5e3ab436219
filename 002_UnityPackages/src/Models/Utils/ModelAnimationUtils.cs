/*
 * Null-checked helpers for driving a model's Animator: firing triggers by hashed id, pausing and
 * resuming through playback speed, setting up the level-based state, and checking the current
 * state's name. Each method returns quietly when the object or its Animator is missing.
 */
using UnityEngine;

namespace Models.Utils
{
    public static class ModelAnimationUtils
    {
        public const string ModelIdleAnimationName = "BaseLayer.Idle";

        public static void Play(Animator animator, int animId)
        {
            if (animator == null)
            {
                return;
            }
            // animId is an Animator parameter hash, as used by the AnimationIds constants.
            animator.SetTrigger(animId);
        }

        public static void Play(GameObject obj, int animId)
        {
            if (obj == null)
            {
                return;
            }
            var animator = obj.GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }
            Play(animator, animId);
        }

        public static void PauseAnimation(GameObject obj, int layer = 0)
        {
            if (obj == null)
            {
                return;
            }
            var animator = obj.GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }
            // Speed 0 freezes every layer; ResumeAnimation sets it back to 1. The layer argument
            // is not used.
            animator.speed = 0;
        }

        public static void ResumeAnimation(GameObject obj, int layer = 0)
        {
            if (obj == null)
            {
                return;
            }
            var animator = obj.GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }
            animator.speed = 1;
        }

        public static void ChangeBaoState(GameObject obj, int animId, int level = 0)
        {
            if (obj == null)
            {
                return;
            }
            // Reset is fired first so the level-up state starts over; a level of 0 leaves
            // CurrentLevel as it was before animId fires.
            Play(obj, AnimationIds.Bao.Reset);
            var animator = obj.GetComponent<Animator>();
            if (animator != null && level != 0)
            {
                animator.SetInteger(AnimationIds.Bao.CurrentLevel, level);
            }
            Play(obj, animId);
        }

        public static bool IsPlayingAnimation(GameObject modelObj, string name, int layer = 0)
        {
            if (modelObj == null || string.IsNullOrEmpty(name))
            {
                return false;
            }
            var animator = modelObj.GetComponent<Animator>();
            if (animator == null)
            {
                return false;
            }
            // The name must include the layer prefix, as in ModelIdleAnimationName.
            return animator.GetCurrentAnimatorStateInfo(layer).IsName(name);
        }
    }
}
