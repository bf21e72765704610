/*
 * Turns value records into initialized trigger values. A record naming a func gets the provider
 * type registered under that id. A record without a func gets a constant type chosen from the
 * runtime type of its value. CreateValue then recursively builds the record's parameters and
 * passes them, with the raw value, to Init. Init must run first, since it fills the static
 * provider map once per process.
 */
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using Newtonsoft.Json.Linq;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl.ValueProviders;
using UnityEngine;

namespace RalveZa.TriggerSystem.Serialization.Impl
{
	public class TriggerValueCreator : ITriggerValueCreator
	{
		[Inject(GameSceneInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

		private static Dictionary<string, Type> allValueProviders;

		public void Init()
		{
			if (allValueProviders == null)
			{
				allValueProviders = new Dictionary<string, Type>();

				List<Type> allTypes = AttributeUtil.GetTypesByAttribute<TriggerValueAttribute>();
				foreach (Type valueType in allTypes)
				{
					TriggerValueAttribute attr = AttributeUtil.GetAttribute<TriggerValueAttribute>(valueType);
					// Unlike the event map, Add throws on a duplicate attribute id.
					allValueProviders.Add(attr.id, valueType);
				}
			}
		}

		/// <summary>
		/// The result is injected but not initialized. CreateValue(TriggerValueVO) calls Init on it
		/// afterwards.
		/// </summary>
		public ITriggerValue CreateValue<T>() where T : ITriggerValue, new()
		{
			T triggerValue = new T();

			injectionBinder.injector.Inject(triggerValue);
			return triggerValue;
		}

		public ITriggerValue CreateValue(TriggerValueVO valueVo)
		{
			ITriggerValue value = CreateValueInternal(valueVo);
			value.Init(CreateValues(valueVo.@params), valueVo.value);

			return value;
		}

		/// <summary>
		/// Null entries stay as null placeholders so parameter positions are kept, e.g. [a, null,
		/// b] gives three entries. A null array gives an empty list.
		/// </summary>
		public List<ITriggerValue> CreateValues(TriggerValueVO[] valueVos)
		{
			List<ITriggerValue> newValues = new List<ITriggerValue>();

			if (valueVos != null)
			{
				for (int i = 0; i < valueVos.Length; i++)
				{
					TriggerValueVO valueVo = valueVos[i];
					if (valueVo != null)
					{
						newValues.Add(CreateValue(valueVo));
					}
					else
					{
						newValues.Add(null);
					}
				}
			}

			return newValues;
		}

		private ITriggerValue CreateValueInternal(TriggerValueVO valueVo)
		{
			if (valueVo.func == null)
			{
				// const value without a provider
				if (valueVo.value == null)
					return CreateValue<NullValue>();

				if (valueVo.value is bool)
					return CreateValue<BooleanValue>();

				if (valueVo.value is string)
				{
					return CreateValue<StringValue>();
				}

				// Doubles and Int64 values are narrowed in place on the VO, so Init later receives
				// the narrowed value, e.g. 3.5 becomes 3.5f and 7L becomes 7.
				if (valueVo.value is double)
				{
					var valueAsDouble = (double)valueVo.value;
					var valueAsFloat = (float)valueAsDouble;
					valueVo.value = valueAsFloat;
					return CreateValue<FloatValue>();
				}
				if (valueVo.value is float)
				{
					return CreateValue<FloatValue>();
				}

				if (valueVo.value is Int64)
				{
					var valueAsLong = (Int64)valueVo.value;
					// The int cast is unchecked by default, so a long outside int range wraps,
					// e.g. 4294967297 becomes 1.
					var valueAsInt = (int)valueAsLong;
					valueVo.value = valueAsInt;
					return CreateValue<IntValue>();
				}

				if (valueVo.value is int)
					return CreateValue<IntValue>();

				if (valueVo.value is List<int>)
					return CreateValue<IntListValue>();

				// additionally, support arrays of const ints
				if (valueVo.value is JContainer)
				{
					var jContainer = valueVo.value as JContainer;
					if (jContainer.Type == JTokenType.Array)
					{
						if (jContainer.HasValues)
						{
							JToken firstNode = jContainer.First;
							JTokenType jType = firstNode.Type;

							// array of ints without function provider
							if (jType == JTokenType.Integer)
							{
								var intArray = new List<int>();
								foreach (JToken jChild in jContainer.Children())
								{
									intArray.Add(jChild.Value<int>());
								}
								valueVo.value = intArray;
								return CreateValue<IntListValue>();
							}

							throw new Exception("Arrays of type '" + jType + "' are not supported.");
						}
						else
						{
							throw new Exception("Empty arrays are not supported");
						}
					}
				}
			}
			else
			{
				if (allValueProviders.ContainsKey(valueVo.func))
				{
					Type providerType = allValueProviders[valueVo.func];

					// create and inject trigger provider
					var triggerValue = Activator.CreateInstance(providerType);
					injectionBinder.injector.Inject(triggerValue);

					return (ITriggerValue)triggerValue;
				}
			}

			// Reached for an unknown func, and for constants of unhandled types such as a JSON
			// object. For constants the name in the message is empty.
			throw new Exception("Could not find value provider with name '" + valueVo.func + "' (" + valueVo.value + ")");
		}
	}
}
