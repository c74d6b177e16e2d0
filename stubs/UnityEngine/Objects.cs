// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms; draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other == null ? IsNull(this) : other is Object o && this == o;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        /// <summary>The copy keeps the original's local position under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Called on a child, this marks the whole root as kept. Unity only accepts root
            // objects, or components on them, and warns otherwise.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        /// <summary>The components of type T on active objects of the scene (prefabs left out), in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool kept;
        internal bool asset;
        private Transform transformValue;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.Attach(this);
            components.Add(transformValue);
            Engine.Register(this);
        }

        public Transform transform => transformValue;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                var parent = transformValue.parent;
                return !destroyed && activeSelfValue && (parent == null ? !asset : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Active as in the hierarchy, but a prefab counts too.</summary>
        internal bool ActiveChain => activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added. Unity's attribute can
            // name up to three types and adds each missing one.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var t = required.m_Type0;
                if (typeof(Component).IsAssignableFrom(t) && GetComponent(t) == null) AddComponent(t);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            if (component is Transform newTransform)
            {
                newTransform.CopyFrom(transformValue);
                components[components.IndexOf(transformValue)] = newTransform;
                transformValue.destroyed = true;
                transformValue = newTransform;
                return component;
            }
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || ActiveChain) Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transformValue.children)
            {
                if (includeInactive || child.gameObject.activeSelfValue) Collect(child.gameObject, includeInactive, found);
            }
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, so the new instance gets no Awake or OnEnable, unlike
        /// Unity, which sends both on creation.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>A world position is the parent's plus the local one; rotation and scale are only stored.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Transform parent => parentValue;

        internal Transform root => parentValue == null ? this : parentValue.root;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        internal void SetParent(Transform newParent, bool worldPositionStays)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            var world = position;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActivationChanged(go, was);
        }

        /// <summary>Moves by the vector in world axes: the stored rotation is not applied.</summary>
        public void Translate(Vector3 translation) => localPosition += translation;

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            rotation = other.rotation;
            localScale = other.localScale;
            parentValue = other.parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var child in children) child.parentValue = this;
            other.children.Clear();
            other.parentValue = null;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is simply the local position's x and y, with no anchors or pivot. In Unity it is
        /// measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    /// <summary>Copies a hierarchy as Instantiate does: serialized fields by value, inner references remapped.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent)
        {
            var rootGo = original as GameObject ?? (original as Component)?.gameObject;
            if (rootGo == null) return CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.Suspend();
            try
            {
                var cloneRoot = CopyHierarchy(rootGo, map);
                cloneRoot.name = rootGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component component && !(pair.Key is Transform)) CopyFields(component, pair.Value, map);
                }
                var t = cloneRoot.transform;
                if (parent != null) t.SetParent(parent, false);
                else t.localPosition = rootGo.transform.position;
                Engine.Touch(cloneRoot);
                return (Object)map[original];
            }
            finally
            {
                Engine.Resume();
            }
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (var component in source.components)
            {
                Component clone;
                if (component is Transform sourceTransform)
                {
                    if (component.GetType() != typeof(Transform)) copy.AddComponent(component.GetType());
                    clone = copy.transform;
                    clone.transform.localPosition = sourceTransform.localPosition;
                    clone.transform.rotation = sourceTransform.rotation;
                    clone.transform.localScale = sourceTransform.localScale;
                    if (sourceTransform is RectTransform r) ((RectTransform)clone).sizeDelta = r.sizeDelta;
                }
                else
                {
                    clone = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.Attach(copy);
                    copy.components.Add(clone);
                    if (component is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                }
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) yield return field;
                }
            }
        }

        /// <summary>The settings of the engine's own components: values, strings and asset references, not runtime state.</summary>
        private static IEnumerable<FieldInfo> EngineSettings(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t.Assembly != typeof(Object).Assembly) continue;
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                    if (fieldType.IsValueType || fieldType == typeof(string) || typeof(Object).IsAssignableFrom(fieldType)) yield return field;
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var field in SerializedFields(source.GetType()).Concat(EngineSettings(source.GetType())))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null array, list or [Serializable] object stays null in the copy. Unity's
            // serializer gives the copy an empty or new one instead.
            if (value == null) return null;
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out var mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                var copy = Engine.Create(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other class without [Serializable], a delegate included, is handed over as the
            // same reference. Unity's serializer skips such fields, so its copy keeps its own
            // initial value.
            return value;
        }
    }
}
