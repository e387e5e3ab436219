/*
 * Turns per-frame mouse state into a small touch-event stream for one model and detects clicks.
 * DispatchTouchEvent is called once per frame. A left press that lands on the model starts
 * tracking; after that, the press, any movement beyond one unit, and the release are reported to
 * TouchAction as MotionEvent values. Events collect in a list until release, and if the list then
 * holds exactly a press followed by a release, ClickAction receives the hits found at the press
 * position.
 */
using System;
using System.Collections.Generic;
using Common.System.Utils;
using UnityEngine;

namespace Models
{
    public class ModelTouchHelper<T>
    {
        public delegate List<T> GetHitObjects(Vector3 position);

        public delegate bool IsPositionOnModel(Vector3 position);

        public delegate void OnClick(List<T> t);

        public delegate void OnTouch(MotionEvent touchEvent);

        private const int ActionDown = 1;
        private const int ActionUp = 2;
        private const int ActionMove = 3;

        /// <summary>
        /// Events of the current gesture, cleared on each release; a capacity of 2 fits the
        /// press-release pair of a click.
        /// </summary>
        private readonly List<MotionEvent> _events = new List<MotionEvent>(2);
        private const float MinMoveOffset = 1f;
        /// <summary>
        /// Set when a press lands on the model and cleared on release; while it is false, every
        /// frame is ignored.
        /// </summary>
        private bool _isNeedConsume;
        private Vector3 _downPosition;

        public OnClick ClickAction { private get; set; }

        public OnTouch TouchAction { private get; set; }

        private void OnTouchEvent(MotionEvent motionEvent, GetHitObjects hitHandler)
        {
            if (hitHandler == null)
            {
                return;
            }

            // Add the event to the list.
            _events.Add(motionEvent);
            if (motionEvent.Action == ActionUp)
            {
                if (IsClickEvent())
                {
                    if (ClickAction != null)
                    {
                        // Hits are queried again at the press position rather than the release
                        // position, so a click reports what was under the pointer when it went
                        // down.
                        ClickAction(hitHandler(_events[0].Position));
                    }
                }

                if (_events.Count > 0)
                {
                    _events.Clear();
                }
            }
        }

        public void DispatchTouchEvent(IsPositionOnModel positionChecker, GetHitObjects hitHandler, bool isConsumeTouchEvent)
        {
            if (!isConsumeTouchEvent)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                // 只要点击到 canvas 中，就当做是点击到了模型
                if (positionChecker(Input.mousePosition))
                {
                    _isNeedConsume = true;
                }
            }

            if (!_isNeedConsume)
            {
                return;
            }
            
            MotionEvent touchEvent;
            
            if (Input.GetMouseButtonDown(0))
            {
                touchEvent.Action = ActionDown;
                _downPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touchEvent.Action = ActionUp;
                _isNeedConsume = false;
                _downPosition = Vector3.zero;
            }
            else if (Input.GetMouseButton(0))
            {
                // Held frames within one unit of the press on every axis are dropped, so jitter
                // neither creates move events nor breaks a click; any reported move makes the list
                // longer than two, which rules out a click.
                if (!IsMoveEvent(_downPosition, Input.mousePosition))
                {
                    return;
                }
                
                touchEvent.Action = ActionMove;
            }
            else
            {
                return;
            }

            touchEvent.ActionTime = TimeUtils.getCurrentTime();
            touchEvent.Position = Input.mousePosition;
            OnTouchEvent(touchEvent, hitHandler);

            if (TouchAction != null)
            {
                TouchAction(touchEvent);
            }
        }

        private bool IsMoveEvent(Vector3 down, Vector3 move)
        {
            if (Math.Abs(down.x - move.x) < MinMoveOffset &&
                Math.Abs(down.y - move.y) < MinMoveOffset &&
                Math.Abs(down.z - move.z) < MinMoveOffset)
            {
                return false;
            }

            return true;
        }

        private bool IsClickEvent()
        {
            if (_events.Count != 2)
            {
                return false;
            }

            return _events[0].Action == ActionDown && _events[1].Action == ActionUp;
        }
    }
}
