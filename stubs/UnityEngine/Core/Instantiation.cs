// Stand-in for the engine's serialization as Instantiate and object creation use it (not a Unity
// API). A clone gets the serialized fields of its original: public or [SerializeField] fields that
// are not [NonSerialized], readonly or static. UnityEngine.Object references that point inside the
// cloned hierarchy are remapped to the clone's counterparts; others are shared. [Serializable]
// classes and structs, arrays and lists are copied deeply. Stand-in classes (this assembly) copy all
// their fields that are not [NonSerialized]. New objects get empty serialized lists, arrays and
// [Serializable] class instances where a field is null, as Unity's serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Instantiation
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StubAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> plainStructs = new Dictionary<Type, bool>();
        static readonly HashSet<Type> engineCore = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject),
        };

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so) return CloneScriptableObject(so);
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var cloneRoot = CloneObjects(root, map, pairs);
            cloneRoot.name = root.name + "(Clone)";
            bool active = root.activeSelf;
            cloneRoot.SetActiveSilently(false);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);

            var t = cloneRoot.transform;
            // The worldPositionStays flag reaches SetParent only when a position is also given, so
            // Instantiate(original, parent, true) parents with false here; in Unity that call
            // keeps the original's world position and rotation.
            if (parent != null) t.SetParent(parent, worldPositionStays && position.HasValue);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            cloneRoot.SetActiveSilently(active);
            Lifecycle.ClonesAdded(pairs.Select(p => p.dst));
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = GameObject.CreateBare(src.name, src.transform is RectTransform);
            map[src] = go;
            go.layer = src.layer;
            go.tag = src.tag;
            go.SetActiveSilently(src.activeSelf);
            var st = src.transform;
            var dt = go.transform;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (var c in src.ComponentList.Skip(1))
            {
                if (!Object.IsAlive(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddClonedComponent(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st)
            {
                var childClone = CloneObjects(child.gameObject, map, pairs);
                childClone.transform.SetParentRaw(dt);
            }
            return go;
        }

        static Object CloneScriptableObject(ScriptableObject src)
        {
            var copy = (ScriptableObject)CloneAsset(src);
            ObjectRegistry.Add(copy);
            copy.Awaken();
            return copy;
        }

        static Object CloneAsset(Object src)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = (Object)Activator.CreateInstance(src.GetType(), true);
            map[src] = copy;
            CopyFields(src, copy, map);
            copy.name = src.name + "(Clone)";
            return copy;
        }

        /// <summary>The fields the serializer would write for this type, base classes first.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                if (engineCore.Contains(t)) continue;
                bool stub = t.Assembly == StubAssembly;
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute)) && !stub && !f.Name.Contains("k__BackingField")) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool marked = f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference));
                    if (!stub && !(f.IsPublic || marked)) continue;
                    if (!stub && f.IsInitOnly) continue;
                    if (!stub && !marked && f.Name.Contains("k__BackingField")) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            bool stubOwner = src.GetType().Assembly == StubAssembly;
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (!CanClone(f.FieldType, f, stubOwner)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
            }
        }

        static bool IsSerializableClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == StubAssembly;

        static bool CanClone(Type t, FieldInfo f, bool stubOwner)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            if (f != null && f.IsDefined(typeof(SerializeReference))) return true;
            if (stubOwner) return !t.IsInterface || f.FieldType.IsInterface;
            return t.IsClass && !t.IsAbstract && IsSerializableClass(t);
        }

        static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal || value is Type) return value;
            if (value is Object uo) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            if (value is Delegate || depth > 10) return null;
            if (map.TryGetValue(value, out var seen)) return seen;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            // Lists of lists and arrays of lists are copied here as well; Unity's serializer does
            // not serialize such nested collections, so a Unity clone keeps whatever the field
            // initializer or constructor put there.
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (var item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            // Dictionaries are copied entry by entry; Unity's serializer does not serialize
            // dictionary fields, so in Unity a clone keeps what its field initializer or
            // constructor set.
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            if (t.IsValueType)
            {
                if (IsPlainStruct(t)) return value;
                object boxed = value;
                foreach (var f in SerializedFields(t)) f.SetValue(boxed, CloneValue(f.GetValue(value), map, depth + 1));
                return boxed;
            }
            if (!IsSerializableClass(t) && t.Assembly != StubAssembly) return value;
            object clone;
            // The clone keeps the value's runtime type; without [SerializeReference] Unity
            // serializes by the field's declared type, so a derived instance comes back as the
            // declared type there.
            try { clone = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { clone = RuntimeHelpers.GetUninitializedObject(t); }
            // Recording the clone keeps an instance that is reached twice shared in the clone;
            // without [SerializeReference] Unity writes each reference inline, so its clone gets
            // separate copies.
            map[value] = clone;
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        /// <summary>A struct whose serialized fields hold no references is copied as it is (cached per type).</summary>
        static bool IsPlainStruct(Type t)
        {
            if (!plainStructs.TryGetValue(t, out var plain))
                plainStructs[t] = plain = SerializedFields(t).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType.IsValueType && !HasReferences(f.FieldType));
            return plain;
        }

        static bool HasReferences(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType || !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && HasReferences(f.FieldType));

        /// <summary>Gives null serialized lists, arrays and [Serializable] class fields of a new object empty values, as Unity's serializer does.</summary>
        internal static void FillSerializedDefaults(object obj, int depth = 0)
        {
            if (obj == null || depth > 7) return;
            var type = obj.GetType();
            if (type.Assembly == StubAssembly) return;
            foreach (var f in SerializedFields(type))
            {
                if (f.FieldType.Assembly == StubAssembly && !f.FieldType.IsDefined(typeof(SerializableAttribute))) continue;
                var ft = f.FieldType;
                object current = f.GetValue(obj);
                if (current != null)
                {
                    if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute)) && !(current is IEnumerable)) FillSerializedDefaults(current, depth + 1);
                    continue;
                }
                if (f.IsDefined(typeof(SerializeReference)) || typeof(Object).IsAssignableFrom(ft) || ft == typeof(string)) continue;
                if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                else if (ft.IsClass && !ft.IsAbstract && !ft.IsGenericTypeDefinition && ft.IsDefined(typeof(SerializableAttribute)) && ft.GetConstructor(Type.EmptyTypes) != null && depth < 7)
                {
                    var created = Activator.CreateInstance(ft);
                    f.SetValue(obj, created);
                    FillSerializedDefaults(created, depth + 1);
                }
            }
        }
    }
}
