// Unity エンジンの代わり（スタンドイン）：UnityEngine.UI・UnityEngine.EventSystems・UnityEngine.SceneManagement。
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    /// <summary>
    /// Only position is carried here, while Unity's PointerEventData also holds button, delta and
    /// press data and is built from an EventSystem.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>
        /// Unity と同じくフレームの終わりに読み込む
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The scene is only queued with its mode. No build-list check is made here, unlike
            // Unity, which logs an error and loads nothing for a scene not added to the build.
            EngineLoop.loadList.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }
    }
}
