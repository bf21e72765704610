/*
 * Json.NET contract resolver that lists each type's properties sorted by property name, so the
 * member order in serialized output is the same on every run.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
    public class OrderedContractResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            // OrderBy uses the default string comparer, which is culture-sensitive rather than
            // ordinal.
            return base.CreateProperties(type, memberSerialization).OrderBy(p => p.PropertyName).ToList();
        }
    }
}
