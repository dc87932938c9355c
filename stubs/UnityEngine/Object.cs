// Stand-in for the Unity engine's Object: names, lifetime (Destroy at the frame's end), lookup and copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = string.Empty;
        internal bool isDestroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        /// <summary>
        /// Uses the short type name, as in "Cube (GameObject)", where Unity writes the full one,
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (!IsNull(o)) Engine.QueueDestroy(o, Time.time + t); }
        public static void DestroyImmediate(Object o) { if (!IsNull(o)) Engine.DestroyNow(o); }
        /// <summary>
        /// Empty in this stub; in Unity it keeps the object from being destroyed when a new scene
        /// is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original); }

        // Copies a GameObject with its children and components, pointing references inside the copied
        // hierarchy at the copies and copying lists and serializable values, as Unity's Instantiate does.
        static Object Copy(Object original)
        {
            GameObject root = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            // An object not tied to a GameObject, such as a Material, is cloned field by field
            // here. The copy therefore shares its texture and input tables with the original,
            // unlike Unity, where the copy is independent.
            if (root == null) { Object plain = (Object)original.MemberwiseClone(); plain.id = ++nextId; return plain; }
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> created = new List<GameObject>();
            GameObject copy = CopyTree(root, null, map, created);
            copy.name = root.name + "(Clone)";
            foreach (object o in new List<object>(map.Values))
                if (o is Component && !(o is Transform)) RemapFields(o, o.GetType(), map);
            foreach (GameObject go in created) Engine.Register(go);
            Engine.ActivateTree(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            map[source] = go;
            created.Add(go);
            Transform t = go.transform;
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.AttachTo(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // The clone keeps every field, private and non-serialized ones included, and
                // RemapFields leaves dictionaries shared with the original. Unity copies only
                // serialized fields and gives the rest their initial values.
                Component cc = (Component)c.MemberwiseClone();
                ((Object)cc).id = ++nextId;
                cc.ResetForCopy(go);
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyTree(child.gameObject, t, map, created);
            return go;
        }

        static bool EngineField(FieldInfo f) { return f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Object); }

        static void RemapFields(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (EngineField(f) || f.IsInitOnly) continue;
                    f.SetValue(target, CopyValue(f.GetValue(target), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Array)
            {
                Array a = (Array)v, b = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
                map[v] = b;
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList a = (IList)v, b = (IList)Activator.CreateInstance(v.GetType());
                map[v] = b;
                foreach (object item in a) b.Add(CopyValue(item, map));
                return b;
            }
            if (Attribute.IsDefined(v.GetType(), typeof(SerializableAttribute)) && !(v is IEnumerable))
            {
                object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = c;
                RemapFields(c, c.GetType(), map);
                return c;
            }
            return v;
        }
    }
}
