// Stand-in for the Unity engine: the pointer of the player's typed commands `click PATH`, `hold PATH SECONDS` and `drag PATH DX DY`.
// It sends the events a touch on that object would get from Unity's input module: the pointer-down goes to the
// first object from the target up its parents that handles it, the up and click to the pressed object, and a drag
// to the first drag handler up the parents (begin, a few drag steps, end, then the drop). As Unity's raycast, a
// touch does not reach an object that a cover lies over: an active later sibling of it or of one of its parents,
// stretched over that parent, with a Graphic that is a raycast target.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerPointer
    {
        private const int DragSteps = 4;

        public static void Click(GameObject go)
        {
            if (go == null || Covered(go))
            {
                return;
            }
            PointerEventData data = Press(go);
            Release(go, data);
        }

        // A hold is a finger that goes down on the object, stays there for that many seconds of
        // frames and lifts (pointer down, then up and click).
        public static void Hold(GameObject go, float seconds)
        {
            if (go == null || Covered(go))
            {
                return;
            }
            PointerEventData data = null;
            List<Action> frames = new List<Action>();
            frames.Add(() => data = Press(go));
            int held = Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameSeconds - 0.001f));
            for (int i = 1; i < held; i++)
            {
                frames.Add(() => { });
            }
            frames.Add(() => Release(go, data));
            Input.Queue(frames.ToArray());
        }

        // A drag is a finger that goes down, moves a few steps and lifts, one step a frame (as touches in
        // Input and as pointer events), so the game's per-frame touch reading sees it move.
        public static void Drag(GameObject go, float dx, float dy)
        {
            if (go == null || Covered(go))
            {
                return;
            }
            PointerEventData data = null;
            Vector2 step = new Vector2(dx / DragSteps, dy / DragSteps);
            List<Action> frames = new List<Action>();
            frames.Add(() =>
            {
                data = Press(go);
                Input.DragTouch(TouchPhase.Began, data.position);
                if (data.pointerDrag != null)
                {
                    Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                    data.dragging = true;
                    if (data.pointerPress != data.pointerDrag)
                    {
                        if (data.pointerPress != null)
                        {
                            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                        }
                        data.eligibleForClick = false;
                        data.pointerPress = null;
                    }
                }
            });
            for (int i = 0; i < DragSteps; i++)
            {
                frames.Add(() =>
                {
                    data.delta = step;
                    data.position = data.position + step;
                    Input.DragTouch(TouchPhase.Moved, data.position);
                    if (data.pointerDrag != null)
                    {
                        Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                    }
                });
            }
            frames.Add(() =>
            {
                Input.DragTouch(TouchPhase.Ended, data.position);
                Release(go, data);
            });
            Input.Queue(frames.ToArray());
        }

        private static bool Covered(GameObject go)
        {
            for (Transform t = go.transform; t.parent != null; t = t.parent)
            {
                for (int i = t.GetSiblingIndex() + 1; i < t.parent.childCount; i++)
                {
                    Transform sibling = t.parent.GetChild(i);
                    RectTransform rect = sibling as RectTransform;
                    Graphic graphic = sibling.GetComponent<Graphic>();
                    if (rect != null && rect.anchorMin == Vector2.zero && rect.anchorMax == Vector2.one
                        && graphic != null && graphic.isActiveAndEnabled && graphic.raycastTarget)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static PointerEventData Press(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = RectTransformUtility.WorldToScreenPoint(null, go.transform.position);
            data.delta = Vector2.zero;
            data.eligibleForClick = true;
            data.dragging = false;
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (pressed == null)
            {
                pressed = GetEventHandler<IPointerClickHandler>(go);
            }
            data.pointerPress = pressed;
            data.pointerDrag = GetEventHandler<IDragHandler>(go);
            return data;
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            if (data.pointerPress != null)
            {
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            }
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(go);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            }
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteHierarchy<IDropHandler>(go, h => h.OnDrop(data));
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.pointerDrag = null;
            data.dragging = false;
        }

        // The components of the object that take the event: handlers that are enabled on an active object.
        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in go.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add(handler);
            }
            return handlers;
        }

        private static bool Execute<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(go);
            foreach (T handler in handlers)
            {
                try
                {
                    send(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        private static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            Transform t = go == null ? null : go.transform;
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

        private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null)
            {
                Execute<T>(target, send);
            }
            return target;
        }
    }
}
