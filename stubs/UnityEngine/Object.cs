// Stand-in of the Unity engine: objects, components, the transform hierarchy and the
// MonoBehaviour calls (Invoke, coroutines, messages) that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Removes the object at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object o) { if ((object)o != null) Host.destroyQueue.Add(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original is Component ? ((Component)original).gameObject : (GameObject)original;
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to the
            // names of instantiated objects.
            GameObject copy = go.Clone(null);
            copy.ActivateTree();
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original is Component ? ((Component)original).gameObject : (GameObject)original;
            GameObject copy = go.Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.ActivateTree();
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        string tagName = "Untagged";

        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        /// <summary>
        /// Any string is stored as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        /// <summary>
        /// An undefined tag just returns false in this stub, unlike Unity, which logs an error for
        /// a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tagName == t; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) ActivateTree();
            // This stub prints a line on each change and only runs Awake on activation, unlike
            // Unity, which logs nothing here and calls OnEnable and OnDisable on the object's
            // enabled scripts.
            Host.Print(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && !c.destroyed) as T; }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() where T : class { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Transform t in transform.Walk())
                if (t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            Serialized(c);
            components.Add(c);
            if (!Host.building && activeInHierarchy) Host.Awake(c);
            return c;
        }

        /// <summary>
        /// Gives a new script what Unity's serialization gives it before Awake: an empty string,
        /// list, array or serializable object in each public field left null.
        /// </summary>
        static void Serialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && (Attribute.IsDefined(t, typeof(SerializableAttribute)) || t == typeof(GUIStyle) || t.IsGenericType) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // Accessors of Unity 4: the first component of each kind.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>By name, or by a "a/b/c" path of names down the hierarchy; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            if (rootOnly) parts = parts.Skip(1).ToArray();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rootOnly && go.transform.parent != null) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public void SendMessage(string method) { SendMessage(method, null, true); }
        public void SendMessage(string method, object value) { SendMessage(method, value, true); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options == SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value, SendMessageOptions options) { SendMessage(method, value, options == SendMessageOptions.RequireReceiver); }

        internal void SendMessage(string method, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                received |= Host.Call(mb, method, value);
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public void BroadcastMessage(string method, object value = null)
        {
            foreach (Transform t in transform.Walk()) t.gameObject.SendMessage(method, value, false);
        }

        internal void ActivateTree()
        {
            foreach (Transform t in transform.Walk())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToArray()) Host.Awake(c);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tagName = tagName, layer = layer, active = active };
            copy.transform.CopyFrom(transform);
            if (parent != null) copy.transform.SetParentLocal(parent);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = c.CloneFor(copy);
                copy.components.Add(cc);
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string method) { gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
        public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
        public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public NetworkView networkView { get { return gameObject.networkView; } }
        public Camera camera { get { return gameObject.camera; } }
        public ParticleSystem particleSystem { get { return gameObject.GetComponent<ParticleSystem>(); } }

        /// <summary>A copy with the same field values, as Instantiate makes it.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            // Only the flag is stored in this stub, unlike Unity, where changing enabled calls
            // OnEnable or OnDisable on the script.
            set { isEnabled = value; }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitUntil;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        public bool useGUILayout = true;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string method, float time) { Host.invokes.Add(new Host.Invocation(this, method, Time.time + time, -1)); }

        public void InvokeRepeating(string method, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation(this, method, Time.time + time, repeatRate));
        }

        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string method) { Host.invokes.RemoveAll(i => i.owner == this && i.method == method); }
        public bool IsInvoking(string method) { return Host.invokes.Any(i => i.owner == this && i.method == method); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Host.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string method) { return StartCoroutine((IEnumerator)Host.Method(GetType(), method).Invoke(this, null)); }
        public void StopAllCoroutines() { coroutines.Clear(); }

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour mb = (MonoBehaviour)base.CloneFor(owner);
            typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
            return mb;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Keeps the world pose, as Unity does.
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                // Only position and rotation are restored, so the local scale is kept, unlike
                // Unity, where setting the parent also adjusts the local scale to keep the world
                // scale.
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = value;
            if (value != null) value.children.Add(this);
        }

        internal void CopyFrom(Transform t) { localPos = t.localPos; localRot = t.localRot; scale = t.scale; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 lossyScale
        {
            get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized(); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        /// <summary>
        /// Only a direct child whose name matches exactly is found in this stub, unlike Unity,
        /// where a "a/b" path goes down several levels of the hierarchy.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        /// <summary>True for this transform itself and for any transform below the given one.</summary>
        public bool IsChildOf(Transform t)
        {
            for (Transform c = this; c != null; c = c.parentT) if (c == t) return true;
            return false;
        }

        public void LookAt(Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
        public void LookAt(Transform target) { LookAt(target.position); }

        public void Translate(Vector3 v, Space space) { position += space == Space.World ? v : rotation * v; }
        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Rotate(Vector3 euler) { localRotation = localRot * Quaternion.Euler(euler); }

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.parent = null;
        }

        /// <summary>This transform and everything below it, depth first.</summary>
        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.Walk()) yield return d;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
