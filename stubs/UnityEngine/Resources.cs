// Stand-in for the Unity engine's API, written for this project: assets by name.
// Registered assets come first; a ScriptableObject is otherwise read from Resources/<path>.json beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Only the constructor runs here, unlike Unity, which also calls Awake and OnEnable on the
		/// new instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public static class Resources {
		static Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			if (Engine.resources.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
			// Unregistered assets of any type other than ScriptableObject give null here, while
			// Unity also loads prefabs, textures and other assets from Resources folders.
			if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			if (loaded.TryGetValue((path, type), out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) {
				asset = (Object)Read(doc.RootElement, type);
			}
			asset.name = Path.GetFileName(path);
			return loaded[(path, type)] = asset;
		}

		// Builds a value of type t from JSON: fields by name, arrays, lists, enums by name or number, assets by path.
		static object Read(JsonElement e, Type t) {
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String) return Load(e.GetString(), t);
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsArray) {
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Read(x, et), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0]));
				return list;
			}
			if (e.ValueKind != JsonValueKind.Object || t.IsPrimitive || t == typeof(string) || t == typeof(decimal))
				return e.Deserialize(t);
			object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : Activator.CreateInstance(t, true);
			foreach (JsonProperty p in e.EnumerateObject()) {
				FieldInfo f = Field(t, p.Name);
				if (f != null) f.SetValue(o, Read(p.Value, f.FieldType));
			}
			return o;
		}

		static FieldInfo Field(Type t, string name) {
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}
	}
}
