// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect. A drag moves its content by the pointer's movement
// along the allowed axes; there is no inertia, so StopMovement has nothing to stop.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private RectTransform m_Content;
        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        // The content is an Inspector reference in Unity. A layout without it scrolls the child called
        // "Content" (also under "Viewport"), else the first child, else a blank "Content" node.
        public RectTransform content
        {
            get
            {
                if (m_Content == null)
                {
                    Transform t = Child(transform, "Content");
                    if (t == null)
                    {
                        Transform viewport = Child(transform, "Viewport");
                        t = viewport != null ? Child(viewport, "Content") : null;
                    }
                    if (t == null)
                    {
                        t = transform.childCount > 0 ? transform.GetChild(0) : transform.Find("Content");
                    }
                    m_Content = t as RectTransform;
                }
                return m_Content;
            }
            set { m_Content = value; }
        }

        private static Transform Child(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public void StopMovement()
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null)
            {
                return;
            }
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null)
            {
                return;
            }
            // The pointer's screen movement is added as it is, with no clamping or elastic pull at
            // the viewport's edges. Unity turns the pointer into the viewport's local space and
            // applies its movementType.
            Vector2 position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
            Vector2 current = content.anchoredPosition;
            if (!horizontal)
            {
                position.x = current.x;
            }
            if (!vertical)
            {
                position.y = current.y;
            }
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }
    }
}
