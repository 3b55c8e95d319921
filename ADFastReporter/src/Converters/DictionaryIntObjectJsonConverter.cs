/*
 * Write tags each non-null value with its CLR type name and Read switches on that tag to pick the
 * matching JsonElement getter, so the names written and the cases read must stay in step. Null
 * values pass both ways as JSON null, and keys travel as integer text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ADFastReporter.Converters
{
    /// <summary>
    /// Stores one report row (field Id to value) so that it reads back with the same CLR types.
    /// Each value is written as {"Type": type name, "Value": value}, e.g.
    /// {"12":{"Type":"DateTime","Value":"2024-05-01T10:00:00"},"13":null}. Values of types other
    /// than DateTime, Boolean, Int16, Int32, Int64, Double and String are stored as their text.
    /// </summary>
    public class DictionaryIntObjectJsonConverter : JsonConverter<Dictionary<int, object>>
    {
        public override Dictionary<int, object> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using JsonDocument doc = JsonDocument.ParseValue(ref reader);
            var result = new Dictionary<int, object>();
            foreach (JsonProperty item in doc.RootElement.EnumerateObject())
            {
                // Write always emits integer keys, so int.Parse only fails on hand-edited JSON,
                // and then the whole read throws.
                int key = int.Parse(item.Name);
                if (item.Value.ValueKind == JsonValueKind.Null)
                {
                    result[key] = null;
                    continue;
                }
                // An entry without Type or Value makes GetProperty throw, failing the whole row
                // rather than skipping it.
                JsonElement value = item.Value.GetProperty("Value");
                // Any unlisted tag, "String" included, reads back as text; e.g. a Guid stored via
                // Convert.ToString returns as a string, not a Guid.
                result[key] = item.Value.GetProperty("Type").GetString() switch
                {
                    nameof(DateTime) => value.GetDateTime(),
                    nameof(Boolean) => value.GetBoolean(),
                    nameof(Int16) => value.GetInt16(),
                    nameof(Int32) => value.GetInt32(),
                    nameof(Int64) => value.GetInt64(),
                    nameof(Double) => value.GetDouble(),
                    _ => value.GetString()
                };
            }
            return result;
        }

        public override void Write(Utf8JsonWriter writer, Dictionary<int, object> value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            foreach (var item in value)
            {
                writer.WritePropertyName(item.Key.ToString());
                if (item.Value == null)
                {
                    writer.WriteNullValue();
                    continue;
                }
                writer.WriteStartObject();
                switch (item.Value)
                {
                    // Only these six keep their CLR type; e.g. short 5 becomes
                    // {"Type":"Int16","Value":5} and GetInt16 restores it, while float or decimal
                    // fall to the default branch and come back as strings.
                    case DateTime or bool or short or int or long or double:
                        writer.WriteString("Type", item.Value.GetType().Name);
                        writer.WritePropertyName("Value");
                        JsonSerializer.Serialize(writer, item.Value, item.Value.GetType());
                        break;
                    default:
                        writer.WriteString("Type", nameof(String));
                        writer.WriteString("Value", Convert.ToString(item.Value));
                        break;
                }
                writer.WriteEndObject();
            }
            writer.WriteEndObject();
        }
    }
}
