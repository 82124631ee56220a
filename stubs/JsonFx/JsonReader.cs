// Stand-in for JsonFx.Json's reader, handing on to Newtonsoft.Json. Objects read without a
// type come as Dictionary<string, object> with nested dictionaries, whole numbers as int,
// as JsonFx gives them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json {
	public class JsonReader {
		public static T Deserialize<T>(string value) {
			if (typeof(T) == typeof(object) || typeof(T) == typeof(Dictionary<string, object>)) return (T)Deserialize(value);
			return JsonConvert.DeserializeObject<T>(value, JsonWriter.settings);
		}

		public static object Deserialize(string value) {
			return Plain(JToken.Parse(value));
		}

		static object Plain(JToken token) {
			switch (token.Type) {
				case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array: return token.Select(Plain).ToArray();
				case JTokenType.Integer: var n = (long)token; return n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : n;
				case JTokenType.Float: return (double)token;
				case JTokenType.Null: return null;
				default: return ((JValue)token).Value;
			}
		}
	}
}
