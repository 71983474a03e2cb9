// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with its components the way the engine
// serializes them (public and [SerializeField] fields, serializable classes, arrays and lists; no delegates, no
// runtime listeners), and points references to objects inside the copied hierarchy at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and Components can be copied here, while Unity's Instantiate also
            // copies other objects such as ScriptableObjects.
            if (src == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = Build(src.transform, null, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            Transform ct = copy.transform;
            if (parent == null)
            {
                ct.m_LocalPosition = src.transform.position;
                ct.m_LocalRotation = src.transform.rotation;
            }
            copy.asset = false;
            if (parent != null) ct.SetParent(parent, false);
            else
            {
                World.roots.Add(ct);
                World.RefreshActivation(ct);
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject Build(Transform t, Transform parentCopy, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject src = t.gameObject;
            GameObject go = t is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            World.roots.Remove(go.transform);
            if (parentCopy == null) go.asset = true;
            else
            {
                go.transform.m_Parent = parentCopy;
                parentCopy.m_Children.Add(go.transform);
            }
            go.m_Active = src.m_Active;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            map[t] = go.transform;
            pairs.Add((t, go.transform));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = go.AddComponent(c.GetType());
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in t.m_Children)
            {
                if (!child.destroyed) Build(child, go.transform, map, pairs);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Serialized(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            Type stop = from is Object ? typeof(Object) : typeof(object);
            foreach (FieldInfo f in Serialized(from.GetType(), stop))
            {
                object v = CopyValue(f.GetValue(from), map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field of a serializable class stays null in the copy, while Unity's
            // serializer fills it with a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate) return Skip;
            // Every UnityEvent comes out empty, losing listeners set in the inspector too, while
            // Unity copies those persistent listeners and drops only those added at runtime.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(t);
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object element = CopyValue(a.GetValue(i), map);
                    copy.SetValue(element == Skip ? null : element, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object element = CopyValue(e, map);
                    copy.Add(element == Skip ? null : element);
                }
                return copy;
            }
            if (t.IsSerializable)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
