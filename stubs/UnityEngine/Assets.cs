// Unity エンジンの代わり（スタンドイン）の部品と素材：Sprite・SpriteRenderer・Animator・Camera・Canvas・Light・
// Material・Shader・AudioSource・AudioClip・TextAsset・RuntimeAnimatorController・WaitForSeconds。
// 描画はしない。音は鳴らさず、BGM の開始・停止と効果音を1行ずつ表示する。
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);

        public Bounds bounds
        {
            get { return sprite == null ? new Bounds() : sprite.bounds; }
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// Play で状態を記録し、その状態のクリップのイベントを終わりに部品へメソッド名で送る
    /// </summary>
    public class Animator : Behaviour
    {
        private string state;
        private int frame;
        private int sent;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            state = stateName;
            frame = 0;
            sent = 0;
        }

        internal string currentState
        {
            get { return state; }
        }

        internal bool pending
        {
            get { return events() != null && gameObject.activeInHierarchy; }
        }

        internal void stop()
        {
            state = null;
        }

        private string[] events()
        {
            string[] list;
            if (state == null || !EngineLoop.animationEvents.TryGetValue(state, out list) || sent >= list.Length)
            {
                return null;
            }
            return list;
        }

        internal void tick()
        {
            string[] list = events();
            // Unity fires events at their keyed clip times; here the n-th listed method is sent
            // once frame reaches n times CLIP_FRAMES, for example frame 10 for the first.
            if (list != null && ++frame >= (sent + 1) * EngineLoop.CLIP_FRAMES)
            {
                sent++;
                gameObject.SendMessage(list[sent - 1]);
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// "Main Camera" という名前の表示中のカメラ
        /// </summary>
        public static Camera main
        {
            get
            {
                // Unity picks the first enabled camera tagged MainCamera; this stub matches the
                // GameObject name "Main Camera" instead.
                GameObject go = EngineLoop.objects.FirstOrDefault(o => o.name == "Main Camera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Unity projects through the camera; this stub only adds the camera's x and y, so (10,
            // 5) with the camera at (100, 0) gives (110, 5).
            return new Vector3(position.x + transform.position.x, position.y + transform.position.y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x - transform.position.x, position.y - transform.position.y, position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public void Play()
        {
            playing = true;
            Console.WriteLine("BGM start: " + clipName(clip) + " volume " + volume);
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                Console.WriteLine("BGM stop: " + clipName(clip));
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("SE: " + clipName(oneShot) + " volume " + volume);
        }

        private static string clipName(AudioClip c)
        {
            return c == null ? "(no clip)" : c.name;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
