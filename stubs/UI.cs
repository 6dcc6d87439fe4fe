// Stand-ins for Unity UI (UnityEngine.UI) and Unity Ads (UnityEngine.Advertisements): the fields
// the game sets and reads. Nothing is drawn, and no ad is ever ready.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return false;
        }
    }
}
