/*
 * Lets the CarouselList JSON field accept either a single reader object or an array of readers.
 * The converter on the field wraps a lone object into a one-item list and hands an array to normal
 * list deserialization. Either way, callers get a List of BleReaderDetails.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace quabeRa.Helper
{
    public class CarouselData
    {
        [JsonConverter(typeof(Helper.SingleValueArrayConverter<quabeRa.Helper.BleReaderDetails>))]
        public List<quabeRa.Helper.BleReaderDetails> CarouselList;
    }

    public class SingleValueArrayConverter<T> : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writing is not supported, so serializing a CarouselData with Json.NET throws instead
            // of emitting the list.
            throw new System.NotSupportedException();
        }
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // If the token is neither an object nor an array, for example null, null is
            // returned and the list field is left null.
            object retVal = null;
            if (reader.TokenType == JsonToken.StartObject)
            {
                // Example: {"ReaderId":5} becomes a one-item list whose reader has ReaderId 5. An
                // array of two objects instead takes the next branch and yields two items.
                T instance = (T)(object)serializer.Deserialize(reader, typeof(T));
                var list = new List<T>();
                list.Add(instance);
                retVal = list;
            }
            else if (reader.TokenType == JsonToken.StartArray)
            {
                retVal = serializer.Deserialize(reader, objectType);
            }
            return retVal;
        }
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }
    }
}
