/*
 * Keyed provider for effect items from every matching manifest, with several items per file.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
	public class ComponentEffectDataProvider : AbstractVersionedKeyedGameDataProvider<ComponentEffectVO>
	{
        /// <summary>
        /// Uses ComponentEffectConverter, and parse exceptions are not caught here.
        /// </summary>
        protected override List<ComponentEffectVO> ParseData(string serializedData)
        {
            var converter = new ComponentEffectConverter();
            return JsonConvert.DeserializeObject<List<ComponentEffectVO>>(serializedData, converter);         
        }

        protected override string GetDataId()
        {
            return "effect-*";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.MultipleItemsPerManifest;
        }

    }
    

}
