// A plain stand-in for the inspector library's serialization helpers, written for this project. It
// hands on to Newtonsoft.Json: public fields (and public read/write properties) are written, and a
// value in an object slot keeps its runtime type, so an int comes back as an int.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullInspector {
	public class FullSerializerSerializer {
	}

	public static class SerializationHelpers {
		static readonly JsonSerializerSettings gSettings = new JsonSerializerSettings {
			ContractResolver = new SlotResolver(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static string SerializeToContent<T, TSerializer>(T _value) {
			return JsonConvert.SerializeObject(_value, typeof(T), gSettings);
		}

		public static T DeserializeFromContent<T, TSerializer>(string _content) {
			return JsonConvert.DeserializeObject<T>(_content, gSettings);
		}

		class SlotResolver : DefaultContractResolver {
			static readonly TypedSlotConverter gSlot = new TypedSlotConverter();

			protected override JsonContract CreateContract(Type _type) {
				JsonContract c = base.CreateContract(_type);
				JsonArrayContract ac = c as JsonArrayContract;
				JsonDictionaryContract dc = c as JsonDictionaryContract;
				if ((ac != null && ac.CollectionItemType == typeof(object)) || (dc != null && dc.DictionaryValueType == typeof(object))) ((JsonContainerContract)c).ItemConverter = gSlot;
				return c;
			}

			protected override JsonProperty CreateProperty(MemberInfo _member, MemberSerialization _ms) {
				JsonProperty p = base.CreateProperty(_member, _ms);
				PropertyInfo pi = _member as PropertyInfo;
				if (pi != null && !(pi.CanRead && pi.CanWrite && pi.GetSetMethod() != null)) p.Ignored = true;
				if (p.PropertyType == typeof(object)) p.Converter = gSlot;
				return p;
			}
		}

		/// <summary>
		/// Writes a value of an object slot as { "$t": type, "v": value } and reads it back as that type.
		/// </summary>
		class TypedSlotConverter : JsonConverter {
			public override bool CanConvert(Type _type) {
				return _type == typeof(object);
			}

			public override void WriteJson(JsonWriter _writer, object _value, JsonSerializer _serializer) {
				_writer.WriteStartObject();
				_writer.WritePropertyName("$t");
				_writer.WriteValue(_value.GetType().AssemblyQualifiedName);
				_writer.WritePropertyName("v");
				_serializer.Serialize(_writer, _value, _value.GetType());
				_writer.WriteEndObject();
			}

			public override object ReadJson(JsonReader _reader, Type _type, object _existing, JsonSerializer _serializer) {
				if (_reader.TokenType == JsonToken.Null) return null;
				JObject o = JObject.Load(_reader);
				Type t = Type.GetType((string)o["$t"], true);
				return o["v"].ToObject(t, _serializer);
			}
		}
	}
}
