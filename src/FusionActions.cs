/*
 * Carries the two steps of a fusion transaction. A start request, built from a FusionStartVO,
 * names the target, input items, action, fusion type and payment. A complete request refers back
 * to the transaction by id and action. Both expect the same reply, holding the transaction plus
 * updated currency and inventory, and both always require a session token.
 */
using System.Collections.Generic;

using RalveZa;

namespace RalveZa
{
	/// <summary>
	/// Has no constructor, so callers fill the public fields directly before sending.
	/// </summary>
	public class FusionCompleteRequestVO : NetworkRequestVO<FusionResponseVO>
	{		
		public string 		fusion_txn_id;
		public string		action;
		public Dictionary<string, int>		payment;

		#region implemented abstract members of NetworkRequestVO
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "fusioncomplete"; }
		}
		
		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		#endregion
	}

	public class FusionResponseVO : NetworkResponseVO
	{
		public FusionTransactionVO fusion_txn;
		public List<ItemVO> currency_balance;
		public List<ItemVO> updated_inventory_items;

		/// <summary>
		/// Reports the output template id when a transaction is present, otherwise a null marker.
		/// </summary>
		public override string ToString()
		{
			if (fusion_txn != null)
			{
				return string.Format("[FusionResponseVO] : " + fusion_txn.output_template_id);
			}

			return string.Format("[FusionResponseVO] : null txn");
		}
	}

	public class FusionStartRequestVO : NetworkRequestVO<FusionResponseVO>
	{
		public string		target_item_id;
		public List<string>	input_item_ids;
		public string		action;
		public string		fusion_type;
		public Dictionary<string, int>		payment;

		/// <summary>
		/// Lists and the payment dictionary are copied by reference, action and fusion type are
		/// reduced to their id strings, and none of these values pass through Escape.
		/// </summary>
		public FusionStartRequestVO(FusionStartVO startVO)
		{
			input_item_ids = startVO.inputItemIds;
			action = startVO.action.id;
			fusion_type = startVO.fusionType.id;
			target_item_id = startVO.targetItemId;
			payment = startVO.payment;
		}
		
		#region implemented abstract members of NetworkRequestVO
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "fusionstart"; }
		}
		
		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		#endregion
	}
}
