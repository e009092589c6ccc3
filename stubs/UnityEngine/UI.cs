// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the widgets keep their state;
// the host delivers clicks and drags by calling the handlers.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        private Material _material;

        public Material material
        {
            // Each Image lazily gets its own Material here; Unity's Image returns the shared
            // default material when none is set.
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}
