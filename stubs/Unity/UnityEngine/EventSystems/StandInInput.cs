// Stand-in for what Unity's EventSystem and input module do with a finger on the screen: static helpers for tests and
// the example that deliver a tap or a drag on a GameObject through the same handler calls the engine makes
// (IPointer*Handler, I*DragHandler; Button.onClick and the UniRx trigger observables are reached through these).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public static class Input
    {
        // A tap on the object at its own position. Returns whether any handler received the press or the click.
        public static bool Click(GameObject target)
        {
            return target != null && Click(target, DefaultScreenPosition(target));
        }

        // A tap on the object at a screen position: enter, down, up, click, exit, as a touch screen sends them.
        public static bool Click(GameObject target, Vector2 screenPosition)
        {
            if (!Reachable(target))
            {
                return false;
            }
            var data = new PointerEventData { position = screenPosition, pressPosition = screenPosition };
            MoveFinger(screenPosition);
            SendToChain<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            var press = Press(target, data);
            var handled = press != null;
            if (press != null)
            {
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            }
            var clickObject = FindHandlerObject<IPointerClickHandler>(target);
            if (press != null && press == clickObject)
            {
                Send<IPointerClickHandler>(clickObject, h => h.OnPointerClick(data));
            }
            SendToChain<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            return handled;
        }

        // A finger moving onto the object (as in a swipe over it).
        public static bool PointerEnter(GameObject target)
        {
            if (!Reachable(target))
            {
                return false;
            }
            var position = DefaultScreenPosition(target);
            var data = new PointerEventData { position = position, pressPosition = position };
            return SendToChain<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        }

        // A finger leaving the object.
        public static bool PointerExit(GameObject target)
        {
            if (!Reachable(target))
            {
                return false;
            }
            var position = DefaultScreenPosition(target);
            var data = new PointerEventData { position = position, pressPosition = position };
            return SendToChain<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        }

        // A finger going down on the object and staying there (follow with PointerUp).
        public static bool PointerDown(GameObject target)
        {
            return target != null && PointerDown(target, DefaultScreenPosition(target));
        }

        public static bool PointerDown(GameObject target, Vector2 screenPosition)
        {
            if (!Reachable(target))
            {
                return false;
            }
            var data = new PointerEventData { position = screenPosition, pressPosition = screenPosition };
            MoveFinger(screenPosition);
            return FindHandlerObject<IPointerDownHandler>(target) != null && Press(target, data) != null;
        }

        // The finger lifted from the object, without a click.
        public static bool PointerUp(GameObject target)
        {
            return target != null && PointerUp(target, DefaultScreenPosition(target));
        }

        public static bool PointerUp(GameObject target, Vector2 screenPosition)
        {
            if (!Reachable(target))
            {
                return false;
            }
            var data = new PointerEventData { position = screenPosition, pressPosition = screenPosition };
            MoveFinger(screenPosition);
            var upObject = FindHandlerObject<IPointerUpHandler>(target);
            return upObject != null && Send<IPointerUpHandler>(upObject, h => h.OnPointerUp(data));
        }

        // A drag that starts on the object at "from" and is released at "to", moving in "steps" equal moves.
        // With framesPerStep > 0 the player runs that many frames after each move, so per-frame code sees the finger move.
        // As on a device, a drag does not end in a click.
        public static bool Drag(GameObject target, Vector2 from, Vector2 to, int steps = 5, int framesPerStep = 0)
        {
            if (!Reachable(target))
            {
                return false;
            }
            steps = Math.Max(1, steps);
            var data = new PointerEventData { position = from, pressPosition = from };
            MoveFinger(from);
            SendToChain<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            var press = Press(target, data);
            var dragObject = FindHandlerObject<IDragHandler>(target);
            var handled = press != null || dragObject != null;
            RunFrames(framesPerStep);

            var previous = from;
            for (var i = 1; i <= steps; i++)
            {
                var position = Vector2.Lerp(from, to, (float)i / steps);
                data.position = position;
                data.delta = position - previous;
                previous = position;
                MoveFinger(position);
                if (dragObject != null)
                {
                    if (!data.dragging)
                    {
                        Send<IBeginDragHandler>(dragObject, h => h.OnBeginDrag(data));
                        data.dragging = true;
                    }
                    if (press != null && press != dragObject)
                    {
                        // The drag takes the pointer over from whatever was pressed.
                        Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                        press = null;
                    }
                    Send<IDragHandler>(dragObject, h => h.OnDrag(data));
                }
                RunFrames(framesPerStep);
            }

            data.delta = Vector2.zero;
            if (press != null)
            {
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            }
            if (dragObject != null && data.dragging)
            {
                Send<IEndDragHandler>(dragObject, h => h.OnEndDrag(data));
                data.dragging = false;
            }
            if (Reachable(target))
            {
                SendToChain<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            }
            return handled;
        }

        // The pointer-down goes to the first object up the hierarchy that takes it; the object that then owns the press
        // is that one, or else the one that would take the click.
        private static GameObject Press(GameObject target, PointerEventData data)
        {
            var downObject = FindHandlerObject<IPointerDownHandler>(target);
            if (downObject != null)
            {
                Send<IPointerDownHandler>(downObject, h => h.OnPointerDown(data));
                return downObject;
            }
            return FindHandlerObject<IPointerClickHandler>(target);
        }

        private static void RunFrames(int frames)
        {
            for (var i = 0; i < frames; i++)
            {
                PlayerLoop.Step();
            }
        }

        private static bool Reachable(GameObject target)
        {
            return target != null && target.activeInHierarchy;
        }

        // Where the object appears on the screen: through its canvas's camera (none: an overlay canvas, world = screen),
        // or through the main camera for an object outside any canvas.
        private static Vector2 DefaultScreenPosition(GameObject target)
        {
            var canvas = target.GetComponentInParent<Canvas>();
            var cam = canvas != null ? canvas.worldCamera : Camera.main;
            return RectTransformUtility.WorldToScreenPoint(cam, target.transform.position);
        }

        // The touch is also what the engine reports as the mouse position.
        private static void MoveFinger(Vector2 screenPosition)
        {
            UnityEngine.Input.mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
        }

        // The object itself or its nearest ancestor that has a live handler of this kind.
        private static GameObject FindHandlerObject<T>(GameObject target) where T : class, IEventSystemHandler
        {
            var t = target.transform;
            while (t != null)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
                t = t.parent;
            }
            return null;
        }

        // Sends the event to every object from the target up to the root (enter and exit reach the whole chain).
        private static bool SendToChain<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            var chain = new List<GameObject>();
            for (var t = target.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            var sent = false;
            foreach (var go in chain)
            {
                sent |= Send(go, call);
            }
            return sent;
        }

        // Sends the event to each live handler component on the object.
        private static bool Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            var handlers = Handlers<T>(go);
            foreach (var handler in handlers)
            {
                // A handler may disable or destroy the next one.
                if (handler is Behaviour behaviour && (behaviour == null || !behaviour.isActiveAndEnabled))
                {
                    continue;
                }
                call((T)(object)handler);
            }
            return handlers.Count > 0;
        }

        // The components on the object that implement the handler and can receive events now.
        private static List<Component> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var result = new List<Component>();
            if (go == null || !go.activeInHierarchy)
            {
                return result;
            }
            foreach (var component in go.GetComponents<Component>())
            {
                if (!(component is T))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                result.Add(component);
            }
            return result;
        }
    }
}
