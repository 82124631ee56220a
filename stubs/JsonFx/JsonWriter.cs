// Stand-in for JsonFx.Json's writer, handing on to Newtonsoft.Json: public fields and the
// properties that can be read and written, enums by name, as JsonFx writes them.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json {
	public class JsonWriter {
		class ReadWriteMembers : DefaultContractResolver {
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
				var property = base.CreateProperty(member, memberSerialization);
				if (member is PropertyInfo && !((PropertyInfo)member).CanWrite) property.ShouldSerialize = o => false;
				return property;
			}
		}

		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new ReadWriteMembers(),
			Converters = { new StringEnumConverter() }
		};

		public static string Serialize(object value) {
			return JsonConvert.SerializeObject(value, settings);
		}
	}
}
