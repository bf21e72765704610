/*
 * Carries a list of feature unlock tags, deserialized by field name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
	public class FeatureUnlocksAcknowledgeVO 
	{
		public List<string> feature_unlock_tags;
	}
}
