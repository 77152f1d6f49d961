// Stand-in for the engine's resource loading (UnityEngine.Resources). Scenes and prefabs are not
// here: a view is a JSON file, Resources/<path>.json, read into an inactive template that
// Instantiate copies. Art and sound are blank placeholders named after their path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The folder holding the views; the build copies them beside the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		/// <summary>
		/// For an AudioClip, Material, Texture, Shader or plain Object, a blank placeholder named
		/// after the path's last segment is returned here even when no such asset exists, unlike
		/// the engine, which returns null for a path it cannot find; clips last one second and
		/// textures are 8 by 8.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (typeof(GameObject).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(Object)) { return LoadTemplate(path); }
			return Placeholder(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjectsOfTypeAll(type); }
		/// <summary>
		/// Nothing is unloaded here and loaded templates stay cached, unlike the engine, which
		/// frees assets that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object Placeholder(Type type, string name)
		{
			if (type == typeof(AudioClip)) { return AudioClip.Placeholder(name, 1f); }
			if (type == typeof(Material)) { return new Material(name); }
			if (typeof(Texture).IsAssignableFrom(type)) { return new Texture2D(8, 8) { name = name }; }
			if (type == typeof(Shader)) { return Shader.Find(name); }
			if (type == typeof(Object)) { return new Object { name = name }; }
			return null;
		}

		static GameObject LoadTemplate(string path)
		{
			GameObject root;
			if (s_Templates.TryGetValue(path, out root)) { return root; }
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file)) { return null; }
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
				bool asset = Engine.s_AssetMode;
				Engine.s_AssetMode = true;
				try {
					List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
					root = Build(doc.RootElement, null, fields);
					s_Templates[path] = root;
					foreach (KeyValuePair<Component, JsonElement> f in fields) { SetFields(f.Key, f.Value, root); }
				} finally {
					Engine.s_AssetMode = asset;
				}
			}
			return root;
		}

		static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
		{
			GameObject go = new GameObject(e.GetProperty("name").GetString());
			go.transform.SetParentLocal(parent);
			JsonElement v;
			if (e.TryGetProperty("active", out v)) { go.m_Active = v.GetBoolean(); }
			if (e.TryGetProperty("tag", out v)) { go.tag = v.GetString(); }
			if (e.TryGetProperty("layer", out v)) { go.layer = LayerMask.NameToLayer(v.GetString()); }
			if (e.TryGetProperty("position", out v)) { go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null); }
			if (e.TryGetProperty("rotation", out v)) { go.transform.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null); }
			if (e.TryGetProperty("scale", out v)) { go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null); }
			if (e.TryGetProperty("components", out v)) {
				foreach (JsonElement c in v.EnumerateArray()) {
					string typeName = c.GetProperty("type").GetString();
					Type t = Engine.FindType(typeName);
					if (t == null) { throw new InvalidDataException("No component type " + typeName + " (" + go.name + ")"); }
					fields.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(t), c));
				}
			}
			if (e.TryGetProperty("children", out v)) {
				foreach (JsonElement c in v.EnumerateArray()) { Build(c, go.transform, fields); }
			}
			return go;
		}

		static void SetFields(object target, JsonElement e, GameObject root)
		{
			foreach (JsonProperty p in e.EnumerateObject()) {
				if (p.Name == "type" && target is Component) { continue; }
				MemberInfo m = FindMember(target.GetType(), p.Name);
				if (m == null) { throw new InvalidDataException("No field " + p.Name + " on " + target.GetType().Name); }
				FieldInfo f = m as FieldInfo;
				if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, root)); }
				else { ((PropertyInfo)m).SetValue(target, Convert(p.Value, ((PropertyInfo)m).PropertyType, root)); }
			}
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, all);
				if (f != null) { return f; }
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null && p.CanWrite) { return p; }
			}
			return null;
		}

		static float[] Floats(JsonElement v)
		{
			List<float> list = new List<float>();
			foreach (JsonElement n in v.EnumerateArray()) { list.Add(n.GetSingle()); }
			while (list.Count < 4) { list.Add(list.Count == 3 ? 1f : 0f); }
			return list.ToArray();
		}

		/// <summary>A JSON value as a field of the given type; object fields name a path in the same
		/// file ("" is the root) or, starting with '@', another resource.</summary>
		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) { return null; }
			if (t == typeof(string)) { return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(); }
			if (t.IsEnum) { return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64()); }
			if (t == typeof(bool)) { return v.GetBoolean(); }
			if (t.IsPrimitive) { return System.Convert.ChangeType(v.GetDouble(), t); }
			if (t == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(a[0], a[1]); }
			if (t == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(a[0], a[1], a[2]); }
			if (t == typeof(Color)) { float[] a = Floats(v); return new Color(a[0], a[1], a[2], a[3]); }
			if (t == typeof(Rect)) { float[] a = Floats(v); return new Rect(a[0], a[1], a[2], a[3]); }
			if (t == typeof(Quaternion)) { return Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), root)); }
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) { return Reference(v.GetString(), t, root); }
			if (t.IsArray) {
				List<object> items = new List<object>();
				foreach (JsonElement i in v.EnumerateArray()) { items.Add(Convert(i, t.GetElementType(), root)); }
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) { a.SetValue(items[i], i); }
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement i in v.EnumerateArray()) { list.Add(Convert(i, t.GetGenericArguments()[0], root)); }
				return list;
			}
			object obj = Engine.New(t);
			SetFields(obj, v, root);
			return obj;
		}

		static Object Reference(string s, Type t, GameObject root)
		{
			// A plain Object field takes "@Path" for a resource, else names a blank placeholder.
			if (typeof(GameObject) != t && !typeof(Component).IsAssignableFrom(t) && !(t == typeof(Object) && s.StartsWith("@"))) { return Placeholder(t, s); }
			GameObject go = s.StartsWith("@") ? LoadTemplate(s.Substring(1)) : s == "" ? root : root.transform.Find(s) != null ? root.transform.Find(s).gameObject : null;
			if (go == null) { throw new InvalidDataException("No object " + s + " for a " + t.Name + " in " + root.name); }
			return t == typeof(GameObject) || t == typeof(Object) ? (Object)go : go.GetComponent(t);
		}
	}
}
