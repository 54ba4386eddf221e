using Newtonsoft.Json;
using System.IO;

namespace alraVo.Common
{
    /// <summary>
    /// Reads the JSON files bundled with this library (Json/NAME.json).
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Returns the bundled file NAME.json read as T, or the default of T when there is no such
        /// file.
        /// </summary>
        public static T JsonReader<T>(string name)
        {
            var assembly = typeof(JsonHelper).Assembly;
            using (var stream = assembly.GetManifestResourceStream($"alraVo.Common.Json.{name}.json"))
            {
                if (stream == null)
                {
                    return default(T);
                }
                using (var reader = new StreamReader(stream))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
        }
    }
}
