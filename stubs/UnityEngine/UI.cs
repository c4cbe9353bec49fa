// Stand-in for the Unity engine (see README.md): the UI and event system parts the scripts name.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// What a component implements to be told of a pointer press on its object.
    /// </summary>
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
