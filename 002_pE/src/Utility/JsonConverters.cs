/*
 * System.Text.Json converters that accept the loose shapes SQLite-backed JSON arrives in: booleans
 * as 0/1 or as text, numbers quoted or empty, and dates as text or Unix seconds. The four integer
 * converters share TolerantNumber.Read, which turns each token into a long or null; the
 * non-nullable ones map null to 0 and the 32-bit ones check the range. Writing always emits the
 * plain JSON form, so a read and write turns "1" into true and "42" into 42. Tokens none of them
 * can read throw JsonException.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace pE.Utility
{
    /// <summary>
    /// Reads a boolean as true/false, as SQLite's 0/1 (number or string) or as "true"/"false";
    /// writes true/false.
    /// </summary>
    public class SqliteBoolConverter : JsonConverter<bool>
    {
        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.True: return true;
                case JsonTokenType.False: return false;
                // Any non-zero integer is true; a fractional number such as 0.5 makes GetInt64
                // throw a FormatException instead of a JsonException.
                case JsonTokenType.Number: return reader.GetInt64() != 0;
                case JsonTokenType.String:
                    // A string is trimmed and then tried as "True"/"false" in any case, then as an
                    // integer ("0", "-3"), and empty gives false; other text such as "yes" falls
                    // through to the throw.
                    string s = reader.GetString()?.Trim() ?? "";
                    if (bool.TryParse(s, out bool b)) return b;
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return n != 0;
                    if (s.Length == 0) return false;
                    break;
            }
            throw new JsonException($"Cannot read a boolean from {reader.TokenType}.");
        }

        public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options) => writer.WriteBooleanValue(value);
    }

    /// <summary>
    /// Helpers of the tolerant number converters: a number, a quoted number, an empty string, null
    /// or a boolean.
    /// </summary>
    internal static class TolerantNumber
    {
        /// <summary>
        /// Maps one token to a long, or to null for JSON null and for empty text; true and false
        /// count as 1 and 0.
        /// </summary>
        public static long? Read(ref Utf8JsonReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.Null: return null;
                case JsonTokenType.True: return 1;
                case JsonTokenType.False: return 0;
                case JsonTokenType.Number:
                    if (reader.TryGetInt64(out long l)) return l;
                    // Fractions are truncated toward zero: 2.9 gives 2 and -2.9 gives -2.
                    return (long)reader.GetDouble();
                case JsonTokenType.String:
                    string s = reader.GetString()?.Trim() ?? "";
                    if (s.Length == 0) return null;
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return n;
                    // The integer parse rejects "3.7" and "1e3", so they go through double and
                    // give 3 and 1000.
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (long)d;
                    // Any other string, and arrays or objects, reach the throw below.
                    break;
            }
            throw new JsonException($"Cannot read a number from {reader.TokenType}.");
        }
    }

    public class TolerantInt32Converter : JsonConverter<int>
    {
        /// <summary>
        /// Null or empty gives 0; the checked cast throws OverflowException for a value such as
        /// 3000000000 that does not fit an int.
        /// </summary>
        public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => checked((int)(TolerantNumber.Read(ref reader) ?? 0));
        public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options) => writer.WriteNumberValue(value);
    }

    public class TolerantNullableInt32Converter : JsonConverter<int?>
    {
        /// <summary>
        /// With HandleNull the converter also receives JSON null tokens and null values, which Read
        /// and Write turn into null.
        /// </summary>
        public override bool HandleNull => true;
        public override int? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            long? value = TolerantNumber.Read(ref reader);
            // The same range check as the non-nullable form, applied only when a value was read.
            return value.HasValue ? checked((int)value.Value) : null;
        }
        public override void Write(Utf8JsonWriter writer, int? value, JsonSerializerOptions options)
        {
            if (value.HasValue) writer.WriteNumberValue(value.Value); else writer.WriteNullValue();
        }
    }

    public class TolerantInt64Converter : JsonConverter<long>
    {
        /// <summary>
        /// Null or empty gives 0 here, so a missing number and a real 0 look the same to the
        /// caller.
        /// </summary>
        public override long Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => TolerantNumber.Read(ref reader) ?? 0;
        public override void Write(Utf8JsonWriter writer, long value, JsonSerializerOptions options) => writer.WriteNumberValue(value);
    }

    public class TolerantNullableInt64Converter : JsonConverter<long?>
    {
        public override bool HandleNull => true;
        public override long? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => TolerantNumber.Read(ref reader);
        public override void Write(Utf8JsonWriter writer, long? value, JsonSerializerOptions options)
        {
            if (value.HasValue) writer.WriteNumberValue(value.Value); else writer.WriteNullValue();
        }
    }

    /// <summary>
    /// Reads a date as ISO 8601, in SQLite's text form "yyyy-MM-dd HH:mm:ss" (taken as UTC) or as
    /// Unix seconds; writes ISO 8601.
    /// </summary>
    public class SqliteDateTimeOffsetConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A number is Unix seconds at offset zero; 0 gives the Unix epoch.
            if (reader.TokenType == JsonTokenType.Number)
                return DateTimeOffset.FromUnixTimeSeconds(reader.GetInt64());
            // With AssumeUniversal, text without an offset, such as "yyyy-MM-dd HH:mm:ss", is
            // taken as UTC, while text carrying an offset keeps it.
            if (reader.TokenType == JsonTokenType.String
                && DateTimeOffset.TryParse(reader.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset value))
                return value;
            throw new JsonException($"Cannot read a date from {reader.TokenType}.");
        }

        /// <summary>
        /// The "O" round-trip form keeps the offset and seven fractional digits, so reading it back
        /// gives the same value.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, DateTimeOffset value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString("O", CultureInfo.InvariantCulture));
    }
}
