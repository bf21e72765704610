/*
 * Declares callback delegates for match-collection and match-unlock results, plus the enum of
 * actions a match cell can request.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public delegate void MatchCollectionOperationSuccessHandler(List<MatchVO> matches);

    public delegate void MatchUnlockSuccessHandler(MatchVO match, List<ItemVO> balanceUpdate, string returnCode);

    public enum MatchCellActionType
    {
        DELETE,
        SURRENDER,
        ARCHIVE,
        DECLINE,
        CANCEL,
        NUDGE
    }
}
