// Stand-in for the Unity engine (not Unity itself): a text label; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
