// Stand-in for the Unity engine: UI and scene members that src/ and the example call.
namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene asked for; the host loads it after the frame.
        public static string requested;
        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}
