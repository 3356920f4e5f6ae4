// Stand-in for the Unity engine: JsonUtility, JSON with the rules of Unity's serializer.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: public and [SerializeField] instance fields (not static, readonly or
    /// [NonSerialized]) of serializable types, base class fields first; each field written as
    /// its declared type (no polymorphism); a null string written as "", a null list as [], a
    /// null [Serializable] class as an object of default fields; enums as numbers; floats with
    /// a decimal point (1.0); compact.
    /// </summary>
    public static class JsonUtility
    {
        // Unity stops following nested [Serializable] classes this deep (an object cycle).
        const int k_MaxDepth = 10;

        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Output is always compact here. Unity also offers a ToJson(obj, prettyPrint) overload for
        /// indented output, which this stub lacks.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject))
            {
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            }
            if (type.IsPrimitive || type.IsEnum || type.IsArray || obj is string || obj is IList)
            {
                // Only an object can be the top level.
                return "{}";
            }
            Writer w = new Writer();
            w.WriteObject(obj, type, 0);
            return w.ToString();
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        /// <summary>
        /// This is private here, but public in Unity, where callers pass the target Type directly
        /// instead of a type argument.
        /// </summary>
        static object FromJson(string json, Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type.IsArray || type == typeof(string)
                || type.IsAbstract || type.IsInterface || typeof(IList).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                return ReadObject(doc.RootElement, NewInstance(type), type, 0);
            }
        }

        // ---- which fields and types ----

        /// <summary>The serialized fields of a type, base class fields first, in declaration order.</summary>
        static FieldInfo[] Fields(Type type)
        {
            return s_Fields.GetOrAdd(type, t =>
            {
                List<Type> chain = new List<Type>();
                for (Type b = t; b != null && !IsEngineBase(b); b = b.BaseType)
                {
                    chain.Insert(0, b);
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                foreach (Type b in chain)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        {
                            continue;
                        }
                        if (IsSerializable(f.FieldType, false))
                        {
                            fields.Add(f);
                        }
                    }
                }
                return fields.ToArray();
            });
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        /// <summary>
        /// Only these seven get struct handling. Unity also serializes other engine structs, such
        /// as Matrix4x4, which here go through IsPlainSerializable instead.
        /// </summary>
        static bool IsUnityStruct(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion)
                || t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        static bool IsSerializable(Type t, bool inCollection)
        {
            if (t == typeof(IntPtr) || t == typeof(UIntPtr))
            {
                return false;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsUnityStruct(t) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                // No list of lists.
                return !inCollection && IsSerializable(ElementType(t), true);
            }
            return IsPlainSerializable(t);
        }

        /// <summary>A [Serializable] class or struct of the project.</summary>
        static bool IsPlainSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsArray
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                && t.Assembly != typeof(Object).Assembly
                && (t.Namespace == null || (t.Namespace != "System" && !t.Namespace.StartsWith("System.")));
        }

        static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // ---- writing ----

        sealed class Writer
        {
            readonly StringBuilder m_Out = new StringBuilder();

            public override string ToString()
            {
                return m_Out.ToString();
            }

            internal void WriteObject(object value, Type type, int depth)
            {
                if (value == null)
                {
                    value = NewInstance(type);
                }
                m_Out.Append('{');
                bool first = true;
                foreach (FieldInfo f in Fields(type))
                {
                    if (depth >= k_MaxDepth && HoldsClass(f.FieldType))
                    {
                        continue;
                    }
                    if (!first)
                    {
                        m_Out.Append(',');
                    }
                    first = false;
                    WriteString(f.Name);
                    m_Out.Append(":");
                    WriteValue(f.GetValue(value), f.FieldType, depth);
                }
                m_Out.Append('}');
            }

            static bool HoldsClass(Type t)
            {
                if (t.IsArray || IsList(t))
                {
                    t = ElementType(t);
                }
                return IsPlainSerializable(t);
            }

            /// <summary>A value as its declared type.</summary>
            void WriteValue(object v, Type t, int depth)
            {
                if (t == typeof(string))
                {
                    WriteString((string)v ?? "");
                }
                else if (t == typeof(bool))
                {
                    m_Out.Append((bool)v ? "true" : "false");
                }
                else if (t == typeof(float))
                {
                    m_Out.Append(Real((float)v));
                }
                else if (t == typeof(double))
                {
                    m_Out.Append(FormatReal(((double)v).ToString("R", CultureInfo.InvariantCulture)));
                }
                else if (t == typeof(char))
                {
                    m_Out.Append(((int)(char)v).ToString(CultureInfo.InvariantCulture));
                }
                else if (t.IsEnum)
                {
                    object raw = Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture);
                    m_Out.Append(Convert.ToString(raw, CultureInfo.InvariantCulture));
                }
                else if (t.IsPrimitive)
                {
                    m_Out.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    Object o = (Object)v;
                    m_Out.Append("{\"instanceID\":").Append(Object.IsNull(o) ? 0 : o.GetInstanceID()).Append('}');
                }
                else if (IsUnityStruct(t))
                {
                    WriteUnityStruct(v, t);
                }
                else if (t.IsArray || IsList(t))
                {
                    Type element = ElementType(t);
                    m_Out.Append('[');
                    bool first = true;
                    if (v != null)
                    {
                        foreach (object item in (IEnumerable)v)
                        {
                            if (!first)
                            {
                                m_Out.Append(',');
                            }
                            first = false;
                            WriteValue(item, element, depth);
                        }
                    }
                    m_Out.Append(']');
                }
                else
                {
                    WriteObject(v, t, depth + 1);
                }
            }

            void WriteUnityStruct(object v, Type t)
            {
                string[] names;
                string[] values;
                if (t == typeof(Rect))
                {
                    Rect r = (Rect)v;
                    names = new[] { "x", "y", "width", "height" };
                    values = new[] { Real(r.x), Real(r.y), Real(r.width), Real(r.height) };
                }
                else
                {
                    // Vectors, Quaternion and Color: their float fields; Color32: its bytes.
                    FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    names = new string[fs.Length];
                    values = new string[fs.Length];
                    for (int i = 0; i < fs.Length; i++)
                    {
                        object x = fs[i].GetValue(v);
                        names[i] = fs[i].Name;
                        values[i] = x is float ? Real((float)x) : Convert.ToString(x, CultureInfo.InvariantCulture);
                    }
                }
                m_Out.Append('{');
                for (int i = 0; i < names.Length; i++)
                {
                    if (i > 0)
                    {
                        m_Out.Append(',');
                    }
                    WriteString(names[i]);
                    m_Out.Append(":");
                    m_Out.Append(values[i]);
                }
                m_Out.Append('}');
            }

            static string Real(float f)
            {
                return FormatReal(f.ToString("R", CultureInfo.InvariantCulture));
            }

            /// <summary>Like Unity: a whole number keeps a decimal point (1.0).</summary>
            static string FormatReal(string s)
            {
                if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0 && s.IndexOf('e') < 0 && s != "NaN" && !s.EndsWith("Infinity"))
                {
                    return s + ".0";
                }
                return s;
            }

            void WriteString(string s)
            {
                m_Out.Append('"');
                foreach (char c in s)
                {
                    switch (c)
                    {
                        case '"': m_Out.Append("\\\""); break;
                        case '\\': m_Out.Append("\\\\"); break;
                        case '\n': m_Out.Append("\\n"); break;
                        case '\r': m_Out.Append("\\r"); break;
                        case '\t': m_Out.Append("\\t"); break;
                        case '\b': m_Out.Append("\\b"); break;
                        case '\f': m_Out.Append("\\f"); break;
                        default:
                            if (c < 0x20)
                            {
                                m_Out.Append("\\u").Append(((int)c).ToString("X4"));
                            }
                            else
                            {
                                m_Out.Append(c);
                            }
                            break;
                    }
                }
                m_Out.Append('"');
            }
        }

        // ---- reading ----

        /// <summary>Fills the serialized fields found by name; the others keep their values.</summary>
        static object ReadObject(JsonElement e, object target, Type type, int depth)
        {
            // Unity exposes this overwrite of an existing object as FromJsonOverwrite. In this
            // stub it is reached only through FromJson, on a new instance.
            foreach (FieldInfo f in Fields(type))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v))
                {
                    f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target), depth));
                }
            }
            return target;
        }

        /// <summary>The JSON value as the type; a value of the wrong kind keeps what was there.</summary>
        static object ReadValue(JsonElement v, Type t, object existing, int depth)
        {
            JsonValueKind kind = v.ValueKind;
            if (t == typeof(string))
            {
                return kind == JsonValueKind.String ? v.GetString() : existing;
            }
            if (t == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    return v.GetBoolean();
                }
                return kind == JsonValueKind.Number ? v.GetDouble() != 0 : existing ?? false;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                if (kind != JsonValueKind.Number)
                {
                    return existing ?? Activator.CreateInstance(t);
                }
                Type target = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                object number;
                if (target == typeof(float) || target == typeof(double))
                {
                    number = Convert.ChangeType(v.GetDouble(), target, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(char))
                {
                    number = (char)v.GetInt32();
                }
                else
                {
                    long l;
                    number = v.TryGetInt64(out l)
                        ? Convert.ChangeType(l, target, CultureInfo.InvariantCulture)
                        : Convert.ChangeType(Math.Truncate(v.GetDouble()), target, CultureInfo.InvariantCulture);
                }
                return t.IsEnum ? Enum.ToObject(t, number) : number;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // References to engine objects are not restored from text.
                return existing;
            }
            if (IsUnityStruct(t))
            {
                return kind == JsonValueKind.Object ? ReadUnityStruct(v, t, existing) : existing ?? Activator.CreateInstance(t);
            }
            if (t.IsArray || IsList(t))
            {
                if (kind != JsonValueKind.Array)
                {
                    return existing;
                }
                Type element = ElementType(t);
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in v.EnumerateArray())
                {
                    items.Add(ReadValue(item, element, null, depth));
                }
                if (!t.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (depth >= k_MaxDepth)
            {
                return existing;
            }
            object obj = existing ?? NewInstance(t);
            return kind == JsonValueKind.Object ? ReadObject(v, obj, t, depth + 1) : obj;
        }

        static object ReadUnityStruct(JsonElement v, Type t, object existing)
        {
            object boxed = existing ?? Activator.CreateInstance(t);
            if (t == typeof(Rect))
            {
                Rect r = (Rect)boxed;
                r.x = Real(v, "x", r.x);
                r.y = Real(v, "y", r.y);
                r.width = Real(v, "width", r.width);
                r.height = Real(v, "height", r.height);
                return r;
            }
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                JsonElement p;
                if (v.TryGetProperty(f.Name, out p) && p.ValueKind == JsonValueKind.Number)
                {
                    f.SetValue(boxed, f.FieldType == typeof(byte) ? (object)(byte)p.GetDouble() : (float)p.GetDouble());
                }
            }
            return boxed;
        }

        static float Real(JsonElement v, string name, float fallback)
        {
            JsonElement p;
            return v.TryGetProperty(name, out p) && p.ValueKind == JsonValueKind.Number ? (float)p.GetDouble() : fallback;
        }
    }
}
