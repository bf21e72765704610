/*
 * Loads the raw config text from GameProperties.dataConfigUrl without parsing it.
 */
using Newtonsoft.Json;

namespace RalveZa
{
    public class ConfigDataProvider : AbstractGameDataProvider
    {

        protected override string GetDataId()
        {
            return GameProperties.dataConfigUrl;
        }
    }
}
