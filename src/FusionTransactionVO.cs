/*
 * Fusion transaction record with string status and type, input and possible output template ids,
 * output items and preview data. payment and redo_price map string keys to integers.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class FusionTransactionVO
	{
		public string fusion_txn_id;
        public string fusion_type;

        public string status;
        public string target_item_id;
        public System.Collections.Generic.List<string> input_item_ids;
        public Dictionary<string, int> payment;
        public Dictionary<string, int> redo_price;

        public string output_template_id;
        public List<string> possible_output_template_ids;
        public List<ItemVO> output_items;

        public List<string> preview_headers;
        public List<int> preview_breaks;

        public long grant_xp;
	}
}
