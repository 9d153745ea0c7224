using Newtonsoft.Json;

namespace Telrinia {

    public static class JsonUtils {
        public static string ToJson(object obj, Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None) {
            string json = JsonConvert.SerializeObject(obj, formatting);
            return json;
        }

        public static object FromJson(string json) {
            return JsonConvert.DeserializeObject(json);
        }

        public static T FromJson<T>(string json) {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
