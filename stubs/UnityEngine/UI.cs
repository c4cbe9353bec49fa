// Stand-in for the Unity engine (see README.md): the UI and serialization parts the scripts name.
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

namespace UnityEngine.Serialization
{
    // CarCs names this namespace and calls nothing in it.
    internal class Unused
    {
    }
}
