// Stand-in for Unity's UI and scene loading. The renderer is not rebuilt: an Image keeps the alpha it
// was asked to fade to; loading a scene empties this one and has the host build the named one.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1f;
        public float alpha = 1f;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene loaded;

        // Set by the host: builds the objects of the named scene.
        public static Action<string> build;

        public static Scene GetSceneAt(int index) => loaded;

        public static void LoadScene(string name)
        {
            Engine.Clear();
            loaded.name = name;
            build(name);
        }
    }
}
