// Stand-in for Unity's UI (UnityEngine.UI, CanvasGroup, UnityEngine.EventSystems). The components
// keep their state (text, sprites, fill, values, listeners) and draw nothing; the host reads and
// drives them.
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float groupAlpha = 1f;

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
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        string content = "";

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

        Sprite replacement;
        float fill = 1f;

        public Sprite sprite { get; set; }

        // The sprite shown: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return replacement != null ? replacement : sprite; }
            set { replacement = value; }
        }

        // Kept within 0..1.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public Type type { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        // The Image on the same object.
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float min;
        float max = 1f;
        float current;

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

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (clamped == current)
                return;
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class Scrollbar : Selectable
    {
        float current;

        // Kept within 0..1.
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class LayoutElement : Behaviour
    {
        // -1 means not set, as in Unity.
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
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
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
