/*
 * Request payload naming a fusion target, its input items, the action, the fusion type and a
 * payment map.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
    public class FusionStartVO
    {
        public string targetItemId;
        public List<string> inputItemIds;
        public FusionTransactionAction action;
        public FusionType fusionType;
        public Dictionary<string, int> payment;
    }
}
