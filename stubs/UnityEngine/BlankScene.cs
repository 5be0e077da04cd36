// Stand-in for the Unity engine: scenes and art are not written, so a loaded scene's serialized references that
// are null get blank objects (an Animation one is the owner's own, so that its clip events reach the owner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class BlankScene
    {
        const int MaxDepth = 4;

        /// <summary>Array lengths the scene table gives: component type name + "." + field name -> length.</summary>
        public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();

        internal static void FillHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Fill(c);
            foreach (Transform child in go.transform) FillHierarchy(child.gameObject);
        }

        /// <summary>Gives the component's null serialized fields blank values.</summary>
        public static void Fill(Component c) => Fill(c, 0);

        static void Fill(Component c, int depth)
        {
            if (c is UI.ScrollRect scroll && scroll.content == null) scroll.content = (RectTransform)Child(c, "Content");
            if (depth > MaxDepth || (c.GetType().Namespace ?? "").StartsWith("UnityEngine")) return;
            foreach (FieldInfo f in Object.AllFields(c.GetType()))
            {
                object v = f.GetValue(c);
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    Array arr = v as Array;
                    ArrayLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int len);
                    if (arr == null || arr.Length < len)
                    {
                        Array filled = Array.CreateInstance(t.GetElementType(), Math.Max(len, arr?.Length ?? 0));
                        arr?.CopyTo(filled, 0);
                        arr = filled;
                        f.SetValue(c, arr);
                    }
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) == null || (arr.GetValue(i) is Object o && !o))
                            arr.SetValue(Blank(c, t.GetElementType(), f.Name + i, depth), i);
                }
                else if (v == null || (v is Object o && !o))
                {
                    object b = Blank(c, t, f.Name, depth);
                    if (b != null) f.SetValue(c, b);
                }
            }
        }

        static object Blank(Component owner, Type t, string name, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t == typeof(GameObject)) return Child(owner, name).gameObject;
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                GameObject go = t == typeof(Animation) ? owner.gameObject : Child(owner, name).gameObject;
                Component found = go.GetComponent(t);
                if (found != null) return found;
                Component added = go.AddComponent(t);
                Fill(added, depth + 1);
                return added;
            }
            if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType && !t.IsInterface) return Activator.CreateInstance(t);
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !typeof(Delegate).IsAssignableFrom(t)
                && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return null;
        }

        static Transform Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }
    }
}
