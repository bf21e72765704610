/*
 * Keyed provider for component items from every matching manifest, several per file, parsed
 * through ComponentConverter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace RalveZa
{
	public class ComponentDataProvider : AbstractVersionedKeyedGameDataProvider<ComponentVO>
	{

        /// <summary>
        /// Deserialization errors are logged to the Unity console and turned into a null result
        /// instead of being thrown.
        /// </summary>
        protected override List<ComponentVO> ParseData(string serializedData)
        {

            try 
            {
                var converter = new ComponentConverter();
                return JsonConvert.DeserializeObject<List<ComponentVO>>(serializedData, converter);
            }
            catch(Exception e)
            {
                Debug.LogError(e);
                return null;
            }           
        }

		protected override string GetDataId ()
		{
			return "component-*";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.MultipleItemsPerManifest;
		}

    }
}
