// Unity エンジンの代わり（スタンドイン）：Object・GameObject・Component・Behaviour・MonoBehaviour・Transform。
// Unity 本体はここに無いので、src/ のスクリプトが呼ぶメンバーだけを、呼び出し側から作った。描画はしない。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// フレームの終わりに破棄する
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineLoop.destroyList.Add(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// GameObject は子と部品ごと生きた複製を作って Awake を呼ぶ、それ以外はそのまま複製する
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                // Unity instantiating a component clones its whole GameObject and returns the
                // copied component; this stub copies only the object itself, with no GameObject.
                return original == null ? null : original.copyObject();
            }
            GameObject copy = go.cloneTree(null);
            copy.awakeTree();
            return copy;
        }

        internal Object copyObject()
        {
            return (Object)MemberwiseClone();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.scene = EngineLoop.DONT_DESTROY;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool live;
        internal bool destroyed;
        internal string scene;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool isLive)
        {
            this.name = name;
            activeSelf = true;
            live = isLive;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (live)
            {
                EngineLoop.register(this);
            }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            activeSelf = value;
            if (!value && before)
            {
                foreach (Animator ani in getTree<Animator>())
                {
                    ani.stop();
                }
            }
            if (value && !before && live)
            {
                awakeTree();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (live && !EngineLoop.building && activeInHierarchy)
            {
                c.callAwake();
            }
            return c;
        }

        /// <summary>
        /// 部品のうち名前の合うメソッド（private も）を呼ぶ
        /// </summary>
        public void SendMessage(string methodName)
        {
            // With no matching method this stub does nothing, while Unity's SendMessage logs an
            // error because it requires a receiver by default.
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = EngineLoop.findMethod(c.GetType(), methodName);
                if (m != null)
                {
                    EngineLoop.invoke(c, m);
                }
            }
        }

        internal List<T> getTree<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                list.AddRange(child.gameObject.getTree<T>());
            }
            return list;
        }

        internal void awakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                c.callAwake();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.awakeTree();
            }
        }

        internal GameObject cloneTree(Transform parent)
        {
            // The copy keeps the original name, whereas Unity appends "(Clone)".
            GameObject copy = new GameObject(name, true);
            copy.activeSelf = activeSelf;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // This is a shallow copy, so fields that point into the original hierarchy keep
                // pointing there, while Unity redirects such references to the matching clones.
                Component cc = (Component)c.copyObject();
                cc.gameObject = copy;
                cc.resetCopy();
                copy.components.Add(cc);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.cloneTree(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void callAwake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.callByName(this, "Awake");
            }
        }

        internal virtual void resetCopy()
        {
            awoken = false;
            started = false;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// 最初の yield まですぐ進め、続きはフレーム毎に進める
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.startCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        private Transform myParent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The position is stored per object and a parent never moves its children, unlike Unity,
        /// where a child's world position follows its parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return myParent; }
            set
            {
                if (myParent != null)
                {
                    myParent.children.Remove(this);
                }
                myParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }
    }
}
