/*
 * Periodically plays a random animation on this GameObject. A coroutine waits, plays one animation
 * only if layer 0 is in the BaseLayer.Idle state, and then starts a fresh coroutine for the next
 * wait, so the loop continues until the GameObject is deactivated or destroyed.
 */
using System.Collections;
using Common.System.Base;
using Common.System.Base.Data;
using Common.System.Utils;
using Models.Utils;
using UnityEngine;

namespace Models
{
    public class ModelAnimationController : MonoBehaviour
    {
        private const float OffSet = 3.0f;
        /// <summary>
        /// Wait between attempts in seconds, as passed to WaitForSeconds.
        /// </summary>
        private const float PeerDelay = 33;

        private long _lastTime;

        private void Start()
        {
            StartDelayAnimation(PeerDelay);
        }

        private void StartDelayAnimation(float peerDelay)
        {
            StartCoroutine(Run(peerDelay));
        }

        private IEnumerator Run(float peerDelay)
        {
            yield return new WaitForSeconds(peerDelay);
            var delay = 0f;
            if (IsIdleAnimation())
            {
                delay = PlayRandomAnimation();
            }
            // The returned delay is added to PeerDelay; since PlayRandomAnimation returns 0 on
            // every path, each cycle waits 33 seconds.
            StartDelayAnimation(delay + PeerDelay);
        }

        private bool IsIdleAnimation()
        {
            // An Animator must sit on this same GameObject; it is fetched on every check.
            var animator = GetComponent<Animator>();
            return animator.GetCurrentAnimatorStateInfo(0).IsName("BaseLayer.Idle");
        }

        private float PlayRandomAnimation()
        {
            if (_lastTime != 0)
            {
                KLog.Debug("--- peer play ---" + (TimeUtils.getCurrentTime() - _lastTime));
            }

            _lastTime = TimeUtils.getCurrentTime();
            var animArrLength = AnimationIds.Aii.AnimArr.Length;
            var index = Tools.GetRandoms(1, animArrLength, 1)[0];
            KLog.Debug("---- index = " + index);
            // Ids below 100 resolve in the Aii table with offset 1, so id 1 plays its first entry;
            // an id with no entry gives 0, and then nothing is played.
            var hashId = AnimationIds.GetAnimHashCodeById(index);
            if (hashId == 0)
            {
                return 0;
            }

            ModelAnimationUtils.Play(gameObject, hashId);
            return 0;
        }
    }
}
