// Stand-in for Unity's UI (UnityEngine.UI), TextMesh Pro (TMPro) and scene loading
// (UnityEngine.SceneManagement), with the namespaces the scripts import but take nothing from
// (UnityEngine.Events, UnityEngine.Purchasing). Nothing is drawn: the start prints what they show.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill;

        // Clamped to 0..1, as the engine does.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Min(1, Math.Max(0, value)); }
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
    }
}

namespace UnityEngine.Events { }

namespace UnityEngine.Purchasing { }
