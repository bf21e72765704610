/*
 * Callback type for a completed match operation, receiving the match and three item lists.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public delegate void CompleteMatchOperationSuccessHandler(MatchVO match, List<ItemVO> balanceUpdate, List<ItemVO> inventoryItems, List<ItemVO> updatedInventoryItems);
}
