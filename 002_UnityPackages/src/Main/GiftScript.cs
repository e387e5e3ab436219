/*
 * Plays a gift animation whenever the memory-full notification fires, and raises _OnGiftAnimFinish
 * once the animation has played through. The object hides while the frozen state is on and shows
 * again when it ends. Subscriptions made in Start are removed in OnDestroy.
 */
using Common.System.Base.Data;
using Numerical;
using System.Collections;
using UnityEngine;

namespace Main
{
    public class GiftScript : MonoBehaviour
    {
        private Animator _anim;

        public event OnGiftAnimFinish _OnGiftAnimFinish;

        // Start is called before the first frame update
        void Start()
        {
            _anim = GetComponent<Animator>();
            // PlayAnim receives the memory level and value but uses neither.
            NumericalManager.GetInstance().RegisterMemoryFullSubscriber(PlayAnim);
            FrozenManager.GetInstance().RegisterFrozenStart(OnFrozenStart);
            FrozenManager.GetInstance().RegisterFrozenFinish(OnFrozenFinish);
            // The object hides at once if already frozen. It subscribes first, so OnFrozenFinish
            // can still show it again.
            if(PrefsUtils.IsFrozen())
            {
                this.gameObject.SetActive(false);
            }
        }

        private void PlayAnim(int memoryLevel, int memoryValue)
        {
            // The flag is set even when no Animator is present and the animation is skipped.
            PrefsUtils.SetShowingUpgradeDialog(true);
            if (null == _anim)
            {
                return;
            }
            // Restarts the state at normalized time 0 on layer 0.
            _anim.Play("Gift_Animation", 0, 0);
            StartCoroutine(WaitAnimStop());
        }

        IEnumerator WaitAnimStop()
        {
            // Waits one frame so the Animator has entered the new state before it is read.
            yield return null;
            if (_anim == null)
            {
                yield return null;
            }
            AnimatorStateInfo state = _anim.GetCurrentAnimatorStateInfo(0);
            if(state.IsName("Gift_Animation"))
            {
                // normalizedTime passes 1 once one full pass of the clip has played.
                if (state.normalizedTime > 1.0f)
                {
                    OnAnimFinish();
                    yield break;
                }
            }
            // If the animation is not finished or not yet in that state, a fresh coroutine checks
            // again on the next frame.
            StartCoroutine(WaitAnimStop());
        }

        private void OnFrozenStart()
        {
            this.gameObject.SetActive(false);
        }

        private void OnAnimFinish()
        {
            _OnGiftAnimFinish?.Invoke();
        }

        private void OnFrozenFinish()
        {
            this.gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
            NumericalManager.GetInstance().UnregisterMemoryFullSubscriber(PlayAnim);
            FrozenManager.GetInstance().UnRegisterFrozenStart(OnFrozenStart);
            FrozenManager.GetInstance().UnRegisterFrozenFinish(OnFrozenFinish);
        }

        public delegate void OnGiftAnimFinish();
    }
}
