// Stand-in for Unity's settings and utilities: Screen, Cursor, JsonUtility, LayerMask, attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The width and height change at once here, while in Unity a resolution switch takes
        /// effect only after the current frame has finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class JsonUtility
    {
        // Unity serialises public fields and [SerializeField] private fields, not properties.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new Bytes() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };
        // Like Unity, byte[] is a list of numbers, not base64.
        class Bytes : JsonConverter<byte[]>
        {
            public override byte[] Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => JsonSerializer.Deserialize<int[]>(ref r, o)?.Select(i => (byte)i).ToArray();
            public override void Write(Utf8JsonWriter w, byte[] v, JsonSerializerOptions o) => JsonSerializer.Serialize(w, v.Select(b => (int)b), o);
        }
        [ThreadStatic] static object overwrite;
        static void Fields(JsonTypeInfo info)
        {
            // Dictionaries and other non-object kinds keep System.Text.Json's default handling, so
            // a dictionary is written as a JSON object here, while Unity's JsonUtility does not
            // serialise dictionaries.
            if (info.Kind != JsonTypeInfoKind.Object || info.Type.Namespace == "System") return;
            var make = info.CreateObject;
            // FromJsonOverwrite reads into the given object; nested objects are filled in place, so fields the JSON lacks keep their values.
            if (make != null) info.CreateObject = () => { var o = overwrite; overwrite = null; return o?.GetType() == info.Type ? o : make(); };
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized || f.IsInitOnly) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    var fi = f;
                    p.Get = o => fi.GetValue(o); p.Set = (o, v) => fi.SetValue(o, v);
                    if (f.FieldType.Namespace != "System" && !f.FieldType.IsEnum && !typeof(System.Collections.IEnumerable).IsAssignableFrom(f.FieldType)) p.ObjectCreationHandling = JsonObjectCreationHandling.Populate;
                    info.Properties.Add(p);
                }
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? new JsonSerializerOptions(options) { WriteIndented = true } : options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            overwrite = objectToOverwrite;
            try { FromJson(json, objectToOverwrite.GetType()); } finally { overwrite = null; }
        }
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    // Holds the namespace that src/ imports; nothing uses the attribute.
    public class FormerlySerializedAsAttribute : Attribute { }
}
