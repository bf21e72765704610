using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalveZa
{
	/// <summary>
	/// Reads one JSON object into the subclass of TBase that its "type" value names, then fills that
	/// object from the same JSON. A type with no subclass of its own, or none, gives a plain TBase.
	/// Only TBase itself is converted, so the subclass is filled by the serializer's normal rules.
	/// </summary>
	public abstract class TypeNamedConverter<TBase> : JsonConverter where TBase : new()
	{
		private readonly Dictionary<string, Type> voTypes;

		protected TypeNamedConverter(Dictionary<string, Type> voTypes)
		{
			this.voTypes = voTypes;
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(TBase);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			JObject json = JObject.Load(reader);
			string type = (string)json["type"];
			Type voType;
			object vo = type != null && voTypes.TryGetValue(type, out voType) ? Activator.CreateInstance(voType) : new TBase();
			using (JsonReader objectReader = json.CreateReader())
			{
				serializer.Populate(objectReader, vo);
			}
			return vo;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException(GetType().Name + " only reads data");
		}
	}
}
