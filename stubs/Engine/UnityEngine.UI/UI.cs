// Stand-in for the Unity engine's UnityEngine.UI: Graphic, Image, Button and CanvasScaler. Nothing
// is drawn; a button's onClick is invoked by the pointer stand-in (UnityEngine.EventSystems).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        internal override void CopyFrom(Component original)
        {
            var graphic = (Graphic)original;
            color = graphic.color;
            raycastTarget = graphic.raycastTarget;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            sprite = ((Image)original).sprite;
            fillAmount = ((Image)original).fillAmount;
        }
    }

    /// <summary>
    /// Derives straight from MonoBehaviour in this stub, unlike Unity, where Button is a Selectable
    /// with transitions and navigation.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor = 1f;
    }
}
