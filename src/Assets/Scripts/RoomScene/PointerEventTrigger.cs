/*
 * Turns Unity EventSystem pointer callbacks on this object into one stream of PointerEventState
 * values. OnDown is held back until the first drag callback, so a press that never drags sends
 * nothing before the click. OnUp is sent only if OnDown was. OnPointerClick decides whether the
 * press was a tap from the movement flag set while dragging and the time since the press. The
 * stream completes when the component is destroyed.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    /// <summary>
    /// スプライトへの押下、ドラッグ、離す、タップをひとつのストリームで通知するコンポーネント.
    /// ドラッグした時は 押下 => ドラッグ中... => 離す、動かさずに短く押した時は タップ だけを通知する
    /// (押下でドラッグ状態になるとポーズが解けるので、本を読んでいるわんにゃいとのタップが届かなくなる).
    /// </summary>
    public class PointerEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerClickHandler
    {
        public enum PointerEventState
        {
            None,
            OnDown,
            OnUp,
            OnSingleTap,
            OnDragging,
        }

        // タップとみなす移動量(スクリーン座標)
        const float TapMoveThreshold = 10f;

        // タップとみなす押下時間(秒)
        const float TapTimeThreshold = 0.5f;

        readonly Subject<PointerEventState> _pointerEventSubject = new Subject<PointerEventState>();

        Vector2 _downPosition;
        float _downTime;
        bool _isPressed = false;
        bool _isMoved = false;
        /// <summary>
        /// True once OnDown has been sent for the current press; it pairs each sent OnDown with
        /// exactly one OnUp.
        /// </summary>
        bool _isDownNotified = false;

        public IObservable<PointerEventState> PointerEvent
        {
            get { return _pointerEventSubject; }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _downPosition = eventData.position;
            _downTime = Time.realtimeSinceStartup;
            _isPressed = true;
            _isMoved = false;
            _isDownNotified = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Movement of more than 10 screen units from the press point marks the press as moved,
            // so the later click is not a tap. For example, moving 12 units sets the flag, but
            // moving 8 does not.
            if ((eventData.position - _downPosition).magnitude > TapMoveThreshold)
            {
                _isMoved = true;
            }
            if (!_isDownNotified)
            {
                _isDownNotified = true;
                _pointerEventSubject.OnNext(PointerEventState.OnDown);
            }
            _pointerEventSubject.OnNext(PointerEventState.OnDragging);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_isDownNotified)
            {
                _isDownNotified = false;
                _pointerEventSubject.OnNext(PointerEventState.OnUp);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Example: a click 0.6 s after the press counts as a long press and sends nothing,
            // while a click after 0.3 s without moving sends OnSingleTap.
            var isLongPress = _isPressed && Time.realtimeSinceStartup - _downTime > TapTimeThreshold;
            var isTap = !_isMoved && !isLongPress;
            // The flags are reset here, so the next click is judged from a fresh press.
            _isPressed = false;
            _isMoved = false;
            if (isTap)
            {
                _pointerEventSubject.OnNext(PointerEventState.OnSingleTap);
            }
        }

        void OnDestroy()
        {
            _pointerEventSubject.OnCompleted();
        }
    }
}
