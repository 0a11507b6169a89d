// Engine internals (no Unity counterpart): Instantiate's deep copy and the scene stand-in rule that fills serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Filler
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }
		internal static bool Ser(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		internal static bool IsEvent(Type t) { for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Events.UnityEventBase") return true; return false; }
		static bool IsPlainSerializable(Type t) { return t.IsClass && !t.IsAbstract && (Ser(t) || IsEvent(t)) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t); }

		// Types Unity's serializer keeps: primitives, enums, strings, engine structs, Objects, [Serializable] types, arrays and lists of them.
		static bool Serializable(Type t, bool element = false)
		{
			if (t.IsArray) return !element && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), true);
			if (IsList(t)) return !element && Serializable(t.GetGenericArguments()[0], true);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && (IsEngine(t) || Ser(t))) || IsPlainSerializable(t);
		}

		// The fields Unity would serialize on a project type (the engine's own types keep all their fields).
		internal static FieldInfo[] Fields(Type type)
		{
			if (cache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				if (engine && (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))) break;
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))))
						list.Add(f);
			}
			return cache[type] = list.ToArray();
		}

		internal static Object NewAsset(Type t, string name)
		{
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (Exception) { o = (Object)RuntimeHelpers.GetUninitializedObject(t); }
			o.name = name;
			return o;
		}

		/// <summary>
		/// Unity leaves an unassigned object reference null, but here an empty serialized field
		/// gets a new child GameObject carrying the component, or a new asset, while strings,
		/// arrays and lists get empty values as Unity's serializer gives them.
		/// </summary>
		internal static void Fill(Component c, HashSet<Type> path)
		{
			path = path == null ? new HashSet<Type>() : new HashSet<Type>(path);
			path.Add(c.GetType());
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				// [HideInInspector] fields are still serialized (empty lists, strings), only never wired to an object.
				if (IsEngine(f.DeclaringType) || (f.IsDefined(typeof(HideInInspector)) && typeof(Object).IsAssignableFrom(f.FieldType)) || f.GetValue(c) != null) continue;
				object v = Blank(f.FieldType, f.Name, c.gameObject, path, 0);
				if (v != null) f.SetValue(c, v);
			}
		}

		static object Blank(Type t, string name, GameObject owner, HashSet<Type> path, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (t == typeof(GameObject)) return owner == null ? null : Player.NewChild(name, owner);
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (owner == null || t.IsAbstract || path.Contains(t)) return null;
				GameObject g = Player.NewChild(name, owner);
				return typeof(Transform).IsAssignableFrom(t) ? Player.AddComponent(g, t, path) : Player.AddComponent(g, t, path);
			}
			if (typeof(Object).IsAssignableFrom(t)) return t.IsAbstract ? null : NewAsset(t, name);
			if (IsPlainSerializable(t) && depth < 7 && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(t);
				if (!IsEvent(t))
					foreach (FieldInfo f in Fields(t))
						if (f.GetValue(o) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray || IsList(f.FieldType) || IsPlainSerializable(f.FieldType)))
							f.SetValue(o, Blank(f.FieldType, f.Name, null, path, depth + 1));
				return o;
			}
			return null;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Any other asset, such as a Material, gets a shallow MemberwiseClone, so its
				// reference fields, like a Material's property dictionary, stay shared with the
				// original, whereas Unity's copy is independent.
				Object a = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				a.name = original.name + "(Clone)";
				return a;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<MonoBehaviour> made = new List<MonoBehaviour>();
			GameObject root = Copy(src, map, made);
			foreach (KeyValuePair<object, object> kv in map.ToList())
				if (kv.Key is Component sc)
				{
					Component dc = (Component)kv.Value;
					foreach (FieldInfo f in Filler.Fields(sc.GetType())) f.SetValue(dc, Value(f.GetValue(sc), map, 0));
					if (sc is Behaviour sb) ((Behaviour)dc).on = sb.on;
				}
			Player.Behaviours.AddRange(made);
			Vector3 wp = src.transform.position;
			Quaternion wr = src.transform.rotation;
			root.name = src.name + "(Clone)";
			root.isAsset = false;
			if (parent != null && !parent.go.destroyed) { root.parentGo = parent.go; parent.go.kids.Add(root); }
			else Player.AddRoot(root);
			if (setPose) { root.transform.position = pos; root.transform.rotation = rot; }
			else if (parent == null) { root.transform.position = wp; root.transform.rotation = wr; }
			if (root.activeInHierarchy) Player.Activate(root);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject s, Dictionary<object, object> map, List<MonoBehaviour> made)
		{
			GameObject g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, lpos = s.lpos, lrot = s.lrot, lscale = s.lscale, selfActive = s.selfActive };
			map[s] = g;
			if (s.comps[0].GetType() != typeof(Transform)) g.comps[0] = Player.Create(s.comps[0].GetType(), g);
			map[s.comps[0]] = g.comps[0];
			foreach (Component c in s.comps.Skip(1))
			{
				Component d = Player.Create(c.GetType(), g);
				g.comps.Add(d);
				map[c] = d;
				if (d is MonoBehaviour m) made.Add(m);
			}
			foreach (GameObject k in s.kids)
			{
				GameObject kc = Copy(k, map, made);
				kc.isAsset = false;
				kc.parentGo = g;
				g.kids.Add(kc);
			}
			return g;
		}

		static object Value(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Value(x, map, depth));
				return n;
			}
			if (v is IDictionary dict && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) n[Value(e.Key, map, depth)] = Value(e.Value, map, depth);
				return n;
			}
			// A UnityEvent field becomes a new empty event, so its listeners are not carried over,
			// unlike Unity, whose clone keeps the serialized persistent listeners.
			if (Filler.IsEvent(t)) return Activator.CreateInstance(t, true);
			if (Filler.Ser(t) && !(v is IEnumerable) && depth < 7)
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Filler.Fields(t)) f.SetValue(n, Value(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
