/*
 * Turns device tilt into animation triggers on the human model. Each frame Update checks for a
 * side shake and for the device being turned over. LateUpdate then stores the acceleration for the
 * next frame's comparison and releases the shake latches. Both checks use hysteresis flags so that
 * a single motion fires its trigger only once.
 */
using System;
using Models.Utils;
using UnityEngine;

namespace Models.Human
{
    public class HumanGravitySensorController : MonoBehaviour
    {
        private Live2D.Cubism.Core.CubismParameter _bodyYParameter;
        private Live2D.Cubism.Core.CubismParameter _headZParameter;
        private Animator _animator;

        /// <summary>
        /// Acceleration is in g along the device's x axis: below -0.75 counts as a left shake and
        /// above 0.75 as a right shake.
        /// </summary>
        private const float LeftThresholdX = -0.75f;

        private const float RightThresholdX = 0.75f;

        /// <summary>
        /// A latched shake is released once x comes back within ±0.5.
        /// </summary>
        private const float ResetThresholdX = 0.5f;

        private const float TiltThreshold = 0.4f;

        private Vector3 _lastFrameAcceleration;

        private bool _isLeftShake;
        private bool _isRightShake;
        private bool _isReserve;
        private float _lastTiltOffSet;

        /// <summary>
        /// Plays Dizziness only when y goes above 0.9 while the flag is clear; a later reading
        /// below -0.9 clears the flag without playing anything, so the next upright reading can
        /// play it again.
        /// </summary>
        private void ReserveAnim()
        {
            var reserve = false;
            var y = Input.acceleration.y;
            if (y > 0.9f && !_isReserve) {
                reserve = true;
                _isReserve = true;
                KLog.Debug("--- 当前正 ---");
            }
            if (y < -0.9f && _isReserve) {
                reserve = true;
                _isReserve = false;
                KLog.Debug("--- 当前倒 ---");
            }
            if (reserve && _isReserve) {
                KLog.Debug("--- rotate robot = " + _isReserve);
                ModelAnimationUtils.Play(gameObject, AnimationIds.Aii.Dizziness);
            }
        }
        
        private void Start()
        {
            // The animator is cached before the early return, so shake and flip triggers still
            // work when the parameter objects are missing.
            _animator = GetComponent<Animator>();
            var bodyAngle = transform.Find("Parameters/PARAM_BODY_ANGLE_Z");
            var head = transform.Find("Parameters/PARAM_ANGLE_Z");
            if (bodyAngle == null) {
                KLog.Debug("-- find obj = null");
                return;
            }
            _headZParameter = head.GetComponent<Live2D.Cubism.Core.CubismParameter>();
            _bodyYParameter = bodyAngle.GetComponent<Live2D.Cubism.Core.CubismParameter>();
        }

        private void Update()
        {
            Shake();
            ReserveAnim();
        }

        private void ChangeBodyY()
        {
            if (!IsPlayIdleAnim()) {
                return;
            }
            var xAcceleration = Input.acceleration.x;
            if (xAcceleration is < TiltThreshold and > 0
                || xAcceleration is > -TiltThreshold and < 0) {
                return;
            }
            
            var offset = Math.Abs(xAcceleration) / xAcceleration * (Math.Abs(xAcceleration) - TiltThreshold);
            if (Math.Abs(offset) - _lastTiltOffSet < 0.05f) {
                return;
            }
            _bodyYParameter.Value = offset * Math.Abs(_bodyYParameter.MaximumValue);
            KLog.Debug($"-- x = {xAcceleration}, offset = {offset}, max = {_bodyYParameter.Value * offset}");
        }

        private bool IsPlayIdleAnim()
        {
            if (_animator == null) {
                return false;
            }
            return _animator.GetCurrentAnimatorStateInfo(0).IsName("BaseLayer.Idle");
        }
        
        /// <summary>
        /// Runs after Update, so Shake compares the current reading with the previous frame's. A
        /// latch is released only when x goes, between two frames, from past the threshold to
        /// within 0.5; for example, from -0.8 to -0.3 releases the left latch, but from -0.6 to
        /// -0.3 does not.
        /// </summary>
        private void LateUpdate()
        {
            if (_lastFrameAcceleration.x < LeftThresholdX && Math.Abs(Input.acceleration.x) < ResetThresholdX) {
                _isLeftShake = false;
            }
            
            if (_lastFrameAcceleration.x > RightThresholdX && Math.Abs(Input.acceleration.x) < ResetThresholdX) {
                _isRightShake = false;
            }
            _lastFrameAcceleration = Input.acceleration;
        }

        private void Shake()
        {
            var xAcceleration = Input.acceleration.x;
            // A shake needs x to move further out than last frame and past the threshold, so
            // holding the device tilted still does not fire again.
            if (xAcceleration < _lastFrameAcceleration.x && xAcceleration < LeftThresholdX) {
                ShakeLeft();
            } else if (xAcceleration > _lastFrameAcceleration.x && xAcceleration > RightThresholdX) {
                ShakeRight();
            }
        }

        private void ShakeLeft()
        {
            // While the left latch is set, more left readings play nothing; the left shake plays
            // the AnimationIds.Aii.ShakeRight trigger.
            if (_isLeftShake) {
                return;
            }
            _isLeftShake = true;
            ModelAnimationUtils.Play(_animator, AnimationIds.Aii.ShakeRight);
        }

        private void ShakeRight()
        {
            // The right shake plays the AnimationIds.Aii.ShakeLeft trigger, guarded by its own
            // latch.
            if (_isRightShake) {
                return;
            }
            _isRightShake = true;
            ModelAnimationUtils.Play(_animator, AnimationIds.Aii.ShakeLeft);
        }
    }
}
