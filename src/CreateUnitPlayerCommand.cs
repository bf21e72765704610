/*
 * Fills in what the base create command needs, and returns itself so calls can be chained.
 */
namespace RalveZa
{
    public class CreateUnitPlayerCommand : BaseCreateUnitPlayerCommand
    {
        public CreateUnitPlayerCommand Init(string unitId, string unitSkinId, int tileSelected, bool isNewlyDeploying = false)
        {
            unitVoId = unitId;
            this.unitSkinId = unitSkinId;
            tileSelectedUid = tileSelected;
            this.isNewlyDeploying = isNewlyDeploying;
            return this;
        }

        /// <summary>
        /// Also sets the player index and unit uid overrides, and always marks the unit as newly
        /// deploying.
        /// </summary>
        public CreateUnitPlayerCommand HackyInitWithOverrides(string unitId, string unitSkinId, int tileSelected, int overridePlayerIndex, int overrideUnitUid)
        {
            unitVoId = unitId;
            this.unitSkinId = unitSkinId;
            tileSelectedUid = tileSelected;
            playerIndexOverride = overridePlayerIndex;
            unitUidOverride = overrideUnitUid;
            isNewlyDeploying = true;
            return this;
        }
    }
}
