// Stand-in for Unity's UI (UnityEngine.UI, CanvasGroup, UnityEngine.EventSystems). The components
// keep their state (text, sprites, fill, values, listeners) and draw nothing; the host reads and
// drives them.
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        // Kept within 0..1.
        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color graphicColor = Color.white;

        public Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }
    }

    public class Text : Graphic
    {
        private string content = "";

        // Never null: setting null stores "".
        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        private Sprite baseSprite;
        private Sprite replacement;
        private float fill = 1f;
        private Type imageType = Type.Simple;

        public Sprite sprite
        {
            get { return baseSprite; }
            set { baseSprite = value; }
        }

        // The sprite shown: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return replacement != null ? replacement : baseSprite; }
            set { replacement = value; }
        }

        // Kept within 0..1.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public Type type
        {
            get { return imageType; }
            set { imageType = value; }
        }
    }

    public class Selectable : Behaviour
    {
        private bool isInteractable = true;
        private Image targetImage;

        public bool interactable
        {
            get { return isInteractable; }
            set { isInteractable = value; }
        }

        // The Image set here, else the Image on the same object.
        public Image image
        {
            get { return targetImage != null ? targetImage : GetComponent<Image>(); }
            set { targetImage = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float min;
        private float max = 1f;
        private float current;
        private readonly SliderEvent changed = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        // Kept within minValue..maxValue; a change invokes onValueChanged with the new value.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return changed; }
        }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (clamped == current)
            {
                return;
            }
            current = clamped;
            changed.Invoke(current);
        }
    }

    public class Scrollbar : Selectable
    {
        private float current;

        // Kept within 0..1.
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class LayoutElement : Behaviour
    {
        private float width = -1f;
        private float height = -1f;

        // -1 means not set, as in Unity.
        public float preferredWidth
        {
            get { return width; }
            set { width = value; }
        }

        public float preferredHeight
        {
            get { return height; }
            set { height = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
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

    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        // The pointer's screen position in pixels.
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
