/*
 * Newtonsoft converter for DateTime and nullable DateTime in which both directions normalise to
 * UTC: WriteJson shifts the value to UTC before formatting, and ReadJson returns UTC whether the
 * reader hands over an already parsed date or raw text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ALTEVEL.App.Common.JsonConverters
{
    /// <summary>
    /// Writes dates as UTC ISO-8601 text with milliseconds, for example 2024-05-01T08:30:00.000Z,
    /// and reads that text back.
    /// </summary>
    public class WebDateTimeConverter : JsonConverter
    {
        private const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            // ToUniversalTime treats Local and Unspecified values as local time, so 10:30 local at
            // UTC+2 is written as 08:30:00.000Z.
            writer.WriteValue(((DateTime)value).ToUniversalTime().ToString(DateFormat, CultureInfo.InvariantCulture));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // Only a nullable date can hold null.
                return objectType == typeof(DateTime?) ? null : (object)default(DateTime);
            }
            // Newtonsoft may already have parsed a date-like string into a DateTime, depending on
            // the reader's date parse settings.
            if (reader.Value is DateTime date)
            {
                return date.ToUniversalTime();
            }
            // AssumeUniversal reads text without a zone as UTC, so 08:30:00 stays 08:30 UTC rather
            // than being shifted from local time.
            return DateTime.Parse((string)reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}
