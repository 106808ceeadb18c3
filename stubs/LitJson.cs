// LitJson の代わり（スタンドイン）。NuGet からここでは取れないので、src/Scripts/JsonMapper.cs が呼ぶメンバーだけを書き、
// JSON の読み書きは System.Text.Json に渡す。登録したエクスポーターとインポーターはその型に使う。
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public class JsonWriter
    {
        private Utf8JsonWriter writer;

        internal JsonWriter(Utf8JsonWriter writer)
        {
            this.writer = writer;
        }

        public void Write(double number)
        {
            writer.WriteNumberValue(number);
        }
    }

    public static class JsonMapper
    {
        private static Dictionary<Type, Action<Utf8JsonWriter, object>> exporters = new Dictionary<Type, Action<Utf8JsonWriter, object>>();
        private static Dictionary<Type, Func<JsonElement, object>> importers = new Dictionary<Type, Func<JsonElement, object>>();
        /// <summary>
        /// No IncludeFields is set, so public fields are neither written nor read, while LitJson
        /// maps public fields as well as properties.
        /// </summary>
        private static JsonSerializerOptions options = new JsonSerializerOptions { Converters = { new HookFactory() } };

        public static void RegisterExporter<T>(ExporterFunc<T> exporter)
        {
            exporters[typeof(T)] = (w, value) => exporter((T)value, new JsonWriter(w));
        }

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            // LitJson keys importers by both JSON type and target type; here only the target type
            // counts, and JSON that the input type can't read falls back to plain deserialization.
            importers[typeof(TValue)] = e =>
            {
                try
                {
                    return importer(e.Deserialize<TJson>());
                }
                catch (JsonException)
                {
                    return e.Deserialize<TValue>();
                }
            };
        }

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        private class HookFactory : JsonConverterFactory
        {
            public override bool CanConvert(Type typeToConvert)
            {
                return exporters.ContainsKey(typeToConvert) || importers.ContainsKey(typeToConvert);
            }

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions o)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(HookConverter<>).MakeGenericType(typeToConvert));
            }
        }

        private class HookConverter<T> : JsonConverter<T>
        {
            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions o)
            {
                JsonElement e = JsonElement.ParseValue(ref reader);
                Func<JsonElement, object> importer;
                return importers.TryGetValue(typeof(T), out importer) ? (T)importer(e) : e.Deserialize<T>();
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
            {
                Action<Utf8JsonWriter, object> exporter;
                if (exporters.TryGetValue(typeof(T), out exporter))
                {
                    exporter(writer, value);
                }
                else
                {
                    JsonSerializer.Serialize(writer, value);
                }
            }
        }
    }
}
