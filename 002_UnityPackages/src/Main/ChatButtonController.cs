/*
 * Drives the "isSelected" and "isGuide" flags on the Animator of the child named "HeartButton". A
 * guide state set before Start is cached and applied once the Animator is found.
 */
using UnityEngine;

namespace Main
{
    public class ChatButtonController : MonoBehaviour
    {
        /// <summary>
        /// The parameter names are hashed once, so each SetBool call skips a string lookup.
        /// </summary>
        private static readonly int IsSelected = Animator.StringToHash("isSelected");
        private static readonly int IsGuide = Animator.StringToHash("isGuide");
        

        private Animator _animator;

        private bool _isRotated;
        private bool _isGuide;

        private void Start()
        {
            Transform heartObj = transform.Find("HeartButton");
            _animator = heartObj.GetComponent<Animator>();
            // Re-applies any guide state that was set before Start, when _animator was still null.
            SetGuideState(_isGuide);
        }

        public void SetGuideState(bool state)
        {
            _isGuide = state;
            if (_animator != null)
            {
                _animator.SetBool(IsGuide, state);
            }
        }


        public void RotateOrRollBack()
        {
            if (_animator != null)
            {
                // This only clears isSelected; Rotate is what sets it.
                _animator.SetBool(IsSelected, false);
            }
        }

        public void Rotate()
        {
            if (_animator != null)
            {
                _animator.SetBool(IsSelected, true);
            }
        }
    }
}
