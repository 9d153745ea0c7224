/*
 * Thin wrappers over Newtonsoft JsonConvert for serialising objects and for parsing JSON, untyped
 * or into a given type.
 */
using Newtonsoft.Json;

namespace Telrinia {

    public static class JsonUtils {
        public static string ToJson(object obj, Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None) {
            return JsonConvert.SerializeObject(obj, formatting);
        }

        /// <summary>
        /// Without a target type, JsonConvert returns its own JSON token objects rather than a
        /// specific class.
        /// </summary>
        public static object FromJson(string json) {
            return JsonConvert.DeserializeObject(json);
        }

        public static T FromJson<T>(string json) {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
