// Unity エンジンの代わり（スタンドイン）のフレーム処理。スタンドイン独自のクラスで、起動側（example/）がこれでフレームを進める。
// 1フレームの順番は Unity と同じく Start → Update → コルーチン → アニメーションイベント → 破棄 → シーン読み込み。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// 1フレームの秒数（WaitForSeconds はこれで数える）
        /// </summary>
        public const float FRAME_TIME = 1f / 60f;
        /// <summary>
        /// アニメーションイベント1つ分のフレーム数
        /// </summary>
        public const int CLIP_FRAMES = 10;
        internal const string DONT_DESTROY = "DontDestroyOnLoad";

        /// <summary>
        /// 状態名 → そのクリップが送るメソッド名（アニメーションのデータなので起動側が渡す）
        /// </summary>
        public static Dictionary<string, string[]> animationEvents = new Dictionary<string, string[]>();
        /// <summary>
        /// シーンを組み立てるフック（起動側が渡す）。知らないシーン名なら false を返す
        /// </summary>
        public static Func<string, bool> sceneBuilder;

        public static int frameCount { get; private set; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyList = new List<Object>();
        internal static List<KeyValuePair<string, LoadSceneMode>> loadList = new List<KeyValuePair<string, LoadSceneMode>>();
        internal static bool building;
        private static string buildingScene;
        private static string activeScene;
        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int wait;
        }

        /// <summary>
        /// 1フレーム進める
        /// </summary>
        public static void step()
        {
            frameCount++;
            foreach (Behaviour b in liveBehaviours())
            {
                if (b.awoken && !b.started && b.enabled && !b.gameObject.destroyed)
                {
                    b.started = true;
                    callByName(b, "Start");
                }
            }
            foreach (Behaviour b in liveBehaviours())
            {
                if (b.started && b.enabled && !b.gameObject.destroyed)
                {
                    callByName(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (--r.wait <= 0)
                {
                    advance(r);
                }
            }
            foreach (Animator ani in liveBehaviours().OfType<Animator>())
            {
                if (ani.enabled && !ani.gameObject.destroyed)
                {
                    ani.tick();
                }
            }
            endOfFrame();
        }

        /// <summary>
        /// 読み込み待ち・破棄待ち・コルーチン・イベント待ちのアニメーションのどれかが残っていれば true
        /// </summary>
        public static bool busy
        {
            get
            {
                return loadList.Count > 0 || destroyList.Count > 0 || routines.Count > 0
                    || liveBehaviours().OfType<Animator>().Any(a => a.enabled && a.pending);
            }
        }

        /// <summary>
        /// 生きていない元オブジェクト（プレハブ）を作る。Instantiate で複製されて初めて動く
        /// </summary>
        public static GameObject newPrefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// 開いているシーン（DontDestroyOnLoad は除く）
        /// </summary>
        public static List<string> openScenes
        {
            get
            {
                List<string> list = objects.Select(o => o.scene).Where(s => s != DONT_DESTROY).Distinct().ToList();
                if (activeScene != null && !list.Contains(activeScene))
                {
                    list.Insert(0, activeScene);
                }
                return list;
            }
        }

        /// <summary>
        /// 表示中（階層ごとアクティブ）の生きたオブジェクト
        /// </summary>
        public static List<GameObject> shownObjects
        {
            get { return objects.Where(o => o.activeInHierarchy).ToList(); }
        }

        public static string sceneOf(GameObject go)
        {
            return go.scene;
        }

        public static bool isShown(GameObject go)
        {
            return go.live && !go.destroyed && go.activeInHierarchy;
        }

        public static string stateOf(Animator animator)
        {
            return animator.currentState;
        }

        /// <summary>
        /// スクリプトの例外は Unity と同じく表示して続ける
        /// </summary>
        public static void safeCall(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                printException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void register(GameObject go)
        {
            go.scene = building ? buildingScene : activeScene;
            objects.Add(go);
        }

        private static List<Behaviour> liveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components.OfType<Behaviour>());
                }
            }
            return list;
        }

        internal static MethodInfo findMethod(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo m;
            if (!methodCache.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methodCache[key] = m;
            }
            return m;
        }

        internal static void callByName(Component c, string methodName)
        {
            MethodInfo m = findMethod(c.GetType(), methodName);
            if (m != null)
            {
                invoke(c, m);
            }
        }

        internal static void invoke(Component c, MethodInfo m)
        {
            safeCall(() => m.Invoke(c, null));
        }

        private static void printException(Exception e)
        {
            // Unity logs the whole exception; this stub prints only the first four lines of its
            // text.
            string[] lines = e.ToString().Split('\n');
            Console.WriteLine("Exception: " + string.Join("\n", lines.Take(4)).TrimEnd());
        }

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine();
            r.owner = owner;
            r.routine = routine;
            routines.Add(r);
            advance(r);
        }

        private static void advance(Routine r)
        {
            bool more = false;
            safeCall(() => more = r.routine.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds w = r.routine.Current as WaitForSeconds;
            // Unity waits on scaled game time; this stub counts fixed 1/60 s frames, rounding up
            // with a small tolerance and waiting at least one, so 0.5 s waits 30 steps and 0 s
            // waits 1.
            r.wait = w == null ? 1 : Math.Max(1, (int)Math.Ceiling(w.seconds / FRAME_TIME - 0.001f));
        }

        private static void endOfFrame()
        {
            List<Object> list = new List<Object>(destroyList);
            destroyList.Clear();
            foreach (Object obj in list)
            {
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    go.transform.parent = null;
                    destroyTree(go);
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
            }
            while (loadList.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> load = loadList[0];
                loadList.RemoveAt(0);
                loadScene(load.Key, load.Value);
            }
        }

        private static void destroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                destroyTree(child.gameObject);
            }
        }

        private static void loadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.scene != DONT_DESTROY)
                    {
                        destroyTree(go);
                    }
                }
                activeScene = sceneName;
            }
            int first = objects.Count;
            bool known = false;
            building = true;
            buildingScene = sceneName;
            safeCall(() => known = sceneBuilder != null && sceneBuilder(sceneName));
            building = false;
            // Unity refuses a scene that is not in the build and logs an error; this stub logs a
            // line and goes on with an empty scene, after a Single load has already destroyed the
            // other objects.
            if (!known)
            {
                Console.WriteLine("scene " + sceneName + ": not in this build, loaded empty");
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        c.callAwake();
                    }
                }
            }
        }
    }
}
