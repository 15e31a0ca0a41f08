// Stand-in for the Unity engine's UnityEngine.EventSystems: the pointer and drag handler
// interfaces and PointerEventData. PointerInput is this stand-in's own entry, through which the
// player (or a test) points at UI objects by name instead of by screen position: it dispatches a
// click, a press or a drag as the engine's event system does, to the first handler from the
// object up its parents, and not through a CanvasGroup that blocks raycasts.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag;
        public GameObject pointerEnter;
        public Vector2 position;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public static class PointerInput
    {
        /// <summary>
        /// Whether the pointer can reach the object: it is active and no CanvasGroup above it
        /// blocks raycasts.
        /// </summary>
        public static bool IsReachable(GameObject target)
        {
            return target != null && target.activeInHierarchy && !AnyCanvasGroup(target, g => !g.blocksRaycasts);
        }

        private static bool IsInteractable(GameObject target)
        {
            return !AnyCanvasGroup(target, g => !g.interactable);
        }

        /// <summary>
        /// Whether an enabled CanvasGroup on the object or above it matches.
        /// </summary>
        private static bool AnyCanvasGroup(GameObject target, System.Func<CanvasGroup, bool> match)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && match(group))
                    return true;
            }
            return false;
        }

        private static T FindHandler<T>(GameObject target) where T : class
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handler = t.gameObject.components.OfType<T>().FirstOrDefault(h => !(h is Behaviour) || ((Behaviour)(object)h).enabled);
                if (handler != null)
                    return handler;
            }
            return null;
        }

        /// <summary>
        /// A click: the nearest enabled, interactable Button invokes its onClick. False when
        /// nothing took it.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (!IsReachable(target) || !IsInteractable(target))
                return false;
            var button = FindHandler<Button>(target);
            if (button == null || !button.interactable)
                return false;
            Dispatch(() => button.onClick.Invoke());
            return true;
        }

        /// <summary>
        /// A press at the object, as the pointer goes down on it.
        /// </summary>
        public static bool PointerDown(GameObject target)
        {
            if (!IsReachable(target))
                return false;
            var handler = FindHandler<IPointerDownHandler>(target);
            if (handler == null)
                return false;
            Dispatch(() => handler.OnPointerDown(new PointerEventData { pointerEnter = target, position = Input.mousePosition }));
            return true;
        }

        /// <summary>
        /// A drag from one object to another: begin drag and drag on the dragged object's handler,
        /// the pointer moved to the target, the drop on the target, then the end of the drag.
        /// </summary>
        public static bool Drag(GameObject source, GameObject target)
        {
            if (!IsReachable(source))
                return false;
            var dragHandler = FindHandler<IDragHandler>(source);
            if (dragHandler == null)
                return false;
            var dragged = ((Component)dragHandler).gameObject;
            var eventData = new PointerEventData { pointerDrag = dragged, position = Input.mousePosition };
            var begin = FindHandler<IBeginDragHandler>(dragged);
            if (begin != null)
                Dispatch(() => begin.OnBeginDrag(eventData));

            Input.mousePosition = target.transform.position;
            eventData.position = Input.mousePosition;
            Dispatch(() => dragHandler.OnDrag(eventData));

            if (IsReachable(target))
            {
                eventData.pointerEnter = target;
                var drop = FindHandler<IDropHandler>(target);
                if (drop != null)
                    Dispatch(() => drop.OnDrop(eventData));
            }

            var end = FindHandler<IEndDragHandler>(dragged);
            if (end != null)
                Dispatch(() => end.OnEndDrag(eventData));
            return true;
        }

        /// <summary>
        /// A handler's exception is printed and kept, as the engine does, and the input goes on.
        /// </summary>
        private static void Dispatch(System.Action handler)
        {
            try
            {
                handler();
            }
            catch (System.Exception e)
            {
                PlayerLoop.ReportException(e);
            }
        }
    }
}
