// Stand-in for Unity's EventSystems pointer down and up events, written for this project's
// callers; it is not Unity. The host sends them to the handler of the object under the pointer.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>
        /// The object the pointer is over.
        /// </summary>
        public GameObject pointerEnter;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
