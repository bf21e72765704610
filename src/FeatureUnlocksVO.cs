/*
 * Pairs a feature unlock tag with a name, both deserialized by field name.
 */
using System;

namespace RalveZa
{
    public class FeatureUnlocksVO
    {
        public String feature_unlock_tag;
        public String name;
    }
}
