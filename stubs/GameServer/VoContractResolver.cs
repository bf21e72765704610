// A plain stand-in of the game's server: writes the game's own VO classes as the server's JSON.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Writes a VO's fields and its auto-properties (such as IIdentifiable.id), the data a server
	/// sends; computed properties (MatchVO.nudge_timer, ProductEntryVO.productId ...) are the
	/// client's own views of that data and are left out. Null values are left out too.
	/// </summary>
	public class VoContractResolver : DefaultContractResolver
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings()
		{
			ContractResolver = new VoContractResolver(),
			NullValueHandling = NullValueHandling.Ignore
		};

		protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
		{
			return base.CreateProperties(type, memberSerialization).Where(property => IsData(type, property)).ToList();
		}

		private static bool IsData(System.Type type, JsonProperty property)
		{
			MemberInfo[] members = type.GetMember(property.UnderlyingName, BindingFlags.Public | BindingFlags.Instance);
			if (members.Length == 0 || members[0] is FieldInfo)
			{
				return true;
			}
			PropertyInfo info = members[0] as PropertyInfo;
			MethodInfo getter = info != null ? info.GetGetMethod() : null;
			return getter != null && getter.GetCustomAttribute<CompilerGeneratedAttribute>() != null;
		}
	}
}
